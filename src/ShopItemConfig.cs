using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The shop under "config": &lt;page kind name pageOrder/&gt; (kind 190 has no tab),
/// &lt;item itemid kind name cost_money_id cost_money_num/&gt; (money 2001 mushroom, 2002 cherry),
/// and &lt;circle mapType level/&gt;: the animal level from which a ring skin shows on that map type.
/// </summary>
public class ShopItemConfig
{
    public static Dictionary<int, ShopItemListDef> _itemListDict = new Dictionary<int, ShopItemListDef>();
    public static Dictionary<int, ShopItemDef> _itemDict = new Dictionary<int, ShopItemDef>();
    private static Dictionary<uint, uint> _circleLevelDict = new Dictionary<uint, uint>();

    public static void Parse(XmlNode node)
    {
        _itemListDict = new Dictionary<int, ShopItemListDef>();
        _itemDict = new Dictionary<int, ShopItemDef>();
        _circleLevelDict = new Dictionary<uint, uint>();
        foreach (XmlNode item in node.SelectNodes("page"))
        {
            ShopItemListDef page = new ShopItemListDef();
            page.kind = int.Parse(item.Attributes["kind"].Value);
            page.name = item.Attributes["name"].Value;
            page.pageOrder = int.Parse(item.Attributes["pageOrder"].Value);
            _itemListDict[page.kind] = page;
        }
        foreach (XmlNode item in node.SelectNodes("item"))
        {
            ShopItemDef def = new ShopItemDef();
            def.itemid = int.Parse(item.Attributes["itemid"].Value);
            def.kind = int.Parse(item.Attributes["kind"].Value);
            def.name = item.Attributes["name"].Value;
            def.cost_money_id = int.Parse(item.Attributes["cost_money_id"].Value);
            def.cost_money_num = int.Parse(item.Attributes["cost_money_num"].Value);
            _itemDict[def.itemid] = def;
            ShopItemListDef page;
            if (_itemListDict.TryGetValue(def.kind, out page))
            {
                page.itemList.Add(def);
            }
        }
        foreach (XmlNode item in node.SelectNodes("circle"))
        {
            _circleLevelDict[uint.Parse(item.Attributes["mapType"].Value)] = uint.Parse(item.Attributes["level"].Value);
        }
    }

    /// <summary>
    /// Null for an unknown item.
    /// </summary>
    public static ShopItemDef GetDef(int id)
    {
        ShopItemDef def;
        _itemDict.TryGetValue(id, out def);
        return def;
    }

    /// <summary>
    /// The level from which ring skins show on that map type; 0 (always) if the type has none.
    /// </summary>
    public static uint GetCircleShowLevel(uint mapType)
    {
        uint level;
        _circleLevelDict.TryGetValue(mapType, out level);
        return level;
    }
}

public class ShopItemListDef
{
    public int kind;
    public string name;
    public int pageOrder;
    public List<ShopItemDef> itemList = new List<ShopItemDef>();
}

public class ShopItemDef
{
    public int itemid;
    public int kind;
    public string name;
    public int cost_money_id;
    public int cost_money_num;
    /// <summary>The shop's item object, set when the shop builds it.</summary>
    public GameObject objref;
}
