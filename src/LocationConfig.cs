using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Place names by id: &lt;location id="" name=""/&gt; under "Config".
/// </summary>
public class LocationConfig : SingletonBase<LocationConfig>
{
    public Dictionary<uint, string> locationDic = new Dictionary<uint, string>();

    public void Parse(XmlNode node)
    {
        locationDic = new Dictionary<uint, string>();
        foreach (XmlNode item in node.SelectNodes("location"))
        {
            locationDic[uint.Parse(item.Attributes["id"].Value)] = item.Attributes["name"].Value;
        }
    }
}
