/*
 * Reads one skill record from a binary buffer in a fixed field order. It turns integer flags into
 * booleans and turns two packed strings into a list of buff ids and a map from buff to effect. The
 * query methods answer whether a buff belongs to the skill and which effect it uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class SkillDef
{
    public uint id;
    public string name;
    public string desc;
    public uint type;
    public float cd;
    public string effect;
    public List<uint> buffList;
    //释放特效
    public uint releaseEffect;
    public float releaseEffTime;
    public bool releaseEffFollow;
    public bool releaseEffRotate;
    public int releaseEffLayer;
    //结束特效
    public uint endEffect;
    public float endEffTime;
    //buff结束特效
    private Dictionary<uint, uint> _buffEffDic;
    public bool buffEffFollow;
    public uint icon;
    public bool isHideSelf;
    //技能受击特效
    public uint hitEffect;
    public float hitEffTime;
    //触发ID是否改变模型
    public bool isChangeModel;

    public SkillDef()
    { 
    }

    /// <summary>
    /// Every field is read even when id is 0, which keeps the buffer aligned for the next record.
    /// The packed strings are parsed only for ids above 0, so otherwise buffList stays null.
    /// </summary>
    public void Read(ByteArray buf)
    {
        id = buf.ReadUnsignedInt();
        name = buf.ReadUTFByte(32);
        desc = buf.ReadUTFByte(128);
        type = buf.ReadUnsignedInt();
        cd = buf.ReadFloat();
        effect = buf.ReadUTFByte(32);
        string buffStr = buf.ReadUTFByte(32);
        releaseEffect = buf.ReadUnsignedInt();
        releaseEffTime = buf.ReadFloat();
        // Note the sense: follow is true when the stored value is 0, while the other flags are
        // true when it is 1.
        releaseEffFollow = buf.ReadUnsignedInt() == 0;
        releaseEffRotate = buf.ReadUnsignedInt() == 1;
        releaseEffLayer = buf.ReadSignedInt();
        endEffect = buf.ReadUnsignedInt();
        endEffTime = buf.ReadFloat();
        string buffEffStr = buf.ReadUTFByte(16);
        _buffEffDic = new Dictionary<uint, uint>();

        buffEffFollow = buf.ReadUnsignedInt() == 1;
        icon = buf.ReadUnsignedInt();
        isHideSelf = buf.ReadUnsignedInt() == 1;
        hitEffect = buf.ReadUnsignedInt();
        hitEffTime = buf.ReadFloat();
        isChangeModel = buf.ReadUnsignedInt() == 1;

        if (id > 0)
        {
            // Only the first pair counts: "7:20" maps buff 7 to effect 20, and anything after a
            // second colon is ignored.
            string[] arr = buffEffStr.Split(':');
            if (arr.Length > 1)
            {
                _buffEffDic.Add(uint.Parse(arr[0]), uint.Parse(arr[1]));
            }

            buffList = new List<uint>();
            if (!string.IsNullOrEmpty(buffStr))
            {
                // "12:3|15:1" yields buffList 12 and 15; entries without exactly one colon are
                // skipped.
                string[] strArr = buffStr.Split('|');
                foreach (string str in strArr)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        string[] descArr = str.Split(':');
                        if (descArr.Length == 2)
                        {
                            uint bufferId = uint.Parse(descArr[0]);
                            buffList.Add(bufferId);
                        }
                    }
                }
            }
        }
    }

    public bool HasBuffEffect(uint buffID)
    {
        if (this._buffEffDic.Count == 0) return false;
        return this._buffEffDic.ContainsKey(buffID);
    }

    public bool HasBuff(uint buffID)
    { 
        return buffList.Contains(buffID);
    }

    /// <summary>
    /// Throws KeyNotFoundException for a buff that has no effect, so check HasBuffEffect first.
    /// </summary>
    public uint GetBuffEffect(uint buffID)
    {
        return this._buffEffDic[buffID];
    }
}
