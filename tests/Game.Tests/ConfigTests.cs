/*
 * Checks that the game's configuration loads completely and answers lookups. LoadConfigs points
 * the engine host at the Resources folder next to the test assembly, runs ConfigManager.Setup, and
 * reports whether COMPLETE fired once the binary tables were already filled. The first three facts
 * call it, then read values from the XML and binary tables, the dirty-word filter and the name
 * generator. The last fact needs no loading: it builds a zlib stream by hand and reads it back
 * through ByteArray.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// The config tables as the start loads them: ConfigManager.Setup over src/Resources, through the
// engine stand-in's Resources.Load.
public class ConfigTests
{
    /// <summary>
    /// The flag is read right after Setup returns, so only a COMPLETE dispatched during that call
    /// counts. It is true only if, at that moment, items, vehicles, rank 1 and skill 1 all answer.
    /// </summary>
    static bool LoadConfigs()
    {
        string data = Path.Combine(AppContext.BaseDirectory, "Resources");
        // Reset takes the folder that loads read from and a persistent folder under the system
        // temp path.
        EngineHost.Reset(data, Path.Combine(Path.GetTempPath(), "config-tests"));
        bool complete = false;
        // COMPLETE comes from the Activity table's callback: the other binary tables must be parsed by then.
        Action<BaseEvent> onComplete = e => complete = ItemConf.itemDic.Count > 0 && VehicleConfig.vehicleMap.Count > 0
            && ConfigManager.GetRankConf(1) != null && SkillConfig.GetDef(1) != null;
        ConfigManager.AddEventListener(BaseEvent.COMPLETE, onComplete);
        ConfigManager.Setup();
        // Removing the listener keeps lambdas from piling up on the static ConfigManager, since
        // three facts each load again.
        ConfigManager.RemoveEventListener(BaseEvent.COMPLETE, onComplete);
        return complete;
    }

    [Fact]
    public void SetupCompletesAfterEveryTableAndEachAreaAnswersFromItsFile()
    {
        Assert.True(LoadConfigs());

        // XML tables
        Assert.Equal("狐狸", LevelConfig.GetDef(3).name);
        Assert.Equal(4f, PetConfig.GetDef(9).DiveCD);
        Assert.Equal("海豚", AnimalExConfig.Ins.GetBy(9).Name);
        // The battle mode of battle 1001 chooses which SKY map id is returned.
        Assert.Equal(1005u, GameConfig.GetMapId(MapType.SKY, GameConfig.GetBattleDef(1001).battleMode));
        Assert.Equal((int)MapType.SPACE_SURVIVAL, GameConfig.GetMapType(1201));
        Assert.Equal(new[] { 10101, 10102, 10103 }, ShopItemConfig._itemListDict[101].itemList.Select(d => d.itemid));
        Assert.Equal(2001, ShopItemConfig.GetDef(10301).cost_money_id);
        Assert.Contains("小浆果", RulesConfig.get("rule_of_cherry"));
        // The day-reward lookup takes year, month and day. The fourteenth must carry the isDay14
        // flag and its reward ids in this exact order.
        DayRewardConf day14 = SignConfig.Instance.GetDayRewardConf(2026, 12, 14);
        Assert.True(day14.isDay14);
        Assert.Equal(new[] { 2002, 2001 }, day14.rewardIdList);
        Assert.Equal(19002, TeamConfig.GetTeamDef(2).avatarID);
        Assert.Equal(12, MapUnlockConfig.mapUnlockDefList.Count);
        Assert.Equal(12, MapConfig.mapDic.Count);
        Assert.Equal("北京", LocationConfig.Ins.locationDic[110000]);
        Assert.Contains("载具", VehicleConfig.vehicleDesc);

        // binary tables
        Assert.Equal("至尊", ConfigManager.GetRankConf(11).name);
        Assert.Equal(4, ConfigManager.GetRankConf(3).Star);
        // vehicleMap is keyed by parent id and holds the children as an ordered list, so both
        // names and order are pinned.
        Assert.Equal(new[] { "滑板·一星", "滑板·二星", "滑板·三星" }, VehicleConfig.vehicleMap[1].Select(d => d.childName));
        Assert.Equal(3, VehicleConfig.vehicleMap[1][0].maxLv);
        Assert.Equal("小浆果", ItemConf.itemDic[2002].name);
        SkillDef dive = SkillConfig.GetDef(2);
        // Skill 2 must carry buff 15, with its effect id read through GetBuffEffect, and have
        // isHideSelf set.
        Assert.True(dive.HasBuff(15) && dive.isHideSelf);
        Assert.Equal(20002u, dive.GetBuffEffect(15));
        Assert.Equal(-1, dive.releaseEffLayer);
        // The first entry is taken before the count is checked, so the list must not be empty. Its
        // fields are then matched in one tuple.
        ActivityDef first = ActivityConfig.GetActivityList()[0];
        Assert.Equal(2, ActivityConfig.GetActivityList().Count);
        Assert.Equal(("组队胜利", 2002u, 50u, "10:00:00"), (first.name, first.reward, first.rewardCount, first.startTime));
    }

    [Fact]
    public void DirtyWordsAreFoundInsideTextAndWithoutCase()
    {
        Assert.True(LoadConfigs());
        Assert.True(DirtyWordConfig.CheckIsDirtyWord("大笨蛋熊"));
        Assert.True(DirtyWordConfig.CheckIsDirtyWord("FuCk"));
        Assert.False(DirtyWordConfig.CheckIsDirtyWord("快乐的小熊"));
        // The empty string must not match any word.
        Assert.False(DirtyWordConfig.CheckIsDirtyWord(""));
    }

    [Fact]
    public void GeneratedNameJoinsAPrefixAndASuffixOfTheNameTable()
    {
        Assert.True(LoadConfigs());
        for (int i = 0; i < 20; i++)
        {
            string name = StringUtil.GetName();
            // The name is split after the first prefix it starts with. The remainder must be an
            // exact suffix entry, so nothing may sit between or after the two parts.
            string prefix = NameConfig.prefixList.FirstOrDefault(p => name.StartsWith(p));
            Assert.NotNull(prefix);
            Assert.Contains(name.Substring(prefix.Length), NameConfig.suffixList);
            Assert.False(DirtyWordConfig.CheckIsDirtyWord(name));
        }
    }

    [Fact]
    public void ByteArrayReadsZlibInBigEndian()
    {
        // Twelve big-endian bytes: 0x01020304 as unsigned, 0xFFFFFFFB as the signed 32-bit value
        // -5, and 0x3FC00000 as the IEEE-754 single 1.5.
        MemoryStream plain = new MemoryStream();
        plain.Write(new byte[] { 1, 2, 3, 4, 0xFF, 0xFF, 0xFF, 0xFB, 0x3F, 0xC0, 0, 0 });
        byte[] name = Encoding.UTF8.GetBytes("小熊");
        plain.Write(name);
        // The UTF-8 name takes 6 bytes and is zero-padded to a fixed 16-byte field.
        // ReadUTFByte(16) consumes that whole field, which is why the 8, 7 pair is read next.
        plain.Write(new byte[16 - name.Length]);
        plain.Write(new byte[] { 8, 7 });
        MemoryStream packed = new MemoryStream();
        // leaveOpen true keeps packed usable after disposal. The compressed bytes are only
        // complete once the zlib writer is disposed at the end of the block.
        using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
        {
            z.Write(plain.ToArray());
        }

        ByteArray read = new ByteArray();
        // The compressed bytes are written first and UnCompress replaces them. The length is then
        // the plain size, 12 + 16 + 2 = 30, and reading starts at the first plain byte.
        read.WriteBytes(packed.ToArray(), 0);
        read.UnCompress();
        Assert.Equal((int)plain.Length, read.length);
        Assert.Equal(0x01020304u, read.ReadUnsignedInt());
        Assert.Equal(-5, read.ReadSignedInt());
        Assert.Equal(1.5f, read.ReadFloat());
        Assert.Equal("小熊", read.ReadUTFByte(16));
        Assert.Equal(new byte[] { 8, 7 }, read.ReadBytes(2));
        // All 30 bytes have been read, so another four-byte read must throw rather than return
        // zero.
        Assert.Throws<EndOfStreamException>(() => read.ReadUnsignedInt());
    }
}
