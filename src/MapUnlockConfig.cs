using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The lobby's maps in carousel order (the first is the default): &lt;map id name
/// mapSelectorTypeIndex uiTabName bgName unlockLevel/&gt; under "config"; unlockLevel is the rank
/// level that opens the map.
/// </summary>
public class MapUnlockConfig
{
    public static List<MapUnlockDef> mapUnlockDefList = new List<MapUnlockDef>();

    public static void Parse(XmlNode node)
    {
        mapUnlockDefList = new List<MapUnlockDef>();
        foreach (XmlNode item in node.SelectNodes("map"))
        {
            MapUnlockDef def = new MapUnlockDef();
            def.mapId = uint.Parse(item.Attributes["id"].Value);
            def.name = item.Attributes["name"].Value;
            def.mapSelectorTypeIndex = int.Parse(item.Attributes["mapSelectorTypeIndex"].Value);
            def.uiTabName = item.Attributes["uiTabName"].Value;
            def.bgName = item.Attributes["bgName"].Value;
            def.unlockLevel = uint.Parse(item.Attributes["unlockLevel"].Value);
            mapUnlockDefList.Add(def);
        }
    }
}

public class MapUnlockDef
{
    public uint mapId;
    public string name;
    public int mapSelectorTypeIndex;
    public string uiTabName;
    public string bgName;
    public uint unlockLevel;
}
