/*
 * Shows one reward row: Awake finds the icon and label among named children, Show fills the label
 * and icon for a reward id and count and then activates the object, and Hide deactivates it. Show
 * relies on Awake having already bound both references.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Framework;

class ContinuesRewardItem:MonoBehaviour
{

    /// <summary>
    /// 钱图标
    /// </summary>
    public Image moneyIcon;


    /// <summary>
    /// 钱数量
    /// </summary>
    public Text moneyTxt;
    /// <summary>
    /// Show replaces "$num" with the reward count.
    /// </summary>
    private readonly string getMoneyStr = "领取$num个小蘑菇";
	    private readonly string getMoneyStr2 = "领取$num个小浆果";

    //mb life cycle
    private void Awake()
    {
        moneyIcon = transform.FindChild("moneyIcon").GetComponent<Image>();
		    moneyTxt = transform.FindChild("GetMoneyText").GetComponent<Text>();
    
    }

    //ui api
    /// <summary>
    /// 显示奖励
    /// </summary>
    /// <param name="moneyId"></param>
    /// <param name="moneyCount"></param>
    public void Show(int moneyId, int moneyCount)
    {
        var vDayRewardMoneyEnum = (DayRewardMoneyEnum)moneyId;
        switch (vDayRewardMoneyEnum)
        {
            case DayRewardMoneyEnum.jiangguoicon:
                moneyTxt.text = getMoneyStr2.Replace("$num", moneyCount.ToString());
                break;
            // Any id other than jiangguoicon, including values with no enum member, gets the
            // mushroom text.
            case DayRewardMoneyEnum.moguicon:
            default:
                moneyTxt.text = getMoneyStr.Replace("$num", moneyCount.ToString());
                break;
        }
                // The icon path uses the raw numeric id, so id 3 loads "Items/3" from the item
                // atlas, even for ids that fell to the default text.
                this.moneyIcon.sprite = ResourceManager.GetSpriteFromAtlas(AtlasType.ITEM, AssetPathUtil.GetUI(string.Concat("Items/", (int)vDayRewardMoneyEnum)));
		   
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 隐藏ui
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
