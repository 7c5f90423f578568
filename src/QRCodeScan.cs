using System;

/// <summary>
/// A plain stand-in for the camera's QR code reader (no camera device here; see README):
/// Start(onDone) scans, then ScanResult holds the text read and onDone runs. With no camera a scan
/// reads nothing: ScanResult is null.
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
