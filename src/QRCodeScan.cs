using System;

/// <summary>
/// Reads a QR code with the camera: Start(onDone) scans, then ScanResult holds the text read and
/// onDone runs. There is no camera here, so a scan reads nothing: ScanResult is null.
/// </summary>
public class QRCodeScan
{
    public string ScanResult;

    public void Start(Action onDone)
    {
        ScanResult = null;
        if (onDone != null)
        {
            onDone();
        }
    }
}
