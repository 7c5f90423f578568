using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The battle maps: &lt;battle id name mapType battleMode land/&gt; under "config". mapType is a
/// MapType value, battleMode a BattleModeType value, land the ids of the map's land areas.
/// </summary>
public class GameConfig
{
    private static Dictionary<uint, BattleDef> _battleDic = new Dictionary<uint, BattleDef>();
    private static List<BattleDef> _battleList = new List<BattleDef>();

    public static void Parse(XmlNode node)
    {
        _battleDic = new Dictionary<uint, BattleDef>();
        _battleList = new List<BattleDef>();
        foreach (XmlNode item in node.SelectNodes("battle"))
        {
            BattleDef def = new BattleDef();
            def.id = uint.Parse(item.Attributes["id"].Value);
            def.name = item.Attributes["name"].Value;
            def.mapType = uint.Parse(item.Attributes["mapType"].Value);
            def.battleMode = int.Parse(item.Attributes["battleMode"].Value);
            def.landIDList = new List<uint>();
            foreach (string land in item.Attributes["land"].Value.Split(','))
            {
                if (land.Length > 0)
                {
                    def.landIDList.Add(uint.Parse(land));
                }
            }
            _battleDic[def.id] = def;
            _battleList.Add(def);
        }
    }

    /// <summary>
    /// Null for an unknown map.
    /// </summary>
    public static BattleDef GetBattleDef(uint mapId)
    {
        BattleDef def;
        _battleDic.TryGetValue(mapId, out def);
        return def;
    }

    /// <summary>
    /// The MapType of a map, 0 for an unknown map.
    /// </summary>
    public static int GetMapType(uint mapId)
    {
        BattleDef def = GetBattleDef(mapId);
        return def != null ? (int)def.mapType : 0;
    }

    /// <summary>
    /// The first map of that type played in that mode, 0 if there is none.
    /// </summary>
    public static uint GetMapId(uint mapType, int battleMode)
    {
        foreach (BattleDef def in _battleList)
        {
            if (def.mapType == mapType && def.battleMode == battleMode)
            {
                return def.id;
            }
        }
        return 0;
    }
}

public class BattleDef
{
    public uint id;
    public string name;
    public uint mapType;
    public int battleMode;
    public List<uint> landIDList;
}

/// <summary>
/// Kinds of battle map (game.xml's mapType; 1 is a land map).
/// </summary>
public class MapType
{
    public const uint MIX = 2;
    public const uint SKY = 3;
    public const uint SPACE_SURVIVAL = 4;
}
