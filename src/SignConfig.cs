using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The daily sign-in rewards of a month, the same each month: under "config",
/// &lt;day id rewardId rewardCount bonus/&gt;; bonus on days 7, 14 and 28 lists the continuous
/// sign-in reward as "itemId:count,itemId:count" (items 2001 mushroom, 2002 cherry).
/// </summary>
public class SignConfig : SingletonBase<SignConfig>
{
    private Dictionary<int, DayRewardConf> _dayDic = new Dictionary<int, DayRewardConf>();

    public void Setup(string xmlText)
    {
        _dayDic = new Dictionary<int, DayRewardConf>();
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xmlText);
        foreach (XmlNode item in doc.SelectSingleNode("config").SelectNodes("day"))
        {
            DayRewardConf conf = new DayRewardConf();
            conf.day = int.Parse(item.Attributes["id"].Value);
            conf.rewardId = int.Parse(item.Attributes["rewardId"].Value);
            conf.rewardCount = int.Parse(item.Attributes["rewardCount"].Value);
            conf.isDay7 = conf.day == 7;
            conf.isDay14 = conf.day == 14;
            XmlAttribute bonus = item.Attributes["bonus"];
            if (bonus != null)
            {
                foreach (string pair in bonus.Value.Split(','))
                {
                    string[] arr = pair.Split(':');
                    conf.rewardIdList.Add(int.Parse(arr[0]));
                    conf.rewardCountList.Add(int.Parse(arr[1]));
                }
            }
            _dayDic[conf.day] = conf;
        }
    }

    /// <summary>
    /// The reward of that day of the month; null for a day the table lacks.
    /// </summary>
    public DayRewardConf GetDayRewardConf(int year, int month, int day)
    {
        DayRewardConf conf;
        _dayDic.TryGetValue(day, out conf);
        return conf;
    }
}

public class DayRewardConf
{
    public int day;
    public int rewardId;
    public int rewardCount;
    public bool isDay7;
    public bool isDay14;
    /// <summary>The continuous sign-in reward of days 7, 14 and 28.</summary>
    public List<int> rewardIdList = new List<int>();
    public List<int> rewardCountList = new List<int>();
}
