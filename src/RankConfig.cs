/*
 * Reads rank tiers from the node's rank elements into rankDic, keyed by level, with level,
 * classify and maxStar parsed as unsigned numbers.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The rank tiers: &lt;rank level name classify maxStar/&gt; under "config".
/// </summary>
public class RankConfig
{
    public static Dictionary<uint, RankData> rankDic = new Dictionary<uint, RankData>();

    public static void Parse(XmlNode node)
    {
        // A new dictionary each call, so a repeat Parse keeps no earlier tiers.
        rankDic = new Dictionary<uint, RankData>();
        foreach (XmlNode item in node.SelectNodes("rank"))
        {
            RankData data = new RankData();
            data.level = uint.Parse(item.Attributes["level"].Value);
            data.name = item.Attributes["name"].Value;
            data.classify = uint.Parse(item.Attributes["classify"].Value);
            data.maxStar = uint.Parse(item.Attributes["maxStar"].Value);
            // A repeated level overwrites the earlier row.
            rankDic[data.level] = data;
        }
    }
}
