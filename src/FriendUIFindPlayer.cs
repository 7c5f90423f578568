using UnityEngine;
using UnityEngine.UI;
using usercmd;

/// <summary>
/// The friend screen (FRIEND_FINDPLAYER): the Find, Follow, Fans and Blacklist tabs, one shown at a
/// time (Find first), and the card of a player found (LogPlayerInfo). Each show asks the relation
/// counts, which the fans tab reads.
/// </summary>
public class FriendUIFindPlayer : AppModule
{
    private static readonly string[] TABS = { "Find", "Follow", "Fans", "Blacklist" };
    private FriendPage[] PAGES;
    private LogPlayerInfo LOGPLAYERINFO;

    protected override void OnInit()
    {
        PAGES = new FriendPage[]
        {
            AddPage<FriendPageFind>("Find"),
            AddPage<FriendPageFollow>("Follow"),
            AddPage<FriendPageFans>("Fans"),
            AddPage<FriendPageBlacklist>("Blacklist"),
        };
        for (int i = 0; i < TABS.Length; i = i + 1)
        {
            int index = i;
            transform.Find("Tabs/Btn" + TABS[i]).GetComponent<Button>().onClick.AddListener(() => ShowPage(index));
        }

        LOGPLAYERINFO = transform.Find("LogPlayerInfo").gameObject.AddComponent<LogPlayerInfo>();
        LOGPLAYERINFO.Online(this);
        LOGPLAYERINFO.Close();
        SingletonBase<FriendDataPageFind>.Ins.MAINUI = this;

        transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(Hide);
    }

    /// <summary>The page's scripts find their parts while it is active: its cards wake as they are added.</summary>
    private T AddPage<T>(string name) where T : FriendPage
    {
        GameObject go = transform.Find("Pages/" + name).gameObject;
        go.SetActive(true);
        T page = go.AddComponent<T>();
        page.OnAwake();
        return page;
    }

    protected override void OnShow()
    {
        base.OnShow();
        SingletonBase<FriendManagerData>.Ins.RequestRelationStat();
        LOGPLAYERINFO.Close();
        ShowPage(0);
    }

    public void ShowPage(int index)
    {
        for (int i = 0; i < PAGES.Length; i = i + 1)
        {
            if (i != index)
            {
                PAGES[i].Open(false);
            }
        }
        PAGES[index].Open(true);
    }

    public void ShowPlayer(RetSearchUser player)
    {
        LOGPLAYERINFO.Open(player);
    }

    public void Follow(RetSearchUser player)
    {
        FriendsManager.Instance.FollowPlayer(player.Id, () =>
        {
            player.IsFriend = true;
            LOGPLAYERINFO.Open(player);
        });
    }
}
