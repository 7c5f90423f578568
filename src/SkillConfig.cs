using System.Collections.Generic;

/// <summary>
/// The skills, from Skill.bytes: zlib; uint count; then the records SkillDef.Read reads.
/// </summary>
public class SkillConfig
{
    private static Dictionary<uint, SkillDef> _skillDic = new Dictionary<uint, SkillDef>();

    public static void Parse(byte[] bytes)
    {
        _skillDic = new Dictionary<uint, SkillDef>();
        ByteArray buf = new ByteArray();
        buf.WriteBytes(bytes, 0);
        buf.UnCompress();
        uint count = buf.ReadUnsignedInt();
        for (uint i = 0; i < count; i++)
        {
            SkillDef def = new SkillDef();
            def.Read(buf);
            if (def.id != 0)
            {
                _skillDic[def.id] = def;
            }
        }
    }

    /// <summary>
    /// Null for an unknown skill.
    /// </summary>
    public static SkillDef GetDef(uint id)
    {
        SkillDef def;
        _skillDic.TryGetValue(id, out def);
        return def;
    }
}
