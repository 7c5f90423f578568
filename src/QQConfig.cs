using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The nickname library: &lt;name value=""/&gt; under "config".
/// </summary>
public class QQConfig
{
    public static List<string> nameList = new List<string>();

    public static void Parse(XmlNode node)
    {
        nameList = new List<string>();
        foreach (XmlNode item in node.SelectNodes("name"))
        {
            nameList.Add(item.Attributes["value"].Value);
        }
    }
}
