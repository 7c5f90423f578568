/*
 * Shows a monthly sign-in calendar of up to 31 day cells and three bonus cells for runs of signed
 * days, and keeps it in step with the server through HTTP commands. OnShow takes the server date,
 * registers listeners and requests that month's sign info. onRefreshSignItemList then fills each
 * cell with a cached or new SignDayData and counts the signed days. Each cell gets a local
 * EventDispatcher and reports clicks through it, which selects a day or opens the bonus claim
 * panel. Replies to signing and to bonus claims update the selected data and cells in place,
 * without asking the server again.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SignPanel : AppModule
{
    private GameObject rightBtn;
    private GameObject leftBtn;
    /// <summary>
    /// Fixed count of day cells, named DayItem (0) to DayItem (30); in shorter months the cells
    /// past the last day are hidden.
    /// </summary>
    private readonly int maxDayItemCount = 31;
    /// <summary>
    /// onRefreshSignItemList pairs bonus cell i with enum value i, so this count must not exceed
    /// the number of ContinueDaysRewardEnum values.
    /// </summary>
    private readonly int maxContinueSigninCount = 3;
    private Text daySigninRewardTxt;
    private Image daySigninRewardIcon;
    private List<DayItem> dayItemObjectList;
    private List<ContinueSigninDayRewardItem> continueSigninDayRewardItemList;
    private Text dateTxt;
    private Text continueSigninTxt;
    private GameObject signBtn;
    private GameObject signBtnClickableBg;
    private GameObject signBtnUnClickableBg;
    private int currentYear;
    private int currentMonth;
    private int currentDay;
    /// <summary>
    /// Days in the month shown. It is set from the server month in OnShow and from the selected
    /// month when paging, and is used to hide cells past the last day.
    /// </summary>
    private int currentMonthMaxDay = 31;
    private DateTime currentDateTime;
    private GameObject closeBtn;
    private int currentSelectMonth;
    private int currentSelectYear;
    /// <summary>
    /// Keyed by month number alone; GetSignDayData matches entries on month and day, not on year.
    /// </summary>
    private Dictionary<int, List<SignDayData>> signDayDataMap;
    /// <summary>
    /// Handed to every cell in Show; cell clicks come back through it as SignEvent.
    /// </summary>
    private EventDispatcher eEventDispatcher;
    /// <summary>
    /// Signed days in the shown month. It is taken from the server list on refresh and raised by
    /// one on each successful sign.
    /// </summary>
    private int currentSignedDays;
    private DayItem currentDayItem;
    private ContinueSigninDayRewardItem currentContinueSigninDayItem;
    private SignDayData currentSelectDayData;
    private ContinuesRewardGetPanel continuesRewardGetPanel;
    private Button maskBtn;

    protected override void OnInit()
    {
        base.OnInit();
        eEventDispatcher = new EventDispatcher();
        rightBtn = base.transform.FindChild("rightBtn").gameObject;
        leftBtn = base.transform.FindChild("leftBtn").gameObject;
        daySigninRewardTxt = base.transform.FindChild("DaySigninReward/Money/Text").GetComponent<Text>();
        daySigninRewardIcon = base.transform.FindChild("DaySigninReward/Money").GetComponent<Image>();
        dayItemObjectList = new List<DayItem>();
        for (int i = 0; i < maxDayItemCount; i++)
        {
            GameObject g = base.transform.FindChild("DayItemContainer/DayItem (" + i + ")").gameObject;
            DayItem dayItem = g.AddComponent<DayItem>();
            dayItemObjectList.Add(dayItem);
        }
        continueSigninDayRewardItemList = new List<ContinueSigninDayRewardItem>();
        for (int i = 0; i < maxContinueSigninCount; i++)
        {
            GameObject g = base.transform.FindChild("ContinueSignRewardItemContainer/ContinueSignRewardItem (" + i + ")").gameObject;
            ContinueSigninDayRewardItem continueSigninDayRewardItem = g.AddComponent<ContinueSigninDayRewardItem>();
            continueSigninDayRewardItemList.Add(continueSigninDayRewardItem);
        }
        dateTxt = base.transform.FindChild("DateTxt").GetComponent<Text>();
        continueSigninTxt = base.transform.FindChild("ContinueSigninTxt").GetComponent<Text>();

        signBtn = base.transform.FindChild("SignBtn").gameObject;
        signBtnClickableBg = signBtn.transform.FindChild("ClickableBtn").gameObject;
        signBtnUnClickableBg = signBtn.transform.FindChild("UnClickableBg").gameObject;
        // The sign button shows its clickable look until a selected day says otherwise.
        signBtnUnClickableBg.SetActive(false);

        closeBtn = base.transform.FindChild("CloseBtn").gameObject;
        continuesRewardGetPanel = base.transform.FindChild("ContinuesRewardGetPanel").gameObject.AddComponent<ContinuesRewardGetPanel>();
        continuesRewardGetPanel.Hide();
        maskBtn = base.transform.FindChild("Mask").GetComponent<Button>();
    }

    /// <summary>
    /// Sibling index passed in as data to OnShow, which places the panel among its siblings.
    /// </summary>
    int showInDepth;
    protected override void OnShow()
    {
        base.OnShow();
        // When data is given it must be a boxed int, because it is cast directly.
        if (data != null)
        {
            showInDepth = (int)data;
            SetSiblingIndex(showInDepth);
        }

        // A new cache on each showing, so no SignDayData from an earlier showing is reused.
        signDayDataMap = new Dictionary<int, List<SignDayData>>();

        HttpManager.AddCmdListener(usercmd.MsgType.RecvSReward, onGetContinuesRewardsSuccess);
        HttpManager.AddCmdListener(usercmd.MsgType.AddSignin, onGetSignRewardsSuccess);
        HttpManager.AddCmdListener(usercmd.MsgType.GetSignin, onRefreshSignItemList);
        EventTriggerListener.Get(closeBtn).onClick = onHide;
        // The paging buttons are hidden, so the panel stays on the current server month.
        leftBtn.gameObject.SetActive(false);
        rightBtn.gameObject.SetActive(false);
        EventTriggerListener.Get(signBtn).onClick = onSign;
        // The server date, not the device clock, decides today, the month requested and the
        // current date fields copied into every SignDayData.
        currentDateTime = TimeManager.ServerDate;
        currentYear = currentDateTime.Year;
        currentSelectYear = currentYear;
        currentMonth = currentDateTime.Month;
        currentSelectMonth = currentMonth;
        currentDay = currentDateTime.Day;
        Debug.Log(currentDateTime.ToString("yyyy/MM/dd HH:mm:ss"));
        // A 30-day month gives 30 here, so day 31 (DayItem (30)) is hidden on refresh.
        currentMonthMaxDay = DateTime.DaysInMonth(currentYear, currentMonth);
        // The reply arrives through the GetSignin listener registered above, which fills the
        // cells.
        RequestSignInfo(currentYear, currentMonth);
        dateTxt.text = currentSelectYear + "年" + currentSelectMonth + "月";

        // These listeners are on the panel's own dispatcher, so only clicks from cells shown by
        // this panel reach them.
        eEventDispatcher.AddEventListener(SignEvent.ClickDayItem, onSelectDayItem);
        eEventDispatcher.AddEventListener(SignEvent.ClickContinueDaysItem, onSelectContinueDaysItem);

        maskBtn.onClick.AddListener(onClose);
    }

    void onClose()
    {
        Destroy();
    }

    void onSelectContinueDaysItem(BaseEvent obj)
    {
        SignEvent signEvent = obj as SignEvent;
        // The loop finds the bonus cell that holds the data carried by the event; if none matches,
        // currentContinueSigninDayItem keeps its earlier value.
        SignDayData signDayDataTmp = (SignDayData)signEvent.EventObj;
        //找出点击的表现对像
        for (int i = 0; i < continueSigninDayRewardItemList.Count; i++)
        {
            ContinueSigninDayRewardItem continueSigninDayRewardItem = continueSigninDayRewardItemList[i];
            if (continueSigninDayRewardItem.signDayData == signDayDataTmp)
            {
                currentContinueSigninDayItem = continueSigninDayRewardItem;
                break;
            }
        }
        // The RecvSReward reply later reads currentContinueSigninDayItem, which is set here, to
        // report and mark the claimed bonus.
        continuesRewardGetPanel.Show(currentContinueSigninDayItem.signDayData);
    }

    void onSelectDayItem(BaseEvent obj)
    {
        SignEvent signEvent = obj as SignEvent;
        SignDayData signDayDataTmp = (SignDayData)signEvent.EventObj;
        // Acts only when nothing is selected yet or another day or month is clicked; clicking the
        // selected day again changes nothing.
        if (currentDayItem == null || currentSelectDayData.day != signDayDataTmp.day || currentSelectDayData.month != signDayDataTmp.month)
        {
            if (currentDayItem != null)
            {
                currentDayItem.CancelSelect();
            }
            currentSelectDayData = signDayDataTmp;
            // Finds the cell by year, month and day, so the day must have been shown in a cell
            // with that data.
            currentDayItem = GetDayItem(signDayDataTmp.year, signDayDataTmp.month, signDayDataTmp.day);
            currentDayItem.Select();
            daySigninRewardTxt.text = "x " + currentSelectDayData.dayRewardConf.rewardCount;
            // The config reward id is cast to DayRewardMoneyEnum, and its number names the sprite,
            // as in Items/<id>.
            DayRewardMoneyEnum rewardMoneyEnum = (DayRewardMoneyEnum)currentSelectDayData.dayRewardConf.rewardId;
            daySigninRewardIcon.sprite = ResourceManager.GetSpriteFromAtlas(AtlasType.ITEM, AssetPathUtil.GetUI("Items/" + (int)rewardMoneyEnum));
            UpdateSignBtnStatus();
        }
    }

    void UpdateSignBtnStatus()
    {
        // Only signable and any unlisted status show the clickable background; alreadySign,
        // noMatchDate and OutOfDate show the disabled one.
        switch (currentSelectDayData.signStatus)
        {
            case SignStatus.signable:
                signBtnUnClickableBg.SetActive(false);
                signBtnClickableBg.SetActive(true);
                break;
            case SignStatus.alreadySign:
                signBtnUnClickableBg.SetActive(true);
                signBtnClickableBg.SetActive(false);
                break;
            case SignStatus.noMatchDate:
                signBtnUnClickableBg.SetActive(true);
                signBtnClickableBg.SetActive(false);
                break;
            case SignStatus.OutOfDate:
                signBtnUnClickableBg.SetActive(true);
                signBtnClickableBg.SetActive(false);
                break;
            default:
                signBtnUnClickableBg.SetActive(false);
                signBtnClickableBg.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Runs on the AddSignin reply and credits the reward to the selected day, whichever day the
    /// request named.
    /// </summary>
    void onGetSignRewardsSuccess(BaseEvent obj)
    {
        // jiangguoicon gets its own tip text; moguicon and any other id share the other one.
        DayRewardMoneyEnum rewardMoneyEnum = (DayRewardMoneyEnum)currentSelectDayData.dayRewardConf.rewardId;
        switch (rewardMoneyEnum)
        {
            case DayRewardMoneyEnum.jiangguoicon:
                PopManager.ShowSimpleItem("获得小浆果 x " + currentSelectDayData.dayRewardConf.rewardCount, POP_TYPE.TIPS,1.5f);
                break;
            case DayRewardMoneyEnum.moguicon:
            default:
                PopManager.ShowSimpleItem("获得小蘑菇 x " + currentSelectDayData.dayRewardConf.rewardCount, POP_TYPE.TIPS,1.5f);
                break;
        }
        currentSelectDayData.IsSign = true;
        currentSelectDayData.IsGetted = true;
        currentDayItem.Refresh();
        // The count rises locally instead of asking the server again, and the bonus cells below
        // are checked against it; e.g. 6 becomes 7 and the Day7 cell turns signed.
        currentSignedDays++;
        continueSigninTxt.text = currentSignedDays.ToString();

        for (int i = 0; i < continueSigninDayRewardItemList.Count; i++)
        {
            ContinueSigninDayRewardItem continueSigninDayRewardItem = continueSigninDayRewardItemList[i];
            SignDayData signDayData = continueSigninDayRewardItem.signDayData;
            switch (continueSigninDayRewardItem.continueDaysRewardEnum)
            {
                case ContinueDaysRewardEnum.Day7:
                    signDayData.IsSign = currentSignedDays >= 7;
                    break;
                case ContinueDaysRewardEnum.Day14:
                    signDayData.IsSign = currentSignedDays >= 14;
                    break;
                case ContinueDaysRewardEnum.Day28:
                    signDayData.IsSign = currentSignedDays >= 28;
                    break;
                default:
                    break;
            }
            continueSigninDayRewardItem.Refresh();
        }
        // Redraws the button from the selected day's signStatus now that the day is marked signed.
        UpdateSignBtnStatus();
    }
    void onGetContinuesRewardsSuccess(BaseEvent obj)
    {
        // Uses the bonus cell chosen in onSelectContinueDaysItem, and shows that cell's configured
        // reward.
        DayRewardMoneyEnum rewardMoneyEnum = (DayRewardMoneyEnum)currentContinueSigninDayItem.signDayData.dayRewardConf.rewardId;
        switch (rewardMoneyEnum)
        {
            case DayRewardMoneyEnum.jiangguoicon:
                PopManager.ShowSimpleItem("获得小浆果 x " + currentContinueSigninDayItem.signDayData.dayRewardConf.rewardCount, POP_TYPE.TIPS,1.5f);
                break;
            case DayRewardMoneyEnum.moguicon:
            default:
                PopManager.ShowSimpleItem("获得小蘑菇 x " + currentContinueSigninDayItem.signDayData.dayRewardConf.rewardCount, POP_TYPE.TIPS,1.5f);
                break;
        }
        // Only IsGetted changes; IsSign keeps the value set from the signed-day count.
        currentContinueSigninDayItem.signDayData.IsGetted = true;
        currentContinueSigninDayItem.Refresh();
    }

    void RequestSignInfo(int year, int month)
    {
        // Asks for one month's sign info; onRefreshSignItemList handles the reply.
        WWWForm form = HttpManager.CreateWWWForm(usercmd.MsgType.GetSignin);
        form.AddField("year", year);
        form.AddField("month", month);
        HttpManager.Request(form, EnumHTTPHead.Message);
    }

    void onRefreshSignItemList(BaseEvent obj)
    {
        HttpEvent evnt = obj as HttpEvent;
        // A reply without a body leaves all cells as they were.
        if (evnt.HasBody())
        {

            usercmd.SigninInfo result = evnt.GetData<usercmd.SigninInfo>();
            // This value is overwritten a few lines down by the count taken from CurDays, so the
            // label ends with that count.
            continueSigninTxt.text = result.SigninNum.ToString();

            int signDaysTmp = 0;
            for (int i = 0; i < dayItemObjectList.Count; i++)
            {
                DayItem dayItem = dayItemObjectList[i];
                int day = i + 1;
                // Cell i stands for day i+1; cells past currentMonthMaxDay are hidden.
                if (currentMonthMaxDay >= day)
                {
                    SignDayData signDayData = GetSignDayData(day, currentSelectMonth, currentSelectYear);
                    // CurDays is read at index day-1, and any value above zero counts as signed,
                    // so it needs at least currentMonthMaxDay entries.
                    signDayData.IsSign = result.CurDays[day - 1] > 0;
                    if (signDayData.IsSign)
                    {
                        signDaysTmp++;
                    }
                    dayItem.Show(signDayData, eEventDispatcher);
                }
                else
                {
                    dayItem.Hide();
                }
            }
            currentSignedDays = signDaysTmp;
            continueSigninTxt.text = currentSignedDays.ToString();

            //处理连续签到
            Array continueDaysArray = Enum.GetValues(typeof(ContinueDaysRewardEnum));
            // Enum.GetValues returns values sorted by their numeric value, so bonus cell 0 gets
            // the smallest threshold.
            for (int i = 0; i < continueSigninDayRewardItemList.Count; i++)
            {
                ContinueSigninDayRewardItem continueSigninDayRewardItem = continueSigninDayRewardItemList[i];
                // Enum value i doubles as the day number of the bonus cell, e.g. Day7 is 7.
                int v = (int)continueDaysArray.GetValue(i);
                continueSigninDayRewardItem.continueDaysRewardEnum = (ContinueDaysRewardEnum)v;
                // With v as the day, the bonus reward comes from GetDayRewardConf for that day of
                // the month.
                SignDayData signDayData = NewSignDayData(v, currentSelectMonth, currentSelectYear);
                switch ((ContinueDaysRewardEnum)v)
                {
                    case ContinueDaysRewardEnum.Day7:
                        // IsGetted is the server's claimed flag, and IsSign means the threshold is
                        // met; e.g. 9 signed days reach Day7 but not Day14.
                        signDayData.IsGetted = result.Day7Award;
                        signDayData.IsSign = signDaysTmp >= 7;
                        break;
                    case ContinueDaysRewardEnum.Day14:
                        signDayData.IsGetted = result.Day14Award;
                        signDayData.IsSign = signDaysTmp >= 14;
                        break;
                    case ContinueDaysRewardEnum.Day28:
                        signDayData.IsGetted = result.Day28Award;
                        signDayData.IsSign = signDaysTmp >= 28;
                        break;
                    default:
                        break;
                }
                continueSigninDayRewardItem.Show(signDayData, eEventDispatcher);
            }

            dateTxt.text = currentSelectYear + "年" + currentSelectMonth + "月";
        }
    }

    /// <summary>
    /// Returns the cached data for a month and day, or creates, caches and returns a new one; the
    /// year is used only when creating.
    /// </summary>
    SignDayData GetSignDayData(int day, int month, int year)
    {
        if (signDayDataMap.ContainsKey(month))
        {
            List<SignDayData> dayList = signDayDataMap[month];
            for (int i = 0; i < dayList.Count; i++)
            {
                SignDayData dayTmp = dayList[i];
                if (dayTmp.month == month && dayTmp.day == day)
                {
                    return dayTmp;
                }
            }
        }
        else
        {
            List<SignDayData> signDayList = new List<SignDayData>();
            signDayDataMap.Add(month, signDayList);
        }
        SignDayData signDayData = NewSignDayData(day, month, year);
        signDayDataMap[month].Add(signDayData);

        return signDayData;
    }

    // The bonus cells take data of their own, apart from the cached day cells of days 7, 14 and 28.
    SignDayData NewSignDayData(int day, int month, int year)
    {
        // Today's server date is copied in beside the cell's own date.
        SignDayData signDayData = new SignDayData();
        signDayData.month = month;
        signDayData.day = day;
        signDayData.year = year;
        signDayData.currentYear = currentYear;
        signDayData.currentDay = currentDay;
        signDayData.currentMonth = currentMonth;
        // The reward config is looked up for the exact year, month and day.
        signDayData.dayRewardConf = SingletonBase<SignConfig>.Instance.GetDayRewardConf(year,month,day);

        return signDayData;
    }

    private void onSign(GameObject go)
    {
        // With no day selected, the button does nothing.
        if (currentSelectDayData != null)
        {
            switch (currentSelectDayData.signStatus)
            {
                case SignStatus.alreadySign:
                    PopManager.ShowSimpleItem("已签到", POP_TYPE.TIPS,1.5f);
                    break;
                case SignStatus.noMatchDate:
                    PopManager.ShowSimpleItem("未到签到日", POP_TYPE.TIPS,1.5f);
                    break;
                case SignStatus.OutOfDate:
                    PopManager.ShowSimpleItem("已漏签，无法签到", POP_TYPE.TIPS,1.5f);
                    break;
                case SignStatus.signable:
                default:
                    // The request sends today's month and day from the server date, not the
                    // selected day's fields.
                    WWWForm form = HttpManager.CreateWWWForm(usercmd.MsgType.AddSignin);
                    form.AddField("month", currentMonth);
                    form.AddField("day", currentDay);
                    HttpManager.Request(form, EnumHTTPHead.Message);
                    break;
            }
        }
    }

    /// <summary>
    /// Linear search over the 31 cells; returns null when no cell's data has that date.
    /// </summary>
    DayItem GetDayItem(int year, int month, int day)
    {
        for (int i = 0; i < dayItemObjectList.Count; i++)
        {
            DayItem dayItem = dayItemObjectList[i];
            if (dayItem.signDayData.year == year)
            {
                if (dayItem.signDayData.month == month)
                {
                    if (dayItem.signDayData.day == day)
                    {
                        return dayItem;
                    }
                }
            }
        }
        return null;
    }

    private void onRight(GameObject go)
    {
        // In January, with December selected, this returns to January of the current year.
        if (currentMonth == 1 && currentSelectMonth == 12)
        {
            currentSelectMonth = currentMonth;
            currentSelectYear = currentYear;
            RequestSignInfo(currentSelectYear, currentSelectMonth);
            // The month length is updated before the reply arrives, so onRefreshSignItemList hides
            // the right cells.
            currentMonthMaxDay = DateTime.DaysInMonth(currentSelectYear, currentSelectMonth);
            // The selection is cleared because the cells are about to be refilled with another
            // month.
            if (currentDayItem != null)
            {
                currentDayItem.CancelSelect();
                currentDayItem = null;
            }
        }
        else
        {
            // From any earlier month, paging right jumps straight to the current month, so right
            // never goes past today's month.
            if (currentSelectMonth < currentMonth)
            {
                currentSelectMonth = currentMonth;
                currentSelectYear = currentYear;
                RequestSignInfo(currentYear, currentSelectMonth);
                currentMonthMaxDay = DateTime.DaysInMonth(currentYear, currentSelectMonth);
                if (currentDayItem != null)
                {
                    currentDayItem.CancelSelect();
                    currentDayItem = null;
                }
            }
        }
    }

    private void onLeft(GameObject go)
    {
        // In January, paging left from January moves to December of the previous year.
        if (currentMonth == 1 && currentSelectMonth == 1)
        {
            currentSelectMonth = 12;
            currentSelectYear = currentSelectYear - 1;
            RequestSignInfo(currentSelectYear, currentSelectMonth);
            currentMonthMaxDay = DateTime.DaysInMonth(currentSelectYear, currentSelectMonth);
            if (currentDayItem != null)
            {
                currentDayItem.CancelSelect();
                currentDayItem = null;
            }
        }
        else
        {
            // Elsewhere, left moves back one month only from the current month, so at most one
            // earlier month can be reached.
            if (currentSelectMonth == currentMonth)
            {
                currentSelectYear = currentYear;
                currentSelectMonth = currentSelectMonth - 1;
                RequestSignInfo(currentSelectYear, currentSelectMonth);
                currentMonthMaxDay = DateTime.DaysInMonth(currentSelectYear, currentSelectMonth);
                if (currentDayItem != null)
                {
                    currentDayItem.CancelSelect();
                    currentDayItem = null;
                }
            }
        }
    }

    private void onHide(GameObject go)
    {
        Destroy();
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Clears the cache and removes the dispatcher and HTTP listeners added in OnShow, one
        // removal for each add.
        signDayDataMap.Clear();
        eEventDispatcher.RemoveEventListener(SignEvent.ClickDayItem, onSelectDayItem);
        eEventDispatcher.RemoveEventListener(SignEvent.ClickContinueDaysItem, onSelectContinueDaysItem);
        HttpManager.RemoveCmdListener(usercmd.MsgType.AddSignin, onGetSignRewardsSuccess);
        HttpManager.RemoveCmdListener(usercmd.MsgType.RecvSReward, onGetContinuesRewardsSuccess);
        HttpManager.RemoveCmdListener(usercmd.MsgType.GetSignin, onRefreshSignItemList);
        currentDayItem = null;
    }

    protected override void OnDestroy()
    {
        // Calling OnHide here means destroying the panel also removes its listeners.
        OnHide();
        base.OnDestroy();
    }
}
