using System.Collections.Generic;
using System.Xml;

/// <summary>
/// One battle map file: &lt;map id name width height&gt; with &lt;area id type/&gt; children
/// (type 1 land, 2 water). Parse keeps every map by id.
/// </summary>
public class MapConfig
{
    public static Dictionary<uint, MapConfig> mapDic = new Dictionary<uint, MapConfig>();

    public uint id;
    public string name;
    public int width;
    public int height;
    public Dictionary<uint, int> areaTypeDic = new Dictionary<uint, int>();

    public static void Parse(string xmlText)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xmlText);
        XmlNode node = doc.SelectSingleNode("map");
        MapConfig map = new MapConfig();
        map.id = uint.Parse(node.Attributes["id"].Value);
        map.name = node.Attributes["name"].Value;
        map.width = int.Parse(node.Attributes["width"].Value);
        map.height = int.Parse(node.Attributes["height"].Value);
        foreach (XmlNode area in node.SelectNodes("area"))
        {
            map.areaTypeDic[uint.Parse(area.Attributes["id"].Value)] = int.Parse(area.Attributes["type"].Value);
        }
        mapDic[map.id] = map;
    }
}
