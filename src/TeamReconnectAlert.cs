/*
 * Shows reconnect popups on the top UI layer, each a fresh clone of a hidden template that Setup
 * loads. Unlike the invite alert there is no tracked instance, so several can be open at once.
 * Requests made before the template exists are queued, return null and are replayed when it loads.
 * The alert type picks one of two child layouts: normal shows a message with confirm and close
 * buttons, while any other type shows a countdown of leftTime seconds driven by SetInterval and
 * cleared in Hide. Confirm on a timed alert whose countdown has reached zero shows a notice
 * instead of running the callback.
 */
using System;
using System.Collections.Generic;
using Day.ResourceManager;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//-------------------------
//----------掉线重连提示框---------
//---------------------------
public class TeamReconnectAlert : MonoBehaviour
{
    /// <summary>
    /// Remaining seconds for the timed layout; it must be set before TeamReconnectAlertType, whose
    /// setter starts the countdown from it.
    /// </summary>
    public int leftTime = 0;
    TeamReconnectAlertType teamReconnectAlertType;

    private GameObject contentOne;
    private GameObject contentTwo;

    private Text _contentTxt;

    private Button _confirmBtn;

    private Button _closeBtn;


    private Action _onConfirm;
    private Action _onCancel;

    /// <summary>
    /// Requests made before Setup are queued here; the template load replays them all.
    /// </summary>
    static List<WaitShowTeamReconnectAlert> waitShowTeamReconnectAlertList = new List<WaitShowTeamReconnectAlert>();
    public static TeamReconnectAlert ShowReconnectAlert(Action OnConfirm, TeamReconnectAlertType teamReconnectAlertType = 0, int leftTime = 0)
    {
        if (_teamReconnectPrefab != null)
        {
            GameObject go = GameObject.Instantiate(_teamReconnectPrefab);
            // Activated before AddComponent so Awake runs at once and finds contentOne and
            // contentTwo, which the type setter below uses.
            go.SetActive(true);
            go.AddComponent<TeamReconnectAlert>();
            RectTransform gorect = go.GetComponent<RectTransform>();
            TeamReconnectAlert teamReconnectAlert = go.GetComponent<TeamReconnectAlert>();
            // leftTime is set first because the type setter reads it through CountDown straight
            // away.
            teamReconnectAlert.leftTime = leftTime;
            teamReconnectAlert.TeamReconnectAlertType = teamReconnectAlertType;
            // Only a confirm action is stored, so the close button finds no cancel callback and
            // just hides the alert.
            teamReconnectAlert.SetCallBack(OnConfirm, null);
            gorect.SetParent(_root, false);
            go.SetActive(true);
            return teamReconnectAlert;
        }
        WaitShowTeamReconnectAlert waitShowTeamReconnectAlert =
            new WaitShowTeamReconnectAlert
            {
                OnConfirm = OnConfirm,
                teamReconnectAlertType = teamReconnectAlertType,
                leftTime = leftTime
            };
        waitShowTeamReconnectAlertList.Add(waitShowTeamReconnectAlert);

        // null tells the caller the request was queued rather than shown; the alert created later
        // by OnGetAppModule is not handed back to anyone.
        return null;
    }


    private static Transform _root;
    private static GameObject _teamReconnectPrefab;

    public static void Setup()
    {
        _root = LayerManager.topUILayer;
        LoadAlert();
    }

    private static void LoadAlert()
    {
        object obj = ResourceManager.GetResource(AssetPathUtil.GetUI("TeamReconnectAlertUI"));
        OnGetAppModule(obj);
    }

    private static void OnGetAppModule(object content)
    {
        // The asset is cloned once into a hidden template under the top layer, and each alert is a
        // clone of this copy.
        _teamReconnectPrefab = GameObject.Instantiate((GameObject)content);
        RectTransform rect = _teamReconnectPrefab.GetComponent<RectTransform>();
        rect.SetParent(_root, false);
        _teamReconnectPrefab.SetActive(false);
        // Every queued request is shown, first to last.
        while (waitShowTeamReconnectAlertList.Count > 0)
        {
            // The template is now set, so each replayed call creates an alert instead of queueing
            // the request again.
            WaitShowTeamReconnectAlert waitShowTeamReconnectAlert = waitShowTeamReconnectAlertList[0];
            waitShowTeamReconnectAlertList.RemoveAt(0);
            ShowReconnectAlert(waitShowTeamReconnectAlert.OnConfirm,
                waitShowTeamReconnectAlert.teamReconnectAlertType,
                waitShowTeamReconnectAlert.leftTime);
        }
    }

    void Awake()
    {
        // Child "one" holds the normal layout and child "two" the timed one; the type setter
        // switches between them.
        contentOne = transform.FindChild("one").gameObject;
        contentTwo = transform.FindChild("two").gameObject;
    }

    public void SetContent(string content)
    {
        _contentTxt.text = content;
    }

    public void SetCallBack(Action OnConfirm, Action OnCancel = null)
    {
        _onConfirm = OnConfirm;
        _onCancel = OnCancel;
    }

    private void OnConfirmBtnClicked()
    {
        if (_onConfirm != null)
        {
            // A withTime alert with no time left is treated as a finished match: the callback is
            // skipped, a notice is shown, and the alert still hides.
            if (teamReconnectAlertType == TeamReconnectAlertType.withTime && leftTime <= 0)
            {
                PopManager.ShowSimpleItem("比赛已经结束");
            }
            else
            {
                _onConfirm();
            }
        }
        Hide();
    }

    private void OnCancelBtnClicked()
    {
        if (_onCancel != null)
        {
            _onCancel();
        }
        Hide();
    }

    public void Hide()
    {
        //移除倒计时定时器
        SetInterval.Clear(CountDown);
        _onConfirm = null;
        _onCancel = null;
        _contentTxt.text = string.Empty;
        gameObject.SetActive(false);
        GameObject.Destroy(gameObject);
    }

    public TeamReconnectAlertType TeamReconnectAlertType
    {
        get
        {
            return teamReconnectAlertType;
        }
        set
        {
            teamReconnectAlertType = value;
            // Each branch binds the text and buttons from the chosen layout, so SetContent and the
            // click handlers act on the visible one.
            if (teamReconnectAlertType == TeamReconnectAlertType.normal)
            {
                contentOne.SetActive(true);
                contentTwo.SetActive(false);
                _contentTxt = contentOne.transform.FindChild("Text").GetComponent<Text>();
                _confirmBtn = contentOne.transform.FindChild("SuretBtn").GetComponent<Button>();
                _closeBtn = contentOne.transform.FindChild("CloseBtn").GetComponent<Button>();
                _confirmBtn.onClick.AddListener(OnConfirmBtnClicked);
                _closeBtn.onClick.AddListener(OnCancelBtnClicked);
            }
            else
            {
                contentOne.SetActive(false);
                contentTwo.SetActive(true);
                _contentTxt = contentTwo.transform.FindChild("Time").GetComponent<Text>();
                _confirmBtn = contentTwo.transform.FindChild("SuretBtn").GetComponent<Button>();
                _closeBtn = contentTwo.transform.FindChild("CloseBtn").GetComponent<Button>();
                _confirmBtn.onClick.AddListener(OnConfirmBtnClicked);
                _closeBtn.onClick.AddListener(OnCancelBtnClicked);
                // CountDown is called once right away so the time appears before the first timer
                // tick; that call also takes one second off.
                SetInterval.Start(CountDown, 1.0f, true);
                CountDown();
            }
        }
    }

    private void CountDown()
    {
        // The decrement comes first, then the value is clamped at zero. Example: leftTime 125
        // becomes 124, giving min 2 and sec 4, shown as 2:04; once at 0 it stays 0 and shows 0:00.
        leftTime--;
        if (leftTime <= 0)
        {
            leftTime = 0;
        }
        int min = leftTime / 60;
        int sec = leftTime - min * 60;
        // Seconds under ten get a leading zero so the display keeps the m:ss format.
        if (sec < 10)
        {
            _contentTxt.text = min + ":0" + sec;
        }
        else
        {
            _contentTxt.text = min + ":" + sec;
        }
    }
}

/// <summary>
/// Holds the arguments of a show call made before Setup, so OnGetAppModule can replay that call
/// with the same values.
/// </summary>
class WaitShowTeamReconnectAlert
{
    public Action OnConfirm;
    public TeamReconnectAlertType teamReconnectAlertType = TeamReconnectAlertType.normal;
    public int leftTime = 0;
}
