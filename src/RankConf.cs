using System.Collections.Generic;

/// <summary>
/// The rank levels with their stars, from RankStar.bytes: zlib; uint count; per row uint level,
/// uint index (the tier's icon, 1-based; 11 is the top tier), UTF(32) name, uint Star (the stars
/// of the level).
/// </summary>
public class RankConf
{
    private static Dictionary<int, RankStarDef> _rankDic = new Dictionary<int, RankStarDef>();

    public static void Parse(byte[] bytes)
    {
        _rankDic = new Dictionary<int, RankStarDef>();
        ByteArray buf = new ByteArray();
        buf.WriteBytes(bytes, 0);
        buf.UnCompress();
        uint count = buf.ReadUnsignedInt();
        for (uint i = 0; i < count; i++)
        {
            RankStarDef def = new RankStarDef();
            def.level = (int)buf.ReadUnsignedInt();
            def.index = (int)buf.ReadUnsignedInt();
            def.name = buf.ReadUTFByte(32);
            def.Star = (int)buf.ReadUnsignedInt();
            _rankDic[def.level] = def;
        }
    }

    /// <summary>
    /// Null for an unknown level.
    /// </summary>
    public static RankStarDef GetRankConf(int lv)
    {
        RankStarDef def;
        _rankDic.TryGetValue(lv, out def);
        return def;
    }
}

public class RankStarDef
{
    public int level;
    public int index;
    public string name;
    public int Star;
}
