using System.Collections.Generic;
using System.Xml;

/// <summary>
/// UI texts by key: &lt;item key="" value=""/&gt; under the root "Config".
/// </summary>
public class LanguageConfig
{
    public static Dictionary<string, string> languageDic = new Dictionary<string, string>();

    public static void Parse(XmlNode node)
    {
        languageDic = new Dictionary<string, string>();
        foreach (XmlNode item in node.SelectNodes("item"))
        {
            languageDic[item.Attributes["key"].Value] = item.Attributes["value"].Value;
        }
    }
}
