/*
 * Shows one team member in either a self layout or an other-player layout, chosen by comparing the
 * member id with the logged-in player id. For self it wires nickname editing: a typed or random
 * name is sent as a change-name request, and the change-name reply copies the input field's text
 * into LoginManager, PlayerPrefs and an UpdateName event. For others it shows a kick button only
 * to the team leader, with a confirm alert before the kick request. Both layouts load a head icon
 * asynchronously and set a rank name and up to five stars. Hide removes the self-only listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using usercmd;

class TeamPlayerView : MonoBehaviour
{
    private string cacheName = string.Empty;
    GameObject self;
    GameObject other;
    Text teamName;
    Image teamIcon;
    GameObject boy;
    GameObject girl;
    Text otherTeamName;
    Text otherTeamName2;
    Image otherTeamIcon;
    GameObject otherBoy;
    GameObject otherGirl;
    Text rankName;
    GameObject changeNameBtn;
    GameObject fireBtn;
    InputField teamLeaderInputName;

    /// <summary>
    /// Id and account are stored by Show for the kick request and the confirm message.
    /// </summary>
    private ulong id;
    private string account;

    /// <summary>
    /// Set on every Show and read later by OnGetMyIcon to pick which Image gets the loaded sprite.
    /// An icon that arrives after a newer Show therefore follows the newer value.
    /// </summary>
    public bool isSelf;
    List<GameObject> starList;

    /// <summary>
    /// Matches the star children "Rank/star (0)/Image" to "Rank/star (4)/Image" under Other that
    /// Awake collects.
    /// </summary>
    private readonly int playerMaxStar = 5;
    private ShowPlayerProfileUtil selfShowPlayerProfileUtil;
    private ShowPlayerProfileUtil otherShowPlayerProfileUtil;
    private void Awake()
    {
        self = transform.FindChild("Self").gameObject;
        other = transform.FindChild("Other").gameObject;
        teamName = self.transform.FindChild("TeamName").GetComponent<Text>();
        teamIcon = self.transform.FindChild("HeadIcon").GetComponent<Image>();
        selfShowPlayerProfileUtil = self.transform.FindChild("HeadIcon").gameObject.AddComponent<ShowPlayerProfileUtil>();
        boy = self.transform.FindChild("Boy").gameObject;
        girl = self.transform.FindChild("Girl").gameObject;
        teamLeaderInputName = self.transform.FindChild("NameInputField/InputField").GetComponent<InputField>();
        changeNameBtn = self.transform.FindChild("changeNameBtn").gameObject;
        otherTeamName = other.transform.FindChild("TeamName").GetComponent<Text>();
        otherTeamName2 = other.transform.FindChild("TeamName2").GetComponent<Text>();
        otherTeamIcon = other.transform.FindChild("HeadIcon").GetComponent<Image>();
        otherShowPlayerProfileUtil = other.transform.FindChild("HeadIcon").gameObject.AddComponent<ShowPlayerProfileUtil>();
        otherBoy = other.transform.FindChild("Boy").gameObject;
        otherGirl = other.transform.FindChild("Girl").gameObject;
        rankName = other.transform.FindChild("Rank").GetComponent<Text>();
        fireBtn = other.transform.FindChild("FireBtn").gameObject;
        starList = new List<GameObject>();
        for (var i = 0; i < playerMaxStar; i++)
        {
            var star = other.transform.FindChild("Rank/star (" + i + ")/Image").gameObject;
            starList.Add(star);
        }
    }




    public void Show(usercmd.RetTeamInviteList.MemberData memberData)
    {
        gameObject.SetActive(true);
        isSelf = memberData.Id == LoginManager.playerId;


        id = memberData.Id;
        account = memberData.Account;
        if (isSelf)
        {
            self.SetActive(true);
            other.SetActive(false);
            TeamSocketManager.AddCmdListener<RetChangeName>(TeamCmd.ChangeName, onChangeName);
            EventTriggerListener.Get(changeNameBtn).onClick = onGetRandomNickName;
            teamLeaderInputName.onEndEdit.AddListener(OnNameEndEditor);
            teamLeaderInputName.text = memberData.Name;
            teamName.text = memberData.Account;
            // Sex 0 shows the girl marker, and any other value shows the boy marker.
            boy.gameObject.SetActive(memberData.Sex == 0 ? false : true);
            girl.gameObject.SetActive(memberData.Sex == 0 ? true : false);
            selfShowPlayerProfileUtil.Id = id;
        }
        else
        {
            self.SetActive(false);
            other.SetActive(true);
            //踢出队伍 按钮 //队伍队长才能操作
            if (TeamPanel.isTeamLeader)
            {
                fireBtn.gameObject.SetActive(true);
                EventTriggerListener.Get(fireBtn).onClick = onFirePlayer;
            }
            else
            {
                fireBtn.gameObject.SetActive(false);
            }
            otherTeamName.text = memberData.Account;
            otherTeamName2.text = memberData.Name;
            otherBoy.gameObject.SetActive(memberData.Sex == 0 ? false : true);
            otherGirl.gameObject.SetActive(memberData.Sex == 0 ? true : false);
            otherShowPlayerProfileUtil.Id = id;
        }
        // Loading is asynchronous. The sprite is applied in OnGetMyIcon.
        ResourceManager.GetResource(AssetPathUtil.GetUI("HeadIcons/" + memberData.Icon), OnGetMyIcon);

        // rankName and the stars sit under Other, so they are set for both layouts but appear only
        // in the other-player layout.
        RankStarDef data = ConfigManager.GetRankConf((int)memberData.Level);
        rankName.text = data.name;

        for (int i = 0; i < playerMaxStar; i++)
        {
            GameObject star = starList[i];
            // Scores is the number of lit stars. With Scores 3, stars 0 to 2 show and 3 to 4 hide.
            // Any value of five or more lights all five.
            if (i < memberData.Scores)
            {
                star.SetActive(true);
            }
            else
            {
                star.SetActive(false);
            }
        }
    }

    void onFirePlayer(GameObject go)
    {
        string msg = "是否确认将“" + account + "”移出队伍";
        WithBackgroundAlert.Show(msg, FirePlayer, EnumAlertStyle.CENTER);
    }

    void FirePlayer()
    {
        ReqTeamKickUser reqTeamKickUser = new ReqTeamKickUser();
        reqTeamKickUser.Id = id;
        TeamSocketManager.Send<ReqTeamKickUser>(TeamCmd.TeamKickUser, reqTeamKickUser);
    }

    private void onChangeName(object obj)
    {
        // The reply object is not read. The input field's text is taken as the accepted name and
        // saved under "LOCAL_NAME" only when it differs from the current name.
        if (LoginManager.Name != teamLeaderInputName.text)
        {
            LoginManager.Name = teamLeaderInputName.text;
            PlayerPrefs.SetString("LOCAL_NAME", LoginManager.Name);
            LoginManager.DispatchEvent("UpdateName",null);
        }
    }

    private void OnNameEndEditor(string str)
    {
        // An empty name or one containing a dirty word shows a prompt and restores the current
        // LoginManager name without sending a request.
        if (string.IsNullOrEmpty(str))
        {
            PopManager.ShowSimpleItem("昵称不能为空", POP_TYPE.NORMAL, 1.5f);
            teamLeaderInputName.text = LoginManager.Name;
        }
        else if (DirtyWordConfig.CheckIsDirtyWord(str))
        {
            PopManager.ShowSimpleItem("请不要在昵称中输入敏感的词汇哦!", POP_TYPE.NORMAL, 1.5f);
            teamLeaderInputName.text = LoginManager.Name;
        }
        else
        {
            usercmd.ReqChangeName req = new usercmd.ReqChangeName();
            req.Name = teamLeaderInputName.text;
            TeamSocketManager.Send<usercmd.ReqChangeName>(usercmd.TeamCmd.ChangeName, req);    
        }
    }

    void OnGetMyIcon(object obj)
    {
        if (isSelf)
        {
            if (obj != null)
            {
                // The prefab is instantiated only to read its SpriteRenderer sprite and is then
                // destroyed. The sprite stays assigned to the Image.
                GameObject avatarObj = Object.Instantiate((GameObject)obj);
                teamIcon.sprite = avatarObj.GetComponent<SpriteRenderer>().sprite;
                Object.Destroy(avatarObj);
            }
        }
        else
        {
            if (obj != null)
            {
                GameObject avatarObj = Object.Instantiate((GameObject)obj);
                otherTeamIcon.sprite = avatarObj.GetComponent<SpriteRenderer>().sprite;
                Object.Destroy(avatarObj);
            }
        }

    }

    private void onGetRandomNickName(GameObject go)
    {
        usercmd.ReqChangeName req = new usercmd.ReqChangeName();
        req.Name = StringUtil.GetName();
        // The random name goes into the field before sending, so onChangeName stores it when the
        // reply arrives.
        teamLeaderInputName.text = req.Name;
        TeamSocketManager.Send<usercmd.ReqChangeName>(usercmd.TeamCmd.ChangeName, req);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        if (teamLeaderInputName != null)
        {
            teamLeaderInputName.onEndEdit.RemoveListener(OnNameEndEditor);
        }
        TeamSocketManager.RemoveCmdListener(TeamCmd.ChangeName, onChangeName);
    }

}
