/*
 * Shows one cumulative sign-in reward entry and keeps its label and backgrounds in step with a
 * SignDayData. Show stores the data and the dispatcher, then Refresh picks one of three display
 * states. A click sends a SignEvent carrying the same data through the dispatcher, so other
 * listeners can react to the selection.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 累计签到中，可以领取的连续签到项
/// </summary>
public class ContinueSigninDayRewardItem : MonoBehaviour
{
    private Text rewardTxt;
    public ContinueDaysRewardEnum continueDaysRewardEnum;
    private EventDispatcher eventDispatcher;
    public SignDayData signDayData;

    private GameObject clickableBg;
    private GameObject unClickableBg;
    private GameObject normalClickableBg;
    private readonly string rewardTxtStr = "&month月签到&day天";

    /// <summary>
    /// Caches the label and the three backgrounds by child name and starts in the normal-background
    /// state, so the entry looks neutral until Show supplies data.
    /// </summary>
    private void Awake()
    {
        rewardTxt = transform.FindChild("Text").GetComponent<Text>();
        clickableBg = transform.FindChild("CliackableBg").gameObject;
        unClickableBg = transform.FindChild("UnCliackableBg").gameObject;
        normalClickableBg = transform.FindChild("NormalBg").gameObject;
        normalClickableBg.SetActive(true);
        unClickableBg.SetActive(false);
        clickableBg.SetActive(false);
    }

    /// <summary>
    /// IsGetted is checked before IsSign. A claimed entry shows 已领取 on the unclickable background,
    /// a signed but unclaimed one shows 可领取 on the clickable background, and anything else shows
    /// the progress text on the normal one. Each branch leaves exactly one background active.
    /// </summary>
    public void Refresh()
    {
        //未领取才会显示按钮高亮
        if (!signDayData.IsGetted)
        {
            //本月签到次数达到可领取的状态
            if (signDayData.IsSign)
            {
                rewardTxt.text = "可领取";
                //不可领取所用背景
                unClickableBg.SetActive(false);
                normalClickableBg.SetActive(false);
                //可领取状态所用背景
                clickableBg.SetActive(true);

            }
            //达不到可领取的状态
            else
            {
                //初始状态
                //继续签到才能领取xx，使用的背景就用普通的背景

                int day = 0;
                // isDay7 takes priority over isDay14, and a config with neither flag set is
                // treated as the 28-day reward.
                if (signDayData.dayRewardConf.isDay7)
                {
                    day = 7;
                }
                else if (signDayData.dayRewardConf.isDay14)
                {
                    day = 14;
                }
                else
                {
                    day = 28;
                }
                // For example, month 3 and day 14 turn the template into 3月签到14天.
                string replaceMonthStr = rewardTxtStr.Replace("&month", signDayData.month.ToString());
                replaceMonthStr = replaceMonthStr.Replace("&day", day.ToString());
                rewardTxt.text = replaceMonthStr;
                //不可领取所用背景
                unClickableBg.SetActive(false);
                clickableBg.SetActive(false);
                normalClickableBg.SetActive(true);
            }
        }
        else
        {

            rewardTxt.text = "已领取";
            //不可领取所用背景
            unClickableBg.SetActive(true);
            //可领取状态所用背景
            clickableBg.SetActive(false);
            normalClickableBg.SetActive(false);
        }

        // Assigning the handler, rather than adding it, keeps a single click callback however
        // often Refresh runs.
        EventTriggerListener.Get(gameObject).onClick = onSelectItem;
    }

    public void Show(SignDayData signDayData, EventDispatcher eventDispatcher)
    {
        gameObject.SetActive(true);
        // The data must be stored before Refresh, which reads signDayData and is also where the
        // click handler is attached.
        this.signDayData = signDayData;
        this.eventDispatcher = eventDispatcher;
        Refresh();
    }

    private void onSelectItem(GameObject go)
    {
        //通知别的Item重置按钮高亮效果
        eventDispatcher.DispatchEventInstance(new SignEvent(SignEvent.ClickContinueDaysItem, signDayData));
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

}
