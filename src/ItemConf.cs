using System.Collections.Generic;

/// <summary>
/// The items (money and tickets), from item.bytes: zlib; uint count; per row uint id,
/// UTF(32) name, UTF(128) desc.
/// </summary>
public class ItemConf
{
    public static Dictionary<uint, ItemConf> itemDic = new Dictionary<uint, ItemConf>();

    public uint id;
    public string name;
    public string desc;

    public static void Parse(byte[] bytes)
    {
        itemDic = new Dictionary<uint, ItemConf>();
        ByteArray buf = new ByteArray();
        buf.WriteBytes(bytes, 0);
        buf.UnCompress();
        uint count = buf.ReadUnsignedInt();
        for (uint i = 0; i < count; i++)
        {
            ItemConf item = new ItemConf();
            item.id = buf.ReadUnsignedInt();
            item.name = buf.ReadUTFByte(32);
            item.desc = buf.ReadUTFByte(128);
            itemDic[item.id] = item;
        }
    }
}
