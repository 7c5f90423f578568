/*
 * Builds a table of animals from <animal> XML nodes, reading attributes by position rather than by
 * name. As it goes, it counts land animals (Type 1) and ocean animals (Type 2). Parse fills the
 * singleton, which is then queried by id for the whole record, its head icon or a zero-based type.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public sealed class AnimalExConfig : SingletonBase<AnimalExConfig>
{
    public Dictionary<uint, AnimalEx> ANIMALTOTAL;
    public int LandTotal = 0;
    public int OceanTotal = 0;

    public AnimalExConfig()
    {

    }

	public void Parse(XmlNode node)
	{
        ANIMALTOTAL = new Dictionary<uint, AnimalEx>();

        XmlNodeList list = node.SelectNodes("animal");
        CheckAnimal(list);
	}

    /// <summary>
    /// Attribute order matters: 0 id, 1 head icon, 2 type, 3 name, 4 to 7 speeds, 8 time. A
    /// reordered or missing attribute shifts or breaks the parse, and a duplicate ID makes Add
    /// throw.
    /// </summary>
    void CheckAnimal(XmlNodeList nodes)
    {
        for (int i = 0; i < nodes.Count; i++)
        {
            AnimalEx item = new AnimalEx();
            XmlNode node = nodes[i];
            item.ID = UInt32.Parse(node.Attributes[0].Value);
            item.HeadIcon = UInt32.Parse(node.Attributes[1].Value);
            item.Type = UInt32.Parse(node.Attributes[2].Value);
            if (item.Type == 1)
            {
                LandTotal++;
            }
            else if (item.Type == 2)
            {
                OceanTotal++;
            }
            item.Name = node.Attributes[3].Value;
            item.Speed1 = float.Parse(node.Attributes[4].Value);
            item.Speed2 = float.Parse(node.Attributes[5].Value);
            item.Speed3 = float.Parse(node.Attributes[6].Value);
            item.Speed4 = float.Parse(node.Attributes[7].Value);
            item.Time1 = float.Parse(node.Attributes[8].Value);
            CheckTips(item, node.SelectSingleNode("tips"));
            CheckFood(item, node.SelectSingleNode("food"));
            ANIMALTOTAL.Add(item.ID, item);
        }
    }

    void CheckTips(AnimalEx _ins, XmlNode node)
    {
        _ins.Tips = node.Attributes[0].Value;
    }

    /// <summary>
    /// Scans every entry instead of using the key, and falls back to icon 1 when the id is not
    /// found.
    /// </summary>
    public uint GetHeadIcon(uint actorId)
    {
        foreach (AnimalEx item in ANIMALTOTAL.Values)
        {
            if (item.ID == actorId)
            {
                return item.HeadIcon;
            }
        }
        return 1;
    }

    /// <summary>
    /// Maps Type 1 to 0 and Type 2 to 1. An unknown id yields 0, and a Type of 0 would wrap to
    /// uint.MaxValue.
    /// </summary>
    public uint GetHeadIconType(uint actorId)
    {
        foreach (KeyValuePair<uint, AnimalEx> item in ANIMALTOTAL)
        {
            if (item.Value.ID == actorId)
            {
                return item.Value.Type - 1;
            }
        }
        return 0;
    }

    void CheckFood(AnimalEx _ins, XmlNode node)
    {
        _ins.FoodIcon = new List<uint>();
        string food = node.Attributes[0].Value;
        // Entries containing a pipe are dropped: "3,5|6,8" gives food icons 3 and 8.
        string[] list = food.Split(',');
        foreach (string str in list)
        {
            if (!str.Contains("|"))
            {
                _ins.FoodIcon.Add(uint.Parse(str));
            }
        }
    }

    public AnimalEx GetBy(uint ID)
    {
        if (ANIMALTOTAL.ContainsKey(ID))
        {
            return ANIMALTOTAL[ID];
        }
        return null;
    }
}

public class AnimalEx
{
    public bool Present;
    public bool CanHave;
    public bool Have;

    public uint ID;
    public uint HeadIcon;
    public uint Type;
    public string Name;

    public float Speed1;
    public float Speed2;
    public float Speed3;
    public float Speed4;
    public float Speed5;

    public float Time1;

    public string Tips;

    public List<uint> FoodIcon;

    private LevelDef levelDef;
}
