/*
 * Reads one activity record from a buffer in a fixed field order with fixed string widths, which
 * must match the binary layout. It splits the reward text into an item and a count and turns the
 * dashes in both times into colons.
 */
using System;

public class ActivityDef
{
    public uint id;
    public string name;
    public string desc;
    public string tip;
    public uint type;
    public uint typeValue;
    public uint reward;
    public uint rewardCount;
    public string startTime;
    public string endTime;
    public string showTime;

    public ActivityDef()
    { 
    }

    public void Read(ByteArray buf)
    {
        id = buf.ReadUnsignedInt();
        name = buf.ReadUTFByte(32);
        desc = buf.ReadUTFByte(128);
        tip = buf.ReadUTFByte(64);
        type = buf.ReadUnsignedInt();
        typeValue = buf.ReadUnsignedInt();
        string rewardStr = buf.ReadUTFByte(32);
        string[] rewardArr = rewardStr.Split('-');
        // For "101-5", reward is 101 and rewardCount is 5; text without a dash leaves both at 0.
        if (rewardArr.Length > 1)
        {
            reward = uint.Parse(rewardArr[0]);
            rewardCount = uint.Parse(rewardArr[1]);
        }
        startTime = buf.ReadUTFByte(32);
        // For example, "12-30-00" becomes "12:30:00".
        startTime = startTime.Replace('-', ':');
        endTime = buf.ReadUTFByte(32);
        endTime = endTime.Replace('-', ':');

        showTime = buf.ReadUTFByte(64);
    }
}
