using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The random-name table: &lt;prefix value=""/&gt; and &lt;suffix value=""/&gt; under "Config";
/// StringUtil.GetName joins one of each.
/// </summary>
public class NameConfig
{
    public static List<string> prefixList = new List<string>();
    public static List<string> suffixList = new List<string>();

    public static void Parse(XmlNode node)
    {
        prefixList = new List<string>();
        suffixList = new List<string>();
        foreach (XmlNode item in node.SelectNodes("prefix"))
        {
            prefixList.Add(item.Attributes["value"].Value);
        }
        foreach (XmlNode item in node.SelectNodes("suffix"))
        {
            suffixList.Add(item.Attributes["value"].Value);
        }
    }
}
