/*
 * Fills one row of a team list from server team data and lets the player ask to join that team.
 * Awake looks up the row's child UI objects once, by path. Show then writes the name, member
 * count, leader gender, rank and stars, starts an asynchronous head-icon load, and stores the
 * leader id. The profile component and the join request both use that id. Clicking join may first
 * ask for confirmation, based on static TeamPanel state, and then sends a leave request followed
 * by a join request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     队伍列表Item
/// </summary>
class TeamItemView : MonoBehaviour
{
    private Text teamName;
    private Text teamLeaderName;
    private Text accountTxt;
    private Text teamSize;
    private Image teamIcon;
    private GameObject boy;
    private GameObject girl;
    private GameObject joinBtn;
    private Text rankName;
    private List<GameObject> starList;
    private readonly int teamMaxStar = 5;
    private readonly int teamMaxPlayer = 5;

    private readonly int ErrorCodeTeamFull = 28;       //队伍满了
    private readonly int ErrorCodeLeader = 30;         //队长
    private readonly int ErrorCodeInTeam = 27;         //已在队伍中
    private readonly int ErrorCodeInvFail = 29;        //非组队状态   
    private readonly int ErrorCodeJoinTeam = 26;       //成功加入队伍
    private readonly int ErrorCodeOutTeam = 31;        //退出队伍成功
    private ulong leaderId;
    private ShowPlayerProfileUtil showPlayerProfileUtil;

    void Awake()
    {
        teamName = transform.FindChild("TeamName").GetComponent<Text>();
        teamLeaderName = transform.FindChild("TeamLeaderName").GetComponent<Text>();
        teamSize = transform.FindChild("TeamSize").GetComponent<Text>();
        teamIcon = transform.FindChild("HeadIcon").GetComponent<Image>();
        // The profile component is added at runtime on the icon object, and Show later sets its Id
        // to the leader id.
        showPlayerProfileUtil = transform.FindChild("HeadIcon").gameObject.AddComponent<ShowPlayerProfileUtil>();

        boy = transform.FindChild("Boy").gameObject;
        girl = transform.FindChild("Girl").gameObject;
        joinBtn = transform.FindChild("JoinBtn").gameObject;

        starList = new List<GameObject>();
        rankName = transform.FindChild("Rank").GetComponent<Text>();
        // The children must be named "star (0)" to "star (4)". A missing child makes FindChild
        // return null, and reading .gameObject on it throws.
        for (int i = 0; i < teamMaxStar; i++)
        {
            GameObject star = transform.FindChild("Rank/star (" + i + ")/Image").gameObject;
            starList.Add(star);
        }

    }

    //显示队伍Item
    public void Show(usercmd.RetWaitTeamList.TeamData teamData)
    {
        // Using = rather than += replaces any earlier handler, so calling Show again on a reused
        // row does not stack click handlers.
        EventTriggerListener.Get(joinBtn).onClick = onJoinTeam;

        gameObject.SetActive(true);

        teamName.text = teamData.Account + "的队伍";
        teamSize.text = teamData.MemNum + "/" + teamMaxPlayer;

        // This overwrites the plain text set just above. For example, 3 members gives "3/5" in the
        // first colour, while 5 or more members gives the second colour.
        if (teamData.MemNum < teamMaxPlayer)
        {
            teamSize.text = "<color=#009900FF>" + teamData.MemNum + "/" + teamMaxPlayer + "</color>";
        }
        else
        {
            teamSize.text = "<color=#323232FF>" + teamData.MemNum + "/" + teamMaxPlayer + "</color>";
        }

        teamLeaderName.text = teamData.Account;
        // A Sex of 0 shows the girl marker, and any other value shows the boy marker.
        boy.SetActive(teamData.Sex != 0);
        girl.SetActive(teamData.Sex == 0);
        
        UpdateRankStar((int)teamData.Level, (int)teamData.Scores);

        ResourceManager.GetResource(AssetPathUtil.GetUI("HeadIcons/" + teamData.Icon), OnGetMyIcon, false);
        leaderId = teamData.TId;
        showPlayerProfileUtil.Id = leaderId;
    }

    void OnGetMyIcon(System.Object obj)
    {
        if (obj != null)
        {
            // The loaded asset is instantiated only to read its SpriteRenderer sprite, and the
            // copy is then destroyed. A null result keeps the current sprite.
            GameObject iconObj = Instantiate((GameObject)obj);
            teamIcon.sprite = iconObj.GetComponent<SpriteRenderer>().sprite;
            Destroy(iconObj);
        }
    }

    //更新队伍段位&星星数
    void UpdateRankStar(int lv, int scores)
    {
        RankStarDef conf = ConfigManager.GetRankConf(lv);
        rankName.text = conf.name;

        for (int i = 0; i < teamMaxStar; i++)
        {
            GameObject star = starList[i];
            // Scores acts as the lit-star count. For example, 3 lights stars 0 to 2, values above
            // 5 light all five, and 0 or less lights none.
            if (i < scores)
                star.SetActive(true);
            else
                star.SetActive(false);
        }

    }

    /// <summary>
    /// 申请加入队伍
    /// </summary>
    private void onJoinTeam(GameObject go)
    {
        // A leader with other members is asked about disbanding, and a member with others is asked
        // about leaving. Otherwise the join happens at once.
        if (TeamPanel.isTeamLeader && TeamPanel.isHasOtherPlayer)
        {
            WithBackgroundAlert.Show("确定解散队伍么？", JoinUserTeam, EnumAlertStyle.Double, null, "确定", "取消");
        }
        else if(!TeamPanel.isTeamLeader && TeamPanel.isHasOtherPlayer)
        {
            WithBackgroundAlert.Show("确定离开队伍么？", JoinUserTeam, EnumAlertStyle.Double, null, "确定", "取消");
        }
        else
        {
            JoinUserTeam();
        }

    }

    /// <summary>
    /// 加入其他玩家的队伍
    /// </summary>
    void JoinUserTeam()
    {
        //退出当前队伍
        TeamSocketManager.Send(usercmd.TeamCmd.LeaveTeam);
        //加入新的队伍
        usercmd.ReqJoinUserTeam req = new usercmd.ReqJoinUserTeam();
        // This is the leader id stored by the most recent Show.
        req.LeaderId = leaderId;
        TeamSocketManager.Send(usercmd.TeamCmd.JoinUserTeam, req);
    }


    public void Hide()
    {
        gameObject.SetActive(false);
    }


}
