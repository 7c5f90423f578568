using System.Xml;
using UnityEngine;

/// <summary>
/// The start settings: the login server's address and the CDN's, read in Awake from
/// Resources/Settings.xml, so they may be changed before the login step runs.
/// </summary>
public class Initiator : MonoBehaviour
{
    public static Initiator instance;

    public string serverIP;
    public string serverPort;
    public string cdnUrl;
    public string PhotoCndUrl;

    void Awake()
    {
        instance = this;
        TextAsset settings = Resources.Load<TextAsset>("Settings");
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(settings.text);
        XmlElement root = doc.DocumentElement;
        serverIP = root.GetAttribute("serverIP");
        serverPort = root.GetAttribute("serverPort");
        cdnUrl = root.GetAttribute("cdnUrl");
        PhotoCndUrl = root.GetAttribute("PhotoCndUrl");
    }
}
