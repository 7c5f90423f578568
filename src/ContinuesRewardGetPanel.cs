/*
 * Popup for claiming one cumulative sign-in reward. Awake sets up two reward slots. Show binds a
 * SignDayData, fills the slots from its reward config and sets the OK button's look from IsGetted
 * and IsSign. Pressing OK checks the same flags again, and only an unclaimed, signed entry sends
 * the claim request, after which the panel hides itself. The close button, the mask and a sent
 * claim all end in Hide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// 每月连续登陆领取奖励
/// </summary>
public class ContinuesRewardGetPanel : MonoBehaviour
{
    private GameObject clickableBg;
    private GameObject unClickableBg;

    private GameObject closeBtn;
    private GameObject okBtn;
    private GameObject titleTxt;

    private SignDayData signDayData;

    private List<ContinuesRewardItem> rewardItemList;

    private Button maskBtn;

    private readonly string cannotMoneyStr = "本月签到次数不足，还不能领取";
    /// <summary>
    /// Fixed slot count; rewards in the config beyond this count are not displayed.
    /// </summary>
    private readonly int maxRewardItemCount = 2;

    private void Awake()
    {
        closeBtn = transform.FindChild("CloseBtn").gameObject;
        okBtn = transform.FindChild("OKBtn").gameObject;
        titleTxt = transform.FindChild("TitleText").gameObject;
        clickableBg = transform.FindChild("OKBtn/ClickableBg").gameObject;
        unClickableBg = transform.FindChild("OKBtn/UnClickableBg").gameObject;
        // Only the unclickable background is reset here, because Show sets both backgrounds every
        // time it runs.
        unClickableBg.SetActive(false);

        rewardItemList = new List<ContinuesRewardItem>();
        for (int i = 0; i < maxRewardItemCount; i++)
        {
            // Children are looked up as Reward (0), Reward (1) and so on, and each one gets a new
            // ContinuesRewardItem component.
            GameObject temGo = transform.FindChild("RewardList/Reward (" +
                (i ) + ")").gameObject;
            ContinuesRewardItem continuesRewardItem = temGo.AddComponent<ContinuesRewardItem>();
            rewardItemList.Add(continuesRewardItem);
        }
        maskBtn = transform.FindChild("Mask").GetComponent<Button>();
    }

    public void Show(SignDayData signDayData)
    {
        gameObject.SetActive(true);
        this.signDayData = signDayData;
        // Assigning these handlers replaces those from an earlier Show. The mask listener is
        // removed before it is added for the same reason, so reopening the panel never stacks
        // callbacks.
        EventTriggerListener.Get(closeBtn).onClick = onHide;
        EventTriggerListener.Get(okBtn).onClick = onGetContinueDaysSignReward;
        maskBtn.onClick.RemoveListener(onHide);
        maskBtn.onClick.AddListener(onHide);

        for (int i = 0; i < maxRewardItemCount; i++)
        {
            ContinuesRewardItem rewardItem = rewardItemList[i];
            if (i < signDayData.dayRewardConf.rewardIdList.Count)
            {
                // rewardCountList is read at the same index as rewardIdList, so it must be at
                // least as long. With one reward id, slot 0 shows it and slot 1 is hidden.
                rewardItem.Show(signDayData.dayRewardConf.rewardIdList[i], signDayData.dayRewardConf.rewardCountList[i]);
            }
            else
            {
                rewardItem.Hide();
            }
        }
        // The OK button looks clickable only when the reward is unclaimed and the sign-in count
        // has been reached. It still accepts clicks in the other states, and
        // onGetContinueDaysSignReward then shows a tip instead.
        if (signDayData.IsGetted)
        {
            //可领取状态背景
            clickableBg.SetActive(false);
            //不可领取状态背景
            unClickableBg.SetActive(true);
        }
        else
        {
            if (!signDayData.IsSign)
            {
                //可领取状态背景
                clickableBg.SetActive(false);
                //不可领取状态背景
                unClickableBg.SetActive(true);
            }
            else
            {
                //可领取状态背景
                clickableBg.SetActive(true);
                //不可领取状态背景
                unClickableBg.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Parameterless overload used by the mask Button's UnityEvent, which passes no GameObject.
    /// </summary>
    private void onHide()
    {
        onHide(null);
    }

    private void onGetContinueDaysSignReward(GameObject go)
    {
        // Follows the same order as the background choice in Show: an already claimed reward
        // reports 已领取 before the sign-in count is checked.
        if (signDayData.IsGetted)
        {
            PopManager.ShowSimpleItem("已领取", POP_TYPE.ITEM_TIPS_BOTTOM, 1.5f);
            return;
        }
        if (!signDayData.IsSign)
        {
            PopManager.ShowSimpleItem(cannotMoneyStr, POP_TYPE.ITEM_TIPS_BOTTOM, 1.5f);
            return;
        }
        // The day value is cast to ContinueDaysRewardEnum and mapped back to 7, 14 or 28 in the
        // switch below.
        GetContinueDaysSignReward((ContinueDaysRewardEnum)signDayData.day);
    }

    /// <summary>
    /// 领取连续签到奖励
    /// </summary>
    /// <param name="days"></param>
    private void GetContinueDaysSignReward(ContinueDaysRewardEnum days)
    {
        // The form carries signDayData.currentMonth, not the month field that the list item uses
        // for its text.
        WWWForm wwwFormGetContinueDaysReward = HttpManager.CreateWWWForm(usercmd.MsgType.RecvSReward);
        wwwFormGetContinueDaysReward.AddField("month", signDayData.currentMonth);
        switch (days)
        {
            case ContinueDaysRewardEnum.Day7:
                wwwFormGetContinueDaysReward.AddField("day", 7);
                break;
            case ContinueDaysRewardEnum.Day14:
                wwwFormGetContinueDaysReward.AddField("day", 14);
                break;
            case ContinueDaysRewardEnum.Day28:
                wwwFormGetContinueDaysReward.AddField("day", 28);
                break;
            // Any other enum value sends the request with only the month field.
            default:
                break;
        }
        HttpManager.Request(wwwFormGetContinueDaysReward, EnumHTTPHead.Message);
        // The panel closes as soon as the form has been passed to HttpManager.Request.
        Hide();
    }

    private void onHide(GameObject go)
    {
        Hide();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
