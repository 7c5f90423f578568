using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The survival mode's settings: &lt;param name value/&gt; under "config".
/// </summary>
public class SurviveConfig
{
    public static Dictionary<string, string> paramDic = new Dictionary<string, string>();

    public static void Parse(XmlNode node)
    {
        paramDic = new Dictionary<string, string>();
        foreach (XmlNode item in node.SelectNodes("param"))
        {
            paramDic[item.Attributes["name"].Value] = item.Attributes["value"].Value;
        }
    }
}
