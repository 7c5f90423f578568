using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The foods on the battle maps: &lt;food id name hp type exp/&gt; under "config".
/// </summary>
public class FoodConfig
{
    public static Dictionary<int, FoodDef> foodDic = new Dictionary<int, FoodDef>();

    public static void Parse(XmlNode node)
    {
        foodDic = new Dictionary<int, FoodDef>();
        foreach (XmlNode item in node.SelectNodes("food"))
        {
            FoodDef def = new FoodDef();
            def.id = int.Parse(item.Attributes["id"].Value);
            def.name = item.Attributes["name"].Value;
            def.hp = uint.Parse(item.Attributes["hp"].Value);
            def.type = int.Parse(item.Attributes["type"].Value);
            def.exp = uint.Parse(item.Attributes["exp"].Value);
            foodDic[def.id] = def;
        }
    }
}
