/*
 * Runs the lobby screen that is shown after login. OnInit finds the child widgets and builds one
 * map-selection view and one background for each entry of MapUnlockConfig.mapUnlockDefList. It
 * wires the buttons that open other modules and sends the first HTTP and team-socket requests.
 * Replies come back through HttpManager and TeamSocketManager callbacks, which write into
 * LoginManager and the model singletons and then refresh the views. OnShow registers the
 * listeners, restores the saved name and the last selected map, and OnHide and OnDestroy remove
 * those listeners. The left and right buttons cycle through the map list with wraparound, while a
 * static EventDispatcher provides a class-wide event channel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using usercmd;
using DG.Tweening;

/// <summary>
/// Lobby module whose lifecycle hooks are OnInit, OnShow, OnHide and OnDestroy; OnInit must run
/// before OnShow because OnShow relies on the map lists and widgets it fills.
/// </summary>
public class LoginPanel : AppModule
{
    public static string ALREADY_PLAYED = "alreadyPlayed";

    private Button _refreshNameBtn;
    private InputField _userNameTxt;
    private Text _accountTxt;
    private Transform _modeUI;
    private Text _versionTxt;
    private Button _helpBtn;
    private Button _addFriendsBtn;
    private Button _contactBtn;
    private Button _settingBtn;
    private Button _surveyBtn;
    private Button _VehicleBtn;
    private Button BtnGameTrack;
    /// <summary>
    /// Static, so other classes can reach it without a panel reference; each OnInit overwrites it
    /// with the RelationButton added to this panel's BtnRelation child.
    /// </summary>
    public static RelationButton BtnRelation;
    private GameObject buttonGroup;
    private GameObject headIcon;
    /// <summary>
    /// PlayerPrefs key that OnShow reads as the index, into mapSelectViewList, of the map view to
    /// show first.
    /// </summary>
    public static readonly string mapSelectViewType = "mapSelectViewType";
    private MapSelectView forestMapSelectView;
    private GameObject forestBg;

    /// <summary>
    /// The map view currently shown; onTurnLeft, onTurnRight and UpdateNewTag locate it in
    /// mapSelectViewList with IndexOf.
    /// </summary>
    private MapSelectView currentMapSelectView;
    /// <summary>
    /// Neighbours of the current view, recomputed by UpdateNewTag with wraparound at both ends of
    /// the list.
    /// </summary>
    private MapSelectView nextRightMapSelectView;
    private MapSelectView nextLeftMapSelectView;
    /// <summary>
    /// Starts at -1, but OnShow overwrites it with the stored PlayerPrefs value before it is used.
    /// </summary>
    private int lastSelectMapView = -1;
    /// <summary>
    /// mapSelectViewList and mapSelectViewBgList are parallel: index i in each comes from the same
    /// MapUnlockDef, so a view and its background share an index.
    /// </summary>
    private List<MapSelectView> mapSelectViewList = null;
    private List<GameObject> mapSelectViewBgList = null;
    private Button leftBtn;
    private Button rightBtn;
    private GameObject leftBtnNewTag;
    private GameObject rightBtnNewTag;
    private GameObject leftBtnEffect;
    private GameObject rightBtnEffect;
    /// <summary>
    /// Instances of the loaded UI005 effect; each is created once and then kept under its button's
    /// Effect object.
    /// </summary>
    private GameObject leftBtnNewTagEffect;
    private GameObject rightBtnNewTagEffect;

    //等级视图
    private LoginRankView loginRankView;
    //观察者模式
    private static EventDispatcher _dispatcher = new EventDispatcher();

    /// <summary>
    /// Room id from the last BReConnect reply that had a positive EndTime; both continue-battle
    /// handlers send it in ReqJoinTeamGame.
    /// </summary>
    private uint roomId;
    private Button btnSign;
    private Button btnGameTrack;
    private Button teamBtn;
    private Button teamActivityBtn;
    private Button survivalBtn;
    private Button _btnSuvivalTest;
    private Button _btnLimitTest;

    /// <summary>
    /// Red points are created the first time the server asks to show them and are only hidden,
    /// never recreated, afterwards.
    /// </summary>
    private RedPoint signRedPoint;
    private RedPoint footRedPoint;
    private RedPoint activityRedPoint;
    private RedPoint ticketRedPoint;

    /// <summary>
    /// Static flags so the reconnect checks run once per login; the Try methods and
    /// OnCheckSurvivalBattleConnect clear them, and onUpdateAccount sets them back to true.
    /// </summary>
    public static bool isShowTeamReAlertWhenLogin = true;
    public static bool isShowSurvivalReAlertWhenLogin = true;

    /// <summary>
    /// Codes compared with RetErrorCmd.RetCode in onInviteInTeamError to choose the tip shown.
    /// </summary>
    private readonly int ErrorCodeTeamFull = 28;
    private readonly int ErrorCodeLeader = 30;
    private readonly int ErrorCodeInTeam = 27;
    private readonly int ErrorCodeInvFail = 29;
    private readonly int ErrorCodeJoinTeam = 26;
    private readonly int ErrorCodeOutTeam = 31;
    /// <summary>
    /// Mirrors the latest ticket red-point state; it is passed to the survival enter panel as 1 or
    /// 0.
    /// </summary>
    private bool _isShowTicketRedPoint = false;
    /// <summary>
    /// Static and never set back to true here, so the sign panel opens automatically at most once,
    /// however many panel instances exist.
    /// </summary>
    private static bool isShowSignPanelByRedPoint = true;

    /// <summary>
    /// Lookups here use fixed child paths under ModeUI; a missing child leaves FindChild with null,
    /// and the chained call after it then throws.
    /// </summary>
    protected override void OnInit()
    {
        _modeUI = transform.FindChild("ModeUI");

        loginRankView = _modeUI.FindChild("visitor/Rank").gameObject.AddComponent<LoginRankView>();
        leftBtn = _modeUI.FindChild("LeftBtn").gameObject.GetComponent<Button>();
        leftBtnNewTag = leftBtn.transform.FindChild("New").gameObject;
        leftBtnEffect = leftBtn.transform.FindChild("Effect").gameObject;
        rightBtn = _modeUI.FindChild("RightBtn").gameObject.GetComponent<Button>();
        rightBtnNewTag = rightBtn.transform.FindChild("New").gameObject;
        rightBtnEffect = rightBtn.transform.FindChild("Effect").gameObject;
        leftBtnNewTag.SetActive(false);
        rightBtnNewTag.SetActive(false);
        leftBtnEffect.SetActive(false);
        rightBtnEffect.SetActive(false);
        mapSelectViewList = new List<MapSelectView>();
        mapSelectViewBgList = new List<GameObject>();
        // Builds the views in config order. For example, a def with mapSelectorTypeIndex 2 gets a
        // MapSelectView on its uiTabName child with mapType 2, plus the GameObject named by bgName
        // appended to the background list.
        for (int i = 0; i < MapUnlockConfig.mapUnlockDefList.Count; i++)
        {
            MapUnlockDef mapDef = MapUnlockConfig.mapUnlockDefList[i];
            int mapSelectorTypeIndex = mapDef.mapSelectorTypeIndex;
            string uiTabName = mapDef.uiTabName;
            MapSelectView view = _modeUI.FindChild(uiTabName).gameObject.AddComponent<MapSelectView>();
            view.mapType = mapSelectorTypeIndex;
            view.MapSelectorType = (MapSelectorType)mapSelectorTypeIndex;
            mapSelectViewList.Add(view);
            GameObject bg = _modeUI.FindChild(mapDef.bgName).gameObject;
            mapSelectViewBgList.Add(bg);
        }

        // Index 0 is the default view in OnShow, so the config must have at least one entry or
        // this indexer throws.
        forestMapSelectView = mapSelectViewList[0];
        forestBg = mapSelectViewBgList[0];

        _refreshNameBtn = _modeUI.FindChild("refreshNameBtn").GetComponent<Button>();
        _refreshNameBtn.onClick.AddListener(OnChangeName);

        _userNameTxt = _modeUI.FindChild("namebg/nameTxt").GetComponent<InputField>();
        _userNameTxt.onEndEdit.AddListener(OnNameEndEditor);

        headIcon = _modeUI.FindChild("visitor").gameObject;
        _accountTxt = _modeUI.FindChild("visitor/accountTxt").GetComponent<Text>();
        // The visitor head icon has no Button, so the click comes through EventTriggerHandler;
        // OnDestroy sets this onClick back to null.
        EventTriggerHandler.Get(headIcon.gameObject).onClick = onShowProfilePanel;

        buttonGroup = _modeUI.FindChild("ButtonGroup").gameObject;
        Button btnShop = _modeUI.FindChild("BtnShop").GetComponent<Button>();
        btnShop.onClick.AddListener(OnOpenUIShop);
        Button btnRank = _modeUI.FindChild("BtnRank").GetComponent<Button>();

        btnRank.onClick.AddListener(() =>
        {
            ModuleManager.Show(ModuleType.GLOBALRANKUI);
        });
        Button btnShare = _modeUI.FindChild("ButtonGroup/BtnShare").GetComponent<Button>();
        btnShare.onClick.AddListener(() =>
        {
            ModuleManager.Show(ModuleType.SHARE_PANEL);
        });
        btnSign = _modeUI.FindChild("ButtonGroup/BtnSign").GetComponent<Button>();
        btnSign.onClick.AddListener(() =>
        {
            ModuleManager.Show(ModuleType.SIGN_PANELl);
        });
        _VehicleBtn = _modeUI.FindChild("ButtonGroup/BtnVehicle").GetComponent<Button>();
        _VehicleBtn.onClick.AddListener(() =>
        {
            ModuleManager.Show(ModuleType.VEHICLE_PANEL);
        });
        _versionTxt = _modeUI.FindChild("txtVersion").GetComponent<Text>();
        // The version label shows a fixed Chinese "version number" prefix followed by
        // VersionManager.localVersion.
        _versionTxt.text = "版本号:" + VersionManager.localVersion;
        _contactBtn = _modeUI.FindChild("ButtonGroup/BtnContact").GetComponent<Button>();
        _contactBtn.onClick.AddListener(ShowAddGroupPanel);
        _helpBtn = _modeUI.FindChild("ButtonGroup/BtnHelp").GetComponent<Button>();
        _helpBtn.onClick.AddListener(ShowHelpPanel);
        _addFriendsBtn = _modeUI.FindChild("ButtonGroup/BtnAddfirends").GetComponent<Button>();
        _addFriendsBtn.onClick.AddListener(ShowAddFriendsPanel);
        _settingBtn = _modeUI.FindChild("ButtonGroup/BtnSetting").GetComponent<Button>();
        _settingBtn.onClick.AddListener(OnShowGameSettingPanel);
        btnGameTrack = _modeUI.FindChild("ButtonGroup/BtnGameTrack").GetComponent<Button>();
        btnGameTrack.onClick.AddListener(OnOpenGameTrack);
        _surveyBtn = _modeUI.FindChild("ButtonGroup/BtnSurvey").GetComponent<Button>();
        _surveyBtn.onClick.AddListener(OnOpenSurveyPanel);

        teamBtn = _modeUI.FindChild("TeamBtn").GetComponent<Button>();
        teamBtn.onClick.AddListener(onShowTeamPanel);
        survivalBtn = _modeUI.FindChild("BtnSurvival").GetComponent<Button>();
        survivalBtn.onClick.AddListener(OnShowSurvivalEnterPanel);
        teamActivityBtn = _modeUI.FindChild("ButtonGroup/BtnActivity").GetComponent<Button>();
        teamActivityBtn.onClick.AddListener(OnShowTeamActivityPanel);

        // A RelationButton component is added at runtime rather than looked up, and it is
        // published through the static field.
        BtnRelation = _modeUI.FindChild("BtnRelation").gameObject.AddComponent<RelationButton>();

        // Called after every button field is assigned, because reply handlers such as
        // OnGetTeamActivityInfos use teamActivityBtn.
        RequestData();
        // Appends the default icons; a later GetIcons reply in OnGetActivedHeadIcons replaces the
        // whole list, defaults included.
        LoginManager.activedHeadIconList.AddRange(LoginManager.defaultActivedHeadIconList);

        _btnSuvivalTest = _modeUI.FindChild("ButtonSuvivalTest").GetComponent<Button>();
        _btnLimitTest = _modeUI.FindChild("ButtonLimitTest").GetComponent<Button>();
        _btnSuvivalTest.onClick.AddListener(OnStartSurvivalTest);
        _btnLimitTest.onClick.AddListener(OnStartLimitTest);
    }

    /// <summary>
    /// One-shot reply handler for the team button: it unregisters itself first, so a later
    /// BReConnect reply does not reach it. A positive EndTime means a team battle can be rejoined
    /// and brings up a timed alert; otherwise the team panel opens.
    /// </summary>
    private void onTryInLastTeamRoomByClick(object obj)
    {
        TeamSocketManager.RemoveCmdListener(TeamCmd.BReConnect, onTryInLastTeamRoomByClick);
        RetBReConnect ret = obj as RetBReConnect;
        if (ret.EndTime > 0)
        {
            roomId = ret.RoomId;
            TeamReconnectAlert.ShowReconnectAlert(ContinueTeamBattle, TeamReconnectAlertType.withTime, (int)ret.EndTime);
        }
        else
        {
            ModuleManager.Show(ModuleType.Team_Panel);
        }
    }

    /// <summary>
    /// Rejoins the room saved from the reconnect reply; called from the timed alert's confirm
    /// action.
    /// </summary>
    private void ContinueTeamBattle()
    {
        ReqJoinTeamGame req = new ReqJoinTeamGame();
        req.RoomId = roomId;
        TeamSocketManager.Send(TeamCmd.JoinTeam, req);
    }

    /// <summary>
    /// Registers the reply handler before sending, so the BReConnect reply cannot arrive with no
    /// listener.
    /// </summary>
    private void onShowTeamPanel()
    {
        TeamSocketManager.AddCmdListener<RetBReConnect>(TeamCmd.BReConnect, onTryInLastTeamRoomByClick);
        TeamSocketManager.Send(TeamCmd.BReConnect);
    }

    //进入生存模式之前先检查有没有重连
    private void OnShowSurvivalEnterPanel()
    {
        // Uses the same handler as the login-time survival check. Once
        // isShowSurvivalReAlertWhenLogin is false, a reply that needs no survival reconnect opens
        // the enter panel.
        HttpManager.AddCmdListener(MsgType.CheckConnect, OnCheckSurvivalBattleConnect);
        WWWForm form = HttpManager.CreateWWWForm(MsgType.CheckConnect);
        HttpManager.Request(form);
    }

    //显示团队活动面板
    private void OnShowTeamActivityPanel()
    {
        // The button is enabled by OnGetTeamActivityInfos when data exists, but this check also
        // covers the case where the model is still empty, showing a "not open yet" tip for 1.5
        // seconds.
        if (SingletonBase<TeamActivityModel>.Ins.HasData)
        {
            ModuleManager.Show(ModuleType.TEAM_ACTIVITY_PANEL);
        }
        else
        {
            PopManager.ShowSimpleItem("活动暂未开启", POP_TYPE.TIP, 1.5f);
        }
    }

    /// <summary>
    /// Runs whenever ModuleManager dispatches "show", so the button effects do not draw over
    /// another module; onUpdateShowNewTagEffect restores them on "hide".
    /// </summary>
    private void onUpdateHideNewTagEffect(BaseEvent obj)
    {
        leftBtnEffect.SetActive(false);
        rightBtnEffect.SetActive(false);
    }

    /// <summary>
    /// Clears every tag and effect first, so only the rules below can turn them back on for the
    /// current pair of neighbours.
    /// </summary>
    private void UpdateNewTag()
    {
        rightBtnNewTag.SetActive(false);
        leftBtnNewTag.SetActive(false);
        leftBtnEffect.SetActive(false);
        rightBtnEffect.SetActive(false);

        int selectIndex = mapSelectViewList.IndexOf(currentMapSelectView);
        int leftSelectIndex = selectIndex - 1;
        int rightSelectIndex = selectIndex + 1;

        // Wraparound example with 3 views: for current index 0, left becomes 2 and right 1; for
        // index 2, left is 1 and right wraps to 0. If currentMapSelectView is still null, IndexOf
        // gives -1, so left is the last view and right the first.
        leftSelectIndex = leftSelectIndex >= 0 ? leftSelectIndex : mapSelectViewList.Count - 1;
        rightSelectIndex = rightSelectIndex <= (mapSelectViewList.Count - 1) ? rightSelectIndex : 0;

        nextLeftMapSelectView = mapSelectViewList[leftSelectIndex];
        nextRightMapSelectView = mapSelectViewList[rightSelectIndex];

        // The right neighbour gets a tag when it is open and its new tag has not been shown yet.
        if (nextRightMapSelectView.isOpen && !nextRightMapSelectView.IsNewTagShown)
        {
            rightBtnNewTag.SetActive(true);
            rightBtnEffect.SetActive(true);

            string effectPath = AssetPathUtil.GetEffectPath("UI005");
            // The effect is loaded only while the cached instance is null; after onGetRightEffect
            // stores it, later calls just toggle the parent Effect object.
            if (rightBtnNewTagEffect == null)
            {
                ResourceManager.GetResource(effectPath, onGetRightEffect);
            }
        }

        // The mapType check stops both arrows tagging the same view. With exactly two views, left
        // and right are the same view, so only the right arrow is tagged.
        if (nextLeftMapSelectView.isOpen && !nextLeftMapSelectView.IsNewTagShown
            && nextLeftMapSelectView.mapType != nextRightMapSelectView.mapType)
        {
            leftBtnNewTag.SetActive(true);
            leftBtnEffect.SetActive(true);
            if (leftBtnNewTagEffect == null)
            {
                string effectPath = AssetPathUtil.GetEffectPath("UI005");
                ResourceManager.GetResource(effectPath, onGetLeftEffect);
            }
        }
    }

    private void onGetRightEffect(object obj)
    {
        // Parented under rightBtnEffect, so toggling that object shows or hides this effect; it is
        // placed at local z of -1000.
        GameObject go = GameObject.Instantiate((GameObject)obj);
        go.name = "RightMapOpenEffect";
        rightBtnNewTagEffect = go;
        go.transform.parent = rightBtnEffect.transform;
        rightBtnNewTagEffect.transform.localPosition = Vector3.zero + new Vector3(0, 0, -1000);
    }

    private void onGetLeftEffect(object obj)
    {
        // Same setup as the right effect, but rotated 180 degrees about Y and left at the local
        // origin.
        GameObject go = GameObject.Instantiate((GameObject)obj);
        go.name = "LeftMapOpenEffect";
        leftBtnNewTagEffect = go;
        go.transform.parent = leftBtnEffect.transform;
        leftBtnNewTagEffect.transform.localPosition = Vector3.zero;
        leftBtnNewTagEffect.transform.localRotation = Quaternion.Euler(0, 180, 0);
    }

    private void ShowAddFriendsPanel()
    {
        ModuleManager.Show(ModuleType.FRIEND_FINDPLAYER);
    }

    /// <summary>
    /// Each listener is registered before its request is sent, so the reply is handled. The
    /// handlers stay registered until OnDestroy, which is why onUpdateAccount can resend the same
    /// requests without registering again.
    /// </summary>
    private void RequestData()
    {
        HttpManager.AddCmdListener(MsgType.GetIcons, OnGetActivedHeadIcons);
        WWWForm formGetIcons = HttpManager.CreateWWWForm(MsgType.GetIcons);
        HttpManager.Request(formGetIcons);

        HttpManager.AddCmdListener(MsgType.NotifyMoneyMessage, OnGetRewardMoneyInfo);
        WWWForm formGetMoney = HttpManager.CreateWWWForm(MsgType.NotifyMoneyMessage);
        HttpManager.Request(formGetMoney);

        HttpManager.AddCmdListener(MsgType.AchievementList, OnGetAchievementList);
        WWWForm formAchievementList = HttpManager.CreateWWWForm(MsgType.AchievementList);
        HttpManager.Request(formAchievementList);

        HttpManager.AddCmdListener(MsgType.DetailInfo, OnGetTopScore);
        WWWForm formDetailInfo = HttpManager.CreateWWWForm(MsgType.DetailInfo);
        // The DetailInfo request carries the player id in field "u".
        formDetailInfo.AddField("u", LoginManager.playerId.ToString());
        HttpManager.Request(formDetailInfo);

        // Only the listener is set here; the CheckSeason request itself is sent from OnGetTopScore
        // after each DetailInfo reply.
        HttpManager.AddCmdListener(MsgType.CheckSeason, onCheckSeason);

        RequestTeamActivityData();
        TryReConnectInTeamBattleRoom();
        TryReConnectInSurvivalBattleRoom();
    }

    // 账号更新时的通知方法.
    private void onUpdateAccount(BaseEvent obj)
    {
        _accountTxt.text = LoginManager.Account;
        SetHeadIcon();
        WWWForm request = HttpManager.CreateWWWForm(MsgType.GetTopScore);
        HttpManager.Request(request);

        //无论有没有更新都要更新一下解锁信息
        WWWForm formGetIcons = HttpManager.CreateWWWForm(MsgType.GetIcons);
        HttpManager.Request(formGetIcons);
        //刷新已解锁地图信息
        WWWForm formAchievementList = HttpManager.CreateWWWForm(MsgType.AchievementList);
        HttpManager.Request(formAchievementList);
        //无论有没有更新都要更新一下得分信息
        WWWForm formDetailInfo = HttpManager.CreateWWWForm(MsgType.DetailInfo);
        formDetailInfo.AddField("u", LoginManager.playerId.ToString());
        HttpManager.Request(formDetailInfo);

        isShowTeamReAlertWhenLogin = true;
        isShowSurvivalReAlertWhenLogin = true;
        TryReConnectInTeamBattleRoom();
        TryReConnectInSurvivalBattleRoom();
    }

    /// <summary>
    /// A reply with a body updates the stored rank level and score, opens the rank-star panel with
    /// data.Objs, and redraws the rank view with a hidden score of 0.
    /// </summary>
    private void onCheckSeason(BaseEvent obj)
    {
        HttpEvent evt = obj as HttpEvent;
        if (evt.HasBody())
        {
            RetCheckSeason data = evt.GetData<RetCheckSeason>();
            LoginManager.playerRankLv = data.NewLevel;
            LoginManager.playerRankScore = data.NewScores;
            ModuleManager.Show(ModuleType.RANKSTAR_PANEL, data.Objs);

            loginRankView.Show(
            (int)LoginManager.playerRankLv,
            (int)LoginManager.playerRankScore, 0);


        }
    }

    /// <summary>
    /// Stores the achievement list and then asks every map view to refresh its lock state.
    /// UpdateNewTag runs after all views are updated, so the tags reflect the new lock states.
    /// </summary>
    private void OnGetAchievementList(BaseEvent evt)
    {
        HttpEvent httpEvt = (HttpEvent)evt;
        if (httpEvt.HasBody())
        {
            RetAchievementList ret = httpEvt.GetData<RetAchievementList>();
            LoginManager.achlistList = ret.achlist;
            //刷新相应的地图
            for (int i = 0; i < mapSelectViewList.Count; i++)
            {
                MapSelectView mapSelectView = mapSelectViewList[i];
                mapSelectView.UpdateLockable();
            }

            UpdateNewTag();
        }
    }

    /// <summary>
    /// Replaces the list outright, dropping the defaults that OnInit appended.
    /// </summary>
    private void OnGetActivedHeadIcons(BaseEvent obj)
    {
        HttpEvent evt = obj as HttpEvent;
        if (evt.HasBody())
        {
            RetGetIcons retIcons = evt.GetData<RetGetIcons>();
            LoginManager.activedHeadIconList = retIcons.icons;
        }
    }

    private void onShowProfilePanel(UnityEngine.EventSystems.PointerEventData eventData)
    {
        ProfileManager.ShowPanel(LoginManager.playerId);
    }

    /// <summary>
    /// Always records the remaining reward count; the reward panel opens only when itemnum is above
    /// 0, so an itemnum of 0 changes the stored count silently.
    /// </summary>
    private void OnGetRewardMoneyInfo(BaseEvent evt)
    {
        HttpEvent httpEvt = (HttpEvent)evt;

        if (httpEvt.HasBody())
        {
            RetNotifyMoneyMessage ret = httpEvt.GetData<RetNotifyMoneyMessage>();
            SingletonBase<BattleModel>.Instance.leftRewardMoney = ret.leftnum;
            Debug.Log("====>奖励:" + ret.itemnum + " 剩余:" + ret.leftnum);
            if (ret.itemnum > 0)
            {
                RewardPanelInfo info = new RewardPanelInfo();
                info.rewardCount = ret.itemnum;
                info.content = "你在上一局游戏中意外结束，根据你上一局游戏中的成绩可获取奖励：";
                ModuleManager.Show(ModuleType.REWARD_PANEL, info);
            }
        }
    }



    /// <summary>
    /// Undoes the registrations made in OnShow. Because currentMapSelectView.Hide() needs the view
    /// chosen there, this must only run after OnShow. The StartGame listener added in OnShow is
    /// removed only in OnDestroy.
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();
        currentMapSelectView.Hide();
        leftBtn.onClick.RemoveListener(onTurnLeft);
        rightBtn.onClick.RemoveListener(onTurnRight);

        ResourceManager.Release(AssetPathUtil.GetUI("HeadIcons/" + LoginManager.headIconIndex), OnGetMyIcon);

        LoginManager.RemoveEventListener("UpdateAccount", onUpdateAccount);
        LoginManager.RemoveEventListener("UpdateName", onUpdateName);
        ModuleManager.RemoveEventListener("show", onUpdateHideNewTagEffect);
        ModuleManager.RemoveEventListener("hide", onUpdateShowNewTagEffect);

        TeamSocketManager.RemoveCmdListener(TeamCmd.PushMsgCmd, onPushRedPointMsg);
        TeamSocketManager.RemoveCmdListener(TeamCmd.InviteList, onInviteInTeamSuccess);
        TeamSocketManager.RemoveCmdListener(TeamCmd.TeamInvite, onShowInviteInTeamAlert);
        TeamSocketManager.RemoveCmdListener(TeamCmd.ErrorCmd, onInviteInTeamError);
        TeamSocketManager.RemoveCmdListener(TeamCmd.BReConnect, onTryInLastTeamRoomByClick);

        // Cancels the 15-second auto-hide and closes any invite alert that is open, so no timer
        // fires after the panel is hidden.
        SetTimeout.Clear(HideInviteInTeamAlert);
        HideInviteInTeamAlert();
    }

    /// <summary>
    /// Opens the team panel for an InviteList message unless TeamPanel reports it is already open.
    /// </summary>
    private void onInviteInTeamSuccess(object obj)
    {
        if (!TeamPanel.isTeamPanelIn)
        {
            ModuleManager.Show(ModuleType.Team_Panel, true);
        }
    }

    /// <summary>
    /// Listener registration sits here rather than in OnInit, so the panel receives team and
    /// account events only while it is shown.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
        TeamSocketManager.AddCmdListener<RetPushMsgCmd>(TeamCmd.PushMsgCmd, onPushRedPointMsg);
        TeamSocketManager.AddCmdListener<RetStartGame>(TeamCmd.StartGame, onStartGame);
        TeamSocketManager.AddCmdListener(TeamCmd.InviteList, onInviteInTeamSuccess);
        TeamSocketManager.AddCmdListener<RetErrorCmd>(TeamCmd.ErrorCmd, onInviteInTeamError);
        TeamSocketManager.AddCmdListener<RetTeamInvite>(TeamCmd.TeamInvite, onShowInviteInTeamAlert);

        ModuleManager.AddEventListener("show", onUpdateHideNewTagEffect);
        ModuleManager.AddEventListener("hide", onUpdateShowNewTagEffect);

        LoginManager.AddEventListener("UpdateAccount", onUpdateAccount);
        LoginManager.AddEventListener("UpdateName", onUpdateName);
        // The account cache is initialised before LoginManager.Account is read into the label.
        LoginManager.InitAccountCache();
        _accountTxt.text = LoginManager.Account;
        SetHeadIcon();
        // There are three name cases. A saved non-empty name is reused. A saved empty name is
        // replaced with a generated one and saved. With no key at all, OnChangeName generates a
        // name, saves it and also sends it to the server.
        if (PlayerPrefs.HasKey("LOCAL_NAME"))
        {
            string name = PlayerPrefs.GetString("LOCAL_NAME");
            if (string.IsNullOrEmpty(name))
            {
                name = StringUtil.GetName();
                PlayerPrefs.SetString("LOCAL_NAME", name);
            }
            _userNameTxt.text = name;
            LoginManager.Name = _userNameTxt.text;
        }
        else
        {
            OnChangeName();
        }

        // Every view and background is hidden first, so exactly one pair is visible after the
        // branch below.
        for (int i = 0; i < mapSelectViewBgList.Count; i++)
        {
            GameObject mapSelectViewBg = mapSelectViewBgList[i];
            mapSelectViewBg.SetActive(false);
        }
        for (int i = 0; i < mapSelectViewList.Count; i++)
        {
            MapSelectView mapSelectView = mapSelectViewList[i];
            mapSelectView.Hide();
        }

        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run selects view 0; the
        // forest branch runs only for a stored negative value. Any stored value must be less than
        // the number of map views.
        lastSelectMapView = PlayerPrefs.GetInt(mapSelectViewType);
        if (lastSelectMapView >= 0)
        {
            currentMapSelectView = mapSelectViewList[lastSelectMapView];
            currentMapSelectView.Show();
            mapSelectViewBgList[lastSelectMapView].SetActive(true);
        }
        else
        {
            currentMapSelectView = forestMapSelectView;
            currentMapSelectView.Show();
            forestBg.gameObject.SetActive(true);
        }

        // Added on every show and removed in OnHide, so the turn handlers do not stack up across
        // show and hide cycles.
        leftBtn.onClick.AddListener(onTurnLeft);
        rightBtn.onClick.AddListener(onTurnRight);

        // A one-shot flag, cleared after use, that opens the team panel when the player left a
        // battle through a team invite.
        if (LoginManager.isLeaveBattleByTeamInvite)
        {
            ModuleManager.Show(ModuleType.Team_Panel, true);
            LoginManager.isLeaveBattleByTeamInvite = false;
        }
    }

    /// <summary>
    /// A non-empty headPassIcon means a downloaded photo, loaded over HTTP (from a fixed address in
    /// debug builds, otherwise from the photo CDN base plus the file name). An empty one means a
    /// built-in icon loaded by headIconIndex.
    /// </summary>
    private void SetHeadIcon()
    {
        Debug.Log("设置头象：" + LoginManager.headPassIcon);
        if (LoginManager.headPassIcon != string.Empty)
        {
            if (Global.IsDebug)
            {
                LoaderManager.Load("http://203.0.113.10/img/2.jpg", EnumResouceType.HTTP_RESOUCE, OnHeadIconLoadComplete);
            }
            else
            {
                LoaderManager.Load(Initiator.instance.PhotoCndUrl + LoginManager.headPassIcon,
                    EnumResouceType.HTTP_RESOUCE, OnHeadIconLoadComplete);
            }

        }
        else
        {
            string path = AssetPathUtil.GetUI("HeadIcons/" + LoginManager.headIconIndex);
            ResourceManager.GetResource(path, OnGetMyIcon);
        }
    }

    /// <summary>
    /// Handles a batch of red-point states; types not listed in the switch are ignored. Each red
    /// point is created on its button the first time it must show and is only toggled afterwards.
    /// </summary>
    private void onPushRedPointMsg(object obj)
    {
        RetPushMsgCmd ret = obj as RetPushMsgCmd;
        for (int i = 0; i < ret.Infos.Count; i++)
        {
            RedPointData data = ret.Infos[i];
            switch ((RedPointType)data.RedType)
            {
                case RedPointType.sign:
                    if (data.IsShow)
                    {
                        if (signRedPoint == null)
                        {
                            signRedPoint = RedPointManager.Instance.AddRedPoint(btnSign.gameObject);
                        }
                        signRedPoint.Show();
                        // On the first sign red point, the sign panel opens automatically, with
                        // this panel's sibling index plus one passed as its argument.
                        if (isShowSignPanelByRedPoint)
                        {
                            isShowSignPanelByRedPoint = false;
                            ModuleManager.Show(ModuleType.SIGN_PANELl, transform.GetSiblingIndex() + 1);
                        }
                    }
                    else
                    {
                        if (signRedPoint != null)
                        {
                            signRedPoint.Hide();
                        }
                    }
                    break;
                case RedPointType.foot:
                    if (data.IsShow)
                    {
                        if (footRedPoint == null)
                        {
                            footRedPoint = RedPointManager.Instance.AddRedPoint(btnGameTrack.gameObject);
                        }
                        footRedPoint.Show();
                    }
                    else
                    {
                        if (footRedPoint != null)
                        {
                            footRedPoint.Hide();
                        }
                    }
                    break;
                case RedPointType.activity:
                    if (data.IsShow)
                    {
                        if (activityRedPoint == null)
                        {
                            activityRedPoint = RedPointManager.Instance.AddRedPoint(teamActivityBtn.gameObject);
                        }
                        activityRedPoint.Show();
                    }
                    else
                    {
                        if (activityRedPoint != null)
                        {
                            activityRedPoint.Hide();
                        }
                    }
                    break;
                case RedPointType.ticket:
                    // The ticket state is stored before the branch, so the survival enter panel
                    // gets the latest value whether it is shown or hidden.
                    _isShowTicketRedPoint = data.IsShow;
                    if (data.IsShow)
                    {
                        if (ticketRedPoint == null)
                        {
                            ticketRedPoint = RedPointManager.Instance.AddRedPoint(survivalBtn.gameObject);
                        }
                        ticketRedPoint.Show();
                    }
                    else
                    {
                        if (ticketRedPoint != null)
                        {
                            ticketRedPoint.Hide();
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Login-time variant of the team reconnect reply: it also unregisters itself, but it shows the
    /// untimed alert and does nothing when EndTime is 0 or less.
    /// </summary>
    private void onTryInLastTeamRoom(object obj)
    {
        TeamSocketManager.RemoveCmdListener(TeamCmd.BReConnect, onTryInLastTeamRoom);
        RetBReConnect ret = obj as RetBReConnect;
        if (ret.EndTime > 0)
        {
            roomId = ret.RoomId;
            TeamReconnectAlert.ShowReconnectAlert(onContinueTeamBattle, TeamReconnectAlertType.normal);
        }
    }

    /// <summary>
    /// Confirm action for the login-time reconnect alert; it sends JoinTeam for the saved roomId.
    /// </summary>
    private void onContinueTeamBattle()
    {
        ReqJoinTeamGame req = new ReqJoinTeamGame();
        req.RoomId = roomId;
        TeamSocketManager.Send(TeamCmd.JoinTeam, req);
    }

    /// <summary>
    /// The flag is cleared as soon as the request is sent, so repeated calls in one login send
    /// BReConnect only once.
    /// </summary>
    private void TryReConnectInTeamBattleRoom()
    {
        if (isShowTeamReAlertWhenLogin)
        {
            TeamSocketManager.AddCmdListener<RetBReConnect>(TeamCmd.BReConnect, onTryInLastTeamRoom);
            TeamSocketManager.Send(TeamCmd.BReConnect);
            isShowTeamReAlertWhenLogin = false;
        }
    }

    /// <summary>
    /// Unlike the team version, the flag is not cleared here; OnCheckSurvivalBattleConnect clears
    /// it when the reply arrives.
    /// </summary>
    private void TryReConnectInSurvivalBattleRoom()
    {
        if (isShowSurvivalReAlertWhenLogin)
        {
            HttpManager.AddCmdListener(MsgType.CheckConnect, OnCheckSurvivalBattleConnect);
            WWWForm form = HttpManager.CreateWWWForm(MsgType.CheckConnect);
            HttpManager.Request(form);
        }
    }

    /// <summary>
    /// At login the flag is true. If the reply needs a reconnect into a SPACE_SURVIVAL map, the
    /// reconnect panel opens; otherwise nothing opens and the flag turns false. On a later button
    /// press the flag is already false, so a reply without a survival reconnect opens the enter
    /// panel, passing 1 or 0 for the ticket red point.
    /// </summary>
    private void OnCheckSurvivalBattleConnect(BaseEvent evt)
    {
        HttpEvent httpEvt = (HttpEvent)evt;
        if (httpEvt.HasBody())
        {
            RetCheckConnect ret = httpEvt.GetData<RetCheckConnect>();
            if (ret.NeedConn)
            {
                int mapType = GameConfig.GetMapType(ret.Sceneid);
                if (mapType == MapType.SPACE_SURVIVAL)
                {
                    ModuleManager.Show(ModuleType.BATTLE_RECONNECT_PANEL, ret);
                    isShowSurvivalReAlertWhenLogin = false;
                    return;
                }
            }
        }
        if (!isShowSurvivalReAlertWhenLogin)
        {
            ModuleManager.Show(ModuleType.SURVIVAL_ENTER_PANEL, (_isShowTicketRedPoint ? 1 : 0));
        }
        isShowSurvivalReAlertWhenLogin = false;
    }



    /// <summary>
    /// Each known code shows its own 1.5-second tip; any other RetCode is ignored.
    /// </summary>
    private void onInviteInTeamError(object obj)
    {
        RetErrorCmd ret = obj as RetErrorCmd;
        if (ret.RetCode == ErrorCodeTeamFull)
        {
            PopManager.ShowSimpleItem("队伍已满", POP_TYPE.TIP, 1.5f);
        }
        else if (ret.RetCode == ErrorCodeLeader)
        {
            PopManager.ShowSimpleItem("只有队长才能点开始游戏", POP_TYPE.TIP, 1.5f);
        }
        else if (ret.RetCode == ErrorCodeInTeam)
        {
            PopManager.ShowSimpleItem("已在组队游戏中", POP_TYPE.TIP, 1.5f);
        }
        else if (ret.RetCode == ErrorCodeInvFail)
        {
            PopManager.ShowSimpleItem("目标队伍已解散，请加入其他队伍", POP_TYPE.TIP, 1.5f);
        }
        else if (ret.RetCode == ErrorCodeJoinTeam)
        {
            PopManager.ShowSimpleItem("组队模式暂不能加入", POP_TYPE.TIP, 1.5f);
        }
        else if (ret.RetCode == ErrorCodeOutTeam)
        {
            PopManager.ShowSimpleItem("不在组队状态", POP_TYPE.TIP, 1.5f);
        }
    }

    private void onUpdateName(BaseEvent obj)
    {
        _userNameTxt.text = LoginManager.Name;
    }

    /// <summary>
    /// Remembers the inviting leader for onJoinInTeam and onRefuseJoinInTeam, and closes the alert
    /// automatically after 15 seconds if neither button is pressed.
    /// </summary>
    private void onShowInviteInTeamAlert(object obj)
    {
        RetTeamInvite ret = obj as RetTeamInvite;
        LoginManager.currentTeamInviteId = ret.LeaderId;
        TeamInviteAlert.ShowTeamInviteAlert(ret.InvName + "邀请你加入队伍", onJoinInTeam,
            EnumAlertStyle.DOUBLE, onRefuseJoinInTeam, "接受", "拒绝");
        SetTimeout.Start(HideInviteInTeamAlert, 15f);
    }

    private void HideInviteInTeamAlert()
    {
        TeamInviteAlert.HideTeamInviteAlert();
    }

    /// <summary>
    /// Stops the auto-hide timer; if the inviter is already in the current team it shows an
    /// "already in this team" tip. No refusal message is sent to the server here.
    /// </summary>
    private void onRefuseJoinInTeam()
    {
        SetTimeout.Clear(HideInviteInTeamAlert);
        if (TeamPanel.teamPlayers.ContainsKey(LoginManager.currentTeamInviteId))
        {
            PopManager.ShowSimpleItem("已在当前队伍中", POP_TYPE.TIP, 1.5f);
        }
    }

    /// <summary>
    /// Joining needs a confirmation whenever the player would leave a team that has others in it. A
    /// leader is asked to disband and a member is asked to leave, while a player alone joins at
    /// once. An invite from someone already in the team only gets a tip.
    /// </summary>
    private void onJoinInTeam()
    {
        SetTimeout.Clear(HideInviteInTeamAlert);
        if (TeamPanel.teamPlayers.ContainsKey(LoginManager.currentTeamInviteId))
        {
            PopManager.ShowSimpleItem("已在当前队伍中", POP_TYPE.TIP, 1.5f);
        }
        else if (TeamPanel.isTeamLeader && TeamPanel.isHasOtherPlayer)
        {
            AlertUI.Show("确定解散队伍么？", JoinUserTeam, EnumAlertStyle.DOUBLE, null, "确定", "取消");
        }
        else if (!TeamPanel.isTeamLeader && TeamPanel.isHasOtherPlayer)
        {
            AlertUI.Show("确定离开队伍么？", JoinUserTeam, EnumAlertStyle.DOUBLE, null, "确定", "取消");
        }
        else
        {
            JoinUserTeam();
        }
    }

    /// <summary>
    /// Sends the join request for the leader id saved by onShowInviteInTeamAlert.
    /// </summary>
    private void JoinUserTeam()
    {
        ReqJoinUserTeam req = new ReqJoinUserTeam();
        req.LeaderId = LoginManager.currentTeamInviteId;
        TeamSocketManager.Send(TeamCmd.JoinUserTeam, req);
    }

    private void RequestTeamActivityData()
    {
        HttpManager.AddCmdListener(MsgType.GetActivityInfos, OnGetTeamActivityInfos);
        WWWForm formGetIcons = HttpManager.CreateWWWForm(MsgType.GetActivityInfos);
        HttpManager.Request(formGetIcons);
    }

    /// <summary>
    /// One-shot: the listener is removed on the first reply. The activity button is only turned on
    /// here, never turned off.
    /// </summary>
    private void OnGetTeamActivityInfos(BaseEvent evt)
    {
        HttpManager.RemoveCmdListener(MsgType.GetActivityInfos, OnGetTeamActivityInfos);
        HttpEvent httpEvt = (HttpEvent)evt;
        if (httpEvt.HasBody())
        {
            RetActivityInfos ret = httpEvt.GetData<RetActivityInfos>();
            SingletonBase<TeamActivityModel>.Ins.SetData(ret.infos);
            if (SingletonBase<TeamActivityModel>.Ins.HasData)
            {
                teamActivityBtn.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// On a module "hide" event, each effect follows its tag again, so effects come back only for
    /// arrows that are still tagged.
    /// </summary>
    private void onUpdateShowNewTagEffect(BaseEvent obj)
    {
        leftBtnEffect.SetActive(leftBtnNewTag.activeSelf);
        rightBtnEffect.SetActive(rightBtnNewTag.activeSelf);
    }

    /// <summary>
    /// Hides the old view first and then wraps to the previous index. For example, with 4 views,
    /// index 0 moves to 3. The matching background is the only one left active.
    /// </summary>
    private void onTurnLeft()
    {
        currentMapSelectView.Hide();

        int selectIndex = mapSelectViewList.IndexOf(currentMapSelectView);
        int leftSelectIndex = selectIndex - 1;
        leftSelectIndex = leftSelectIndex >= 0 ? leftSelectIndex : mapSelectViewList.Count - 1;
        currentMapSelectView = mapSelectViewList[leftSelectIndex];

        currentMapSelectView.Show();
        for (int i = 0; i < mapSelectViewBgList.Count; i++)
        {
            GameObject mapSelectViewBg = mapSelectViewBgList[i];
            mapSelectViewBg.SetActive(false);
        }
        mapSelectViewBgList[leftSelectIndex].SetActive(true);

        UpdateNewTag();
    }

    /// <summary>
    /// Mirror of onTurnLeft: the last index wraps to 0. For example, with 4 views, index 3 moves to
    /// 0.
    /// </summary>
    private void onTurnRight()
    {
        currentMapSelectView.Hide();

        int selectIndex = mapSelectViewList.IndexOf(currentMapSelectView);
        int rightSelectIndex = selectIndex + 1;
        rightSelectIndex = rightSelectIndex <= (mapSelectViewList.Count - 1) ? rightSelectIndex : 0;
        currentMapSelectView = mapSelectViewList[rightSelectIndex];

        currentMapSelectView.Show();
        for (int i = 0; i < mapSelectViewBgList.Count; i++)
        {
            GameObject mapSelectViewBg = mapSelectViewBgList[i];
            mapSelectViewBg.SetActive(false);
        }
        mapSelectViewBgList[rightSelectIndex].SetActive(true);

        UpdateNewTag();
    }

    private void OnShowGameSettingPanel()
    {
        ModuleManager.Show(ModuleType.GAMESETTING_PANEL);
    }

    /// <summary>
    /// Writes the best score for each fixed map id from its reply field and clamps a rank level of
    /// 0 or below to 1. The CheckSeason request is sent even when the reply has no body, so the
    /// season check follows every DetailInfo reply.
    /// </summary>
    private void OnGetTopScore(BaseEvent evt)
    {
        HttpEvent httpEvt = (HttpEvent)evt;
        if (httpEvt.HasBody())
        {
            RetDetailInfo ret = httpEvt.GetData<RetDetailInfo>();
            SingletonBase<BattleModel>.Instance.SetHighestScore(1001, ret.free1001);
            SingletonBase<BattleModel>.Instance.SetHighestScore(1002, ret.quick1002);
            SingletonBase<BattleModel>.Instance.SetHighestScore(1003, ret.free1003);
            SingletonBase<BattleModel>.Instance.SetHighestScore(1004, ret.quick1004);
            SingletonBase<BattleModel>.Instance.SetHighestScore(1005, ret.sky1005);
            SingletonBase<BattleModel>.Instance.SetHighestScore(1006, ret.sky1006);
            SingletonBase<BattleModel>.Instance.SetHighestScore(1007, ret.cross1007);
            SingletonBase<BattleModel>.Instance.SetHighestScore(1008, ret.cross1008);
            SingletonBase<BattleModel>.Instance.SetHighestScore(1009, ret.insect1009);
            SingletonBase<BattleModel>.Instance.SetHighestScore(1010, ret.insect1010);
            SingletonBase<BattleModel>.Instance.SetHighestScore(1201, ret.live1201);

            LoginManager.playerRankLv = ret.Level <= 0 ? 1 : ret.Level;
            LoginManager.playerRankScore = ret.Scores;

            LoginManager.jiangguo.Value = ret.JiangGuo;
            LoginManager.mushRoom.Value = ret.MushRoom;

            // Only the visible map view redraws its score; other views read the model when they
            // are shown.
            currentMapSelectView.UpdateScore();

            // The rank view also receives the reply's HideScores, unlike onCheckSeason, which
            // passes 0.
            loginRankView.Show((int)LoginManager.playerRankLv, (int)LoginManager.playerRankScore, (int)ret.HideScores);
        }
        WWWForm request = HttpManager.CreateWWWForm(MsgType.CheckSeason);
        HttpManager.Request(request);
    }

    /// <summary>
    /// Makes a temporary copy of the loaded prefab to read its sprite's texture into the RawImage,
    /// then destroys the copy. The callback is skipped if the asset or headIcon is null.
    /// </summary>
    private void OnGetMyIcon(object obj)
    {
        if (obj != null && headIcon != null)
        {
            GameObject go = GameObject.Instantiate((GameObject)obj);
            RawImage img = headIcon.GetComponent<RawImage>();
            img.texture = go.GetComponent<SpriteRenderer>().sprite.texture;
            GameObject.Destroy(go);
        }
    }

    /// <summary>
    /// The loaded content is treated as a WWW, and its downloaded texture replaces the head icon
    /// image.
    /// </summary>
    private void OnHeadIconLoadComplete(object content)
    {
        RawImage img = headIcon.GetComponent<RawImage>();
        WWW loadContent = content as WWW;
        img.texture = loadContent.texture;
    }

    /// <summary>
    /// An empty name or a name that fails the dirty-word check restores the last accepted
    /// LoginManager.Name. An accepted name is saved locally and sent to the team server.
    /// </summary>
    private void OnNameEndEditor(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            PopManager.ShowSimpleItem("昵称不能为空", POP_TYPE.TIP, 1.5f);
            _userNameTxt.text = LoginManager.Name;
            return;
        }
        if(DirtyWordConfig.CheckIsDirtyWord(str))
        {
            PopManager.ShowSimpleItem("请不要在昵称中输入敏感的词汇哦!", POP_TYPE.TIP, 1.5f);
            _userNameTxt.text = LoginManager.Name;
            return;
        }
        LoginManager.Name = _userNameTxt.text;
        PlayerPrefs.SetString("LOCAL_NAME", LoginManager.Name);

        ReqRefreshName req = new ReqRefreshName();
        req.Name = LoginManager.Name;
        TeamSocketManager.Send(TeamCmd.RefreshName, req);
    }

    private void ShowAddGroupPanel()
    {
        ModuleManager.Show(ModuleType.USER_FEEDBACK_PANEL);
    }

    private void ShowHelpPanel()
    {
        ModuleManager.Show(ModuleType.HELPER);
    }

    /// <summary>
    /// Calls OnHide first, so it needs the same state OnHide does, then removes what OnHide leaves
    /// in place: the StartGame listener, the HTTP reply handlers, the photo loader callback and the
    /// head-icon click.
    /// </summary>
    protected override void OnDestroy()
    {
        OnHide();
        leftBtn.onClick.RemoveListener(onTurnLeft);
        rightBtn.onClick.RemoveListener(onTurnRight);
        TeamSocketManager.RemoveCmdListener(TeamCmd.StartGame, onStartGame);
        ResourceManager.Release(AssetPathUtil.GetUI("HeadIcons/" + LoginManager.headIconIndex), OnGetMyIcon);
        LoaderManager.Unload(Initiator.instance.PhotoCndUrl + LoginManager.headPassIcon,
                    OnHeadIconLoadComplete);
        LoginManager.RemoveEventListener("UpdateAccount", onUpdateAccount);
        ModuleManager.RemoveEventListener("hide", onUpdateShowNewTagEffect);
        ModuleManager.RemoveEventListener("show", onUpdateHideNewTagEffect);

        HttpManager.RemoveCmdListener(MsgType.GetIcons, OnGetActivedHeadIcons);
        HttpManager.RemoveCmdListener(MsgType.NotifyMoneyMessage, OnGetRewardMoneyInfo);
        HttpManager.RemoveCmdListener(MsgType.AchievementList, OnGetAchievementList);
        HttpManager.RemoveCmdListener(MsgType.DetailInfo, OnGetTopScore);
        HttpManager.RemoveCmdListener(MsgType.CheckSeason, onCheckSeason);
        HttpManager.RemoveCmdListener(MsgType.GetActivityInfos, OnGetTeamActivityInfos);
        HttpManager.RemoveCmdListener(MsgType.CheckConnect, OnCheckSurvivalBattleConnect);

        EventTriggerHandler.Get(headIcon.gameObject).onClick = null;
    }

    /// <summary>
    /// Passes the address and key from StartGame to LoginManager.TryInTeamRoom.
    /// </summary>
    private void onStartGame(object obj)
    {
        RetStartGame ret = obj as RetStartGame;
        LoginManager.TryInTeamRoom(ret.Address, ret.Key);
    }

    private void OnOpenUIShop()
    {
        ModuleManager.Show(ModuleType.SHOPUI);
    }

    /// <summary>
    /// Unlike the OnShow path that repairs an empty saved name, this both saves the generated name
    /// and sends it to the server with RefreshName.
    /// </summary>
    private void OnChangeName()
    {
        _userNameTxt.text = StringUtil.GetName();
        LoginManager.Name = _userNameTxt.text;
        PlayerPrefs.SetString("LOCAL_NAME", LoginManager.Name);

        ReqRefreshName req = new ReqRefreshName();
        req.Name = LoginManager.Name;
        TeamSocketManager.Send(TeamCmd.RefreshName, req);
    }

    public void OnOpenGameTrack()
    {
        ModuleManager.Show(ModuleType.GAMETRACK);
    }

    private void OnOpenSurveyPanel()
    {
        ModuleManager.Show(ModuleType.SURVEY_PANEL);
    }

    /// <summary>
    /// Opens the survival enter panel directly, with no argument and no reconnect check.
    /// </summary>
    private void OnStartSurvivalTest()
    {
        ModuleManager.Show(ModuleType.SURVIVAL_ENTER_PANEL);
    }

    /// <summary>
    /// Opens the same panel as OnStartSurvivalTest.
    /// </summary>
    private void OnStartLimitTest()
    {
        ModuleManager.Show(ModuleType.SURVIVAL_ENTER_PANEL);
    }

    /// <summary>
    /// Static wrappers over the shared dispatcher; listeners added through them live until removed,
    /// whatever happens to panel instances.
    /// </summary>
    public static void RemoveAllEventListener()
    {
        _dispatcher.RemoveAllEventListener();
    }

    public static bool HasEventListener(string type)
    {
        return _dispatcher.HasEventListener(type);
    }

    public static void AddEventListener(string type, Action<BaseEvent> listener)
    {
        _dispatcher.AddEventListener(type, listener);
    }

    public static void RemoveEventListener(string type, Action<BaseEvent> listener)
    {
        _dispatcher.RemoveEventListener(type, listener);
    }

    /// <summary>
    /// eventObj is optional and passed through to the dispatcher unchanged.
    /// </summary>
    public static void DispatchEvent(string type, object eventObj = null)
    {
        _dispatcher.DispatchEvent(type, eventObj);
    }
}
