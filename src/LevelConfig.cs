/*
 * Parse turns each "level" child into a LevelDef and builds two views of the rows: a lookup by id,
 * which GetDef and GetBodyScale read, and idList, the ids in document order. Parse must run before
 * any lookup; until then both are empty and every lookup misses.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// The animals' levels (an animal evolves into the next id): &lt;level id name hp layer level
/// protectLevel type upgradeExp bodyScale/&gt; under "config". type 1 is land, 2 is ocean.
/// </summary>
public class LevelConfig
{
    public static List<uint> idList = new List<uint>();
    private static Dictionary<uint, LevelDef> _defDic = new Dictionary<uint, LevelDef>();

    public static void Parse(XmlNode node)
    {
        // Both collections are replaced, not cleared, so a second Parse drops every row of the
        // first.
        idList = new List<uint>();
        _defDic = new Dictionary<uint, LevelDef>();
        foreach (XmlNode item in node.SelectNodes("level"))
        {
            LevelDef def = new LevelDef();
            def.id = uint.Parse(item.Attributes["id"].Value);
            def.name = item.Attributes["name"].Value;
            def.hp = uint.Parse(item.Attributes["hp"].Value);
            def.layer = int.Parse(item.Attributes["layer"].Value);
            def.level = uint.Parse(item.Attributes["level"].Value);
            def.protectLevel = uint.Parse(item.Attributes["protectLevel"].Value);
            def.type = uint.Parse(item.Attributes["type"].Value);
            def.upgradeExp = uint.Parse(item.Attributes["upgradeExp"].Value);
            // Invariant culture makes "1.5" read as 1.5 on a device whose locale writes decimals
            // with a comma.
            def.bodyScale = float.Parse(item.Attributes["bodyScale"].Value, CultureInfo.InvariantCulture);
            // A repeated id overwrites the earlier row here, yet idList below still gets that id
            // twice.
            _defDic[def.id] = def;
            idList.Add(def.id);
        }
    }

    /// <summary>
    /// Null for an unknown id.
    /// </summary>
    public static LevelDef GetDef(uint id)
    {
        LevelDef def;
        _defDic.TryGetValue(id, out def);
        return def;
    }

    public static float GetBodyScale(uint id)
    {
        LevelDef def = GetDef(id);
        // An unknown id falls back to scale 1: GetBodyScale(999) with no row 999 returns 1f.
        return def != null ? def.bodyScale : 1f;
    }
}

public class LevelDef
{
    public uint id;
    public string name;
    public uint hp;
    public int layer;
    public uint level;
    public uint protectLevel;
    public uint type;
    public uint upgradeExp;
    public float bodyScale;
}
