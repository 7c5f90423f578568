/*
 * Decompresses a binary activity table and keeps each record with a nonzero id in a dictionary by
 * id and in a list in read order. Parse must run before GetDef or GetActivityList, since both use
 * what it builds.
 */
using System.Collections.Generic;

public class ActivityConfig
{
    private static Dictionary<uint, ActivityDef> _dic;

    private static List<ActivityDef> _list;

    public ActivityConfig()
    {

    }

    public static void Parse(byte[] bytes)
    {
        _dic = new Dictionary<uint, ActivityDef>();
        _list = new List<ActivityDef>();

        ByteArray buf=new ByteArray();
        buf.WriteBytes(bytes, 0);
        //using zip
        buf.UnCompress();

        //============== head ================
        uint count = buf.ReadUnsignedInt();

        // A record with id 0 is still read, which keeps the buffer aligned, but it is not stored.
        // A repeated id makes Dictionary.Add throw.
        for (uint i = 0; i < count; i++)
        {
            ActivityDef def = new ActivityDef();
            def.Read(buf);
            if (def.id != 0)
            {
                _dic.Add(def.id, def);
                _list.Add(def);
            }
        }
    }

    public static ActivityDef GetDef(uint id)
    {
        ActivityDef def;
        // Returns null when the id is absent.
        _dic.TryGetValue(id, out def);

        return def;
    }

    public static List<ActivityDef> GetActivityList()
    {
        return _list;
    }

}
