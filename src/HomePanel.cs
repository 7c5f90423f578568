/*
 * Shows a player's profile page: head icon, name, counts, age and sex icons, a rank with up to
 * five star slots, an editable sign, and follow, match and block buttons. Show activates the view,
 * registers manager listeners and requests details for ProfileManager.playerID.
 * OnGetUserDetailInfo caches the reply in UserInfo and fills the widgets, and the button handlers
 * later read and change that cached copy. SetIsMine switches between the own-profile and
 * other-player layouts. Hide removes the listeners Show adds, so the two are called in pairs, and
 * Destroy calls Hide and drops the cached state.
 */
using System.Collections.Generic;
using Renvoro.Ui;
using UnityEngine;
using UnityEngine.UI;
using usercmd;

public class HomePanel : IProfilePanel
{
    Transform mainTran;
    bool _isMine = false;

    usercmd.RetSnsDetailInfo UserInfo;
    Image RankIcon;
    RawImage HeadIcon;
    Button HeadIconBtn;
    Text nickNameTxt;
    Text followTxt;
    Text fansTxt;
    Text friendTxt;
    Text ageTxt;
    Text RankNameTxt;
    Text startNumTxt;
    List<Transform> starList;
    string oldSign = string.Empty;
    Image SignBg;
    InputField SignInputTxt;
    Button accountSettingBtn;
    Button rankHelpIcon;
    GameObject otherBtns;
    Button addFriendBtn;
    Button joinMatchBtn;
    Button addBlackBtn;

    /// <summary>
    /// Each child is looked up by a fixed path under obj, so a renamed child fails here, before any
    /// data arrives. Slots STAR_0 to STAR_4 are stored in that order because SetRankView indexes
    /// them by position.
    /// </summary>
    public HomePanel(Transform obj)
    {
        mainTran = obj;
        HeadIcon = obj.FindChild("Headicon").GetComponent<RawImage>();
        HeadIconBtn = obj.FindChild("Headicon/HeadBtn").GetComponent<Button>();
        RankIcon = obj.FindChild("Headicon/Duanwei").GetComponent<Image>();
        nickNameTxt = obj.FindChild("Headicon/Text").GetComponent<Text>();
        followTxt = obj.FindChild("guanzhu/Text").GetComponent<Text>();
        fansTxt = obj.FindChild("fans/Text").GetComponent<Text>();
        friendTxt = obj.FindChild("friends/Text").GetComponent<Text>();
        RankNameTxt = obj.FindChild("Headicon/Duanwei/Text").GetComponent<Text>();
        rankHelpIcon = obj.FindChild("Headicon/Duanwei/helpIcon").GetComponent<Button>();
        accountSettingBtn = obj.FindChild("zhanghao").GetComponent<Button>();
        ageTxt = obj.FindChild("Headicon/Age").GetComponent<Text>();  

        starList = new List<Transform>();
        for (int i = 0; i < 5; i++)
        {
            Transform star = obj.FindChild("Headicon/Duanwei/STAR_" + i);
            star.FindChild("Image").gameObject.SetActive(false);
            starList.Add(star);
        }
        startNumTxt = obj.FindChild("Headicon/Duanwei/startNumTxt").GetComponent<Text>();

        SignBg = obj.FindChild("Headicon/SignBg").GetComponent<Image>();
        SignInputTxt = obj.FindChild("Headicon/SignBg/InputField").GetComponent<InputField>();

        otherBtns = obj.FindChild("otherBtns").gameObject;
        addFriendBtn = otherBtns.transform.FindChild("addFriendBtn").GetComponent<Button>();
        joinMatchBtn = otherBtns.transform.FindChild("joinMatchBtn").GetComponent<Button>();
        addBlackBtn = otherBtns.transform.FindChild("addBlackBtn").GetComponent<Button>();

        // UI listeners are added once here, while the manager listeners are added on each Show and
        // removed on each Hide.
        SignInputTxt.onEndEdit.AddListener(OnEndSignEdit);
        rankHelpIcon.onClick.AddListener(OnClickRankHelp);
        accountSettingBtn.onClick.AddListener(ShowAccountSetting);
        addFriendBtn.onClick.AddListener(AddFriendHandler);
        joinMatchBtn.onClick.AddListener(JoinMatchHandler);
        addBlackBtn.onClick.AddListener(AddBlackHandler);

        HeadIconBtn.onClick.AddListener(ShowChangeHeadIcon);
    }

    /// <summary>
    /// Stores the flag that ShowChangeHeadIcon reads and switches the layout. It requests no data,
    /// so it works before or after Show.
    /// </summary>
    public void SetIsMine(bool b)
    {
        _isMine = b;
        if (_isMine)
        {
            SetMineUI();
        }
        else
        {
            SetOtherUI();
        }
    }

    /// <summary>
    /// Hides every star slot before the request, so stars from a previously shown player don't
    /// linger while the reply is pending. The reply listener is registered before GetUserDetailInfo
    /// is called, so even a reply dispatched during that call is caught.
    /// </summary>
    public void Show()
    {
        mainTran.gameObject.SetActive(true);
        startNumTxt.gameObject.SetActive(false);
        for (int i = 0; i < 5; i++)
        {
            Transform star = starList[i];
            star.FindChild("Image").gameObject.SetActive(false);
            star.gameObject.SetActive(false);
        }
        ProfileManager.AddEventListener("getUserDetailInfo", OnGetUserDetailInfo);
        ProfileManager.GetUserDetailInfo(ProfileManager.playerID);
        ProfileManager.AddEventListener("setSignError", OnSetSignError);

        LoginManager.AddEventListener("UpdateAccount", OnAccountUpdate);
    }
    void OnGetUserDetailInfo(BaseEvent e)
    {
        // The payload is cast with as, so a payload of another type leaves info null and the next
        // field access throws.
        RetSnsDetailInfo info = e.EventObj as RetSnsDetailInfo;
        UserInfo = info;
        // A non-empty PassIcon is loaded as a network texture. Otherwise the head icon comes from
        // the HeadIcons resource named by Icon.
        if (info.PassIcon != string.Empty)
        {
            if (Global.IsDebug)
            {
                LoaderManager.Load("http://203.0.113.10/img/2.jpg", EnumResouceType.Texture, OnHeadIconLoadComplete);
            }
            else
            {
                LoaderManager.Load(Initiator.instance.PhotoCndUrl + info.PassIcon, EnumResouceType.Texture, OnHeadIconLoadComplete);
            }
        }
        else
        {
            string iconPath = AssetPathUtil.GetUI("HeadIcons/" + info.Icon);
            ResourceManager.GetResource(iconPath, OnGetHeadIcon);
        }

        // An empty NickName falls back to Account.
        if (info.NickName != string.Empty)
        {
            nickNameTxt.text = info.NickName;
        }
        else
        {
            nickNameTxt.text = info.Account;
        }

        followTxt.text = info.FollowNum.ToString();
        fansTxt.text = info.FansNum.ToString();
        friendTxt.text = info.FriendNum.ToString();
        ageTxt.text = info.Age + "岁";

        SetRankView();

        // With Sex 0 the female icon is shown and the male icon hidden.
        bool isFemale = info.Sex == 0;
        mainTran.FindChild("Headicon/Age/maleIcon").gameObject.SetActive(!isFemale);
        mainTran.FindChild("Headicon/Age/femaleIcon").gameObject.SetActive(isFemale);

        // oldSign keeps the server's value so OnSetSignError can restore it. An empty sign leaves
        // the field untouched; Hide has already cleared it, so the placeholder shows.
        oldSign = info.Sign;
        if (info.Sign != string.Empty)
        {
            SignInputTxt.text = info.Sign;
        }
        // Runs for the own profile too, where SetMineUI keeps the button group hidden.
        SetOtherBtns();
    }

    /// <summary>
    /// Looks up the rank config by UserInfo.Level. With no config it returns before changing the
    /// name, stars or icon. def.Star is the number of slots to show, and UserInfo.Scores is the
    /// number lit.
    /// </summary>
    void SetRankView()
    {
        int baseX = -198;
        uint level = UserInfo.Level;
        RankStarDef def = ConfigManager.GetRankConf((int)level);
        if (def == null)
        {
            return;
        }
        int maxStar = def.Star;
        RankNameTxt.text = def.name;
        // Every slot is cleared first, so a reply after the first (an account update) keeps none of
        // the stars drawn before.
        foreach (Transform star in starList)
        {
            star.gameObject.SetActive(false);
            star.FindChild("Image").gameObject.SetActive(false);
        }
        Vector3 v = rankHelpIcon.transform.localPosition;
        Transform lastStar = null;
        Transform litStar = null;
        if (maxStar <= 5)
        {
            for (int i = 0; i < maxStar; i++)
            {
                lastStar = starList[i];
                lastStar.gameObject.SetActive(true);
            }
            // Lights stars left to right. For example, maxStar 3 and Scores 2 give three visible
            // slots with the first two lit.
            for (uint i = 0; i < UserInfo.Scores; i++)
            {
                litStar = starList[(int)i];
                litStar.FindChild("Image").gameObject.SetActive(true);
            }
            startNumTxt.gameObject.SetActive(false);
            // Places the help button one 44-unit step past the last active star; lastStar is set
            // only if maxStar is at least 1.
            rankHelpIcon.transform.localPosition = new Vector3(lastStar.localPosition.x + 44, v.y, v.z);
            // Shifts the rank icon right by half the width of the unused 44-unit slots. For
            // maxStar 3: -198 + (2*44)/2 = -154. For maxStar 5 it stays at -198.
            RankIcon.transform.localPosition = new Vector3(baseX + (5 - maxStar) * 44 / 2, RankIcon.transform.localPosition.y);

        }
        else
        {
            // Ranks with more than five stars don't fit the slots, so one lit star is shown with
            // the count as text, for example "x 7". The help button sits 88 units past that star
            // plus the text's preferred width.
            lastStar = starList[0];
            lastStar.gameObject.SetActive(true);
            lastStar.FindChild("Image").gameObject.SetActive(true);
            startNumTxt.gameObject.SetActive(true);
            startNumTxt.text = "x " + UserInfo.Scores;
            rankHelpIcon.transform.localPosition = new Vector3(lastStar.localPosition.x + 88 + startNumTxt.preferredWidth, v.y, v.z);
            // -198 + 44 + 22 puts the rank icon at -132 in this layout.
            RankIcon.transform.localPosition = new Vector3(baseX + 44 + 44 / 2, RankIcon.transform.localPosition.y);
        }
        // The sprite is chosen by def.index from the COMMON atlas, independent of which layout
        // branch ran.
        RankIcon.sprite = ResourceManager.GetSpriteFromAtlas(AtlasType.COMMON,AssetPathUtil.GetUI("RankIcons/" + def.index));
    }

    /// <summary>
    /// The resource is a prefab. A temporary instance exists only to read its SpriteRenderer
    /// texture and is destroyed right after. Built-in icons get 140x140, while network photos get
    /// 130x130 in OnHeadIconLoadComplete.
    /// </summary>
    void OnGetHeadIcon(object obj)
    {
        GameObject icon = GameObject.Instantiate((GameObject) obj);
        if (HeadIcon != null)
        {
            UIUtil.SetSize(HeadIcon.GetComponent<RectTransform>(), 140, 140);
            HeadIcon.texture = icon.GetComponent<SpriteRenderer>().sprite.texture;
        }
        GameObject.Destroy(icon);
    }

    void OnHeadIconLoadComplete(object content)
    {
        UIUtil.SetSize(HeadIcon.GetComponent<RectTransform>(), 130, 130);
        // content is cast to the finished WWW request, whose texture becomes the head icon.
        WWW w = content as WWW;
        HeadIcon.texture = w.texture;
    }


    /// <summary>
    /// The three buttons are derived from the cached UserInfo. This is why the success callbacks
    /// change UserInfo first and then call this. Joining a match is enabled only for states libing
    /// and play.
    /// </summary>
    void SetOtherBtns()
    {
        addFriendBtn.transform.FindChild("Text").GetComponent<Text>().text = UserInfo.IsFollow ? "取消关注" : "+关注";
        joinMatchBtn.interactable = UserInfo.State == (int)UserState.libing || UserInfo.State == (int)UserState.play;
        addBlackBtn.transform.FindChild("Text").GetComponent<Text>().text = UserInfo.IsBanList ? "移出黑名单" : "加入黑名单";
    }

    /// <summary>
    /// Own profile: the sign box is widened to 528 and made editable with a hint placeholder, the
    /// account button is shown, and the follow/match/block group is hidden.
    /// </summary>
    void SetMineUI()
    {
        UIUtil.SetSize(SignBg.GetComponent<RectTransform>(), 528, 46);
        accountSettingBtn.gameObject.SetActive(true);
        otherBtns.SetActive(false);
        SignInputTxt.interactable = true;
        SignInputTxt.transform.FindChild("Placeholder").GetComponent<Text>().text = "快写下你的游戏格言吧！20个汉字";
    }

    /// <summary>
    /// Another player's profile: the sign box width is set to 0, editing is turned off, the
    /// placeholder is emptied, and the account button is swapped for the button group.
    /// </summary>
    void SetOtherUI()
    {
        UIUtil.SetSize(SignBg.GetComponent<RectTransform>(), 0, 46);
        SignInputTxt.interactable = false;
        accountSettingBtn.gameObject.SetActive(false);
        otherBtns.SetActive(true);
        SignInputTxt.transform.FindChild("Placeholder").GetComponent<Text>().text = string.Empty;
    }

    /// <summary>
    /// Switches the shown player to the logged-in one and requests again. The reply arrives through
    /// the listener added in Show.
    /// </summary>
    void OnAccountUpdate(BaseEvent e)
    {
        ProfileManager.playerID = LoginManager.playerId;
        ProfileManager.GetUserDetailInfo(ProfileManager.playerID);
    }
    
    /// <summary>
    /// Without these removals, replies and account updates would keep reaching the hidden panel.
    /// </summary>
    public void Hide()
    {
        SignInputTxt.text = string.Empty;
        mainTran.gameObject.SetActive(false);

        ProfileManager.RemoveEventListener("getUserDetailInfo", OnGetUserDetailInfo);
        ProfileManager.RemoveEventListener("setSignError", OnSetSignError);

        LoginManager.RemoveEventListener("UpdateAccount", OnAccountUpdate);
    }
    /// <summary>
    /// Afterwards starList is empty and UserInfo is null, so the instance should not be shown
    /// again.
    /// </summary>
    public void Destroy()
    {
        Hide();
        starList.Clear();
        UserInfo = null;
    }


    /// <summary>
    /// Sends the sign when editing ends. A rejection raises setSignError, and OnSetSignError then
    /// puts back the value from the last detail reply.
    /// </summary>
    private void OnEndSignEdit(string str)
    {
        ProfileManager.SetUserSign(str);
    }

    void OnSetSignError(BaseEvent e)
    {
        SignInputTxt.text = oldSign;
    }

    /// <summary>
    /// Opens the rank panel with the cached Level and Scores.
    /// </summary>
    void OnClickRankHelp()
    {
        RankShowInfo info = new RankShowInfo(UserInfo.Level, UserInfo.Scores);
        ModuleManager.Show(ModuleType.RANK_SHOW_PANEL, info);
    }

    void ShowAccountSetting()
    {
        ModuleManager.Show(ModuleType.ACCOUNTSETTING_PANEL, null);
    }

    /// <summary>
    /// Changing the head icon is offered only on the own profile. For other players the click does
    /// nothing.
    /// </summary>
    void ShowChangeHeadIcon()
    {
        if (_isMine)
        {
            ModuleManager.Show(ModuleType.ACCOUNT_HEADICON_SELECT_PANEL, null);
        }
    }

    /// <summary>
    /// Following happens immediately, but unfollowing asks for confirmation first. In both cases
    /// only the success callback changes IsFollow.
    /// </summary>
    void AddFriendHandler()
    {
        if (UserInfo.IsFollow)
        {
            MessageBox.Ins.Open("确定取消Ta的关注 ? ", CancelFollow, null, "确定", "取消");
        }
        else
        {
            FriendsManager.Instance.FollowPlayer(ProfileManager.playerID, FollowSuccess);
        }
    }

    void CancelFollow()
    {
        FriendsManager.Instance.CancelFollow(ProfileManager.playerID, CancelFollowSuccess);
    }

    void FollowSuccess()
    {
        UserInfo.IsFollow = true;
        SetOtherBtns();
    }

    void CancelFollowSuccess()
    {
        UserInfo.IsFollow = false;
        SetOtherBtns();
    }

    /// <summary>
    /// The button is enabled only when SetOtherBtns found a joinable state.
    /// </summary>
    void JoinMatchHandler()
    {
        FriendsManager.Instance.JoinFriendGame(ProfileManager.playerID);
    }

    /// <summary>
    /// Both directions ask for confirmation. IsBanList changes only in AddBlackSuccess or
    /// CancelBlackSuccess.
    /// </summary>
    void AddBlackHandler()
    {
        if (UserInfo.IsBanList)
        {
            MessageBox.Ins.Open("是否把Ta移出黑名单 ? ", RemoveFromBlack, null, "确定", "取消");
        }
        else
        {
            MessageBox.Ins.Open("是否把Ta加入黑名单 ? ", AddToBlack, null, "确定", "取消");
        }
    }

    void RemoveFromBlack()
    {
        FriendsManager.Instance.CancelBlack(ProfileManager.playerID, CancelBlackSuccess);
    }

    void AddToBlack()
    {
        FriendsManager.Instance.AddBlackList(ProfileManager.playerID, AddBlackSuccess);
    }

    void AddBlackSuccess()
    {
        UserInfo.IsBanList = true;
        SetOtherBtns();
    }

    void CancelBlackSuccess()
    {
        UserInfo.IsBanList = false;
        SetOtherBtns();
    }
}
