using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Rule texts by key: &lt;rule key=""&gt;text&lt;/rule&gt; under "config".
/// </summary>
public class RulesConfig
{
    private static Dictionary<string, string> _ruleDic = new Dictionary<string, string>();

    public static void Parse(XmlNode node)
    {
        _ruleDic = new Dictionary<string, string>();
        foreach (XmlNode item in node.SelectNodes("rule"))
        {
            _ruleDic[item.Attributes["key"].Value] = item.InnerText.Trim();
        }
    }

    /// <summary>
    /// The rule's text, "" for an unknown key.
    /// </summary>
    public static string get(string key)
    {
        string text;
        return _ruleDic.TryGetValue(key, out text) ? text : "";
    }
}
