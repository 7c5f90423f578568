using System;
using System.Collections.Generic;
using UnityEngine;
using usercmd;

/// <summary>The follow tab's order (its dropdown's options): latest followed first, or online first.</summary>
public enum SortType1
{
    Latest,
    Online,
}

/// <summary>The fans tab's order (its dropdown's options): latest fans first, or online first.</summary>
public enum SortType2
{
    Latest,
    Online,
}

/// <summary>
/// The friend screen's shared data: the fan count of the relation counts, and the page shown.
/// </summary>
public class FriendManagerData
{
    public uint FansNum;
    public FriendPage CurrentPage;

    public void OnChoose(FriendPage page)
    {
        CurrentPage = page;
    }

    public void RequestRelationStat()
    {
        FriendsManager.Request<RetRelationStat>(MsgType.RelationStat, null, null, (stat) =>
        {
            FansNum = stat.FansNum;
        });
    }
}

/// <summary>
/// A list of the friend screen: ALL as the server gave it (newest first), PLAYERS as shown, filtered
/// by account text and by state and put in order, read a page at a time.
/// </summary>
public abstract class FriendListData<T>
{
    public List<T> ALL = new List<T>();
    public List<T> PLAYERS = new List<T>();
    private string searchText = string.Empty;
    private bool onlineOnly;
    private bool onlineFirst;

    protected abstract string AccountOf(T player);

    protected abstract uint StateOf(T player);

    public void SetPlayers(List<T> players)
    {
        ALL = players;
        Filter();
    }

    public void SearchBox(string text)
    {
        searchText = text ?? string.Empty;
        Filter();
    }

    public void CheckMark(bool isChecked)
    {
        onlineOnly = isChecked;
        Filter();
    }

    protected void SortOnlineFirst(bool first)
    {
        onlineFirst = first;
        Filter();
    }

    private void Filter()
    {
        List<T> list = ALL.FindAll(p => AccountOf(p).IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0
            && (!onlineOnly || StateOf(p) != (uint)PlayerStatus.offline));
        if (onlineFirst)
        {
            List<T> online = list.FindAll(p => StateOf(p) != (uint)PlayerStatus.offline);
            online.AddRange(list.FindAll(p => StateOf(p) == (uint)PlayerStatus.offline));
            list = online;
        }
        PLAYERS = list;
    }

    public virtual int GetMaxPage(int size)
    {
        return (PLAYERS.Count + size - 1) / size;
    }

    /// <summary>The page'th (from 0) size players; fewer or none past the end.</summary>
    public List<T> GetData(int page, int size)
    {
        int start = Math.Max(page, 0) * size;
        return start >= PLAYERS.Count ? new List<T>() : PLAYERS.GetRange(start, Math.Min(size, PLAYERS.Count - start));
    }
}

public class FriendFollowData : FriendListData<RelationUser>
{
    protected override string AccountOf(RelationUser player) { return player.Account; }

    protected override uint StateOf(RelationUser player) { return player.State; }

    public void Sort(SortType1 type)
    {
        SortOnlineFirst(type == SortType1.Online);
    }
}

public class FriendFansData : FriendListData<RetFansList.FanUser>
{
    public SortType2 CurrentSortType = SortType2.Latest;

    protected override string AccountOf(RetFansList.FanUser player) { return player.Account; }

    protected override uint StateOf(RetFansList.FanUser player) { return player.State; }

    public void Sort(SortType2 type)
    {
        CurrentSortType = type;
        SortOnlineFirst(type == SortType2.Online);
    }

    /// <summary>The pages loaded (ALL), which the tab's prefetch goes on from, whatever is shown.</summary>
    public override int GetMaxPage(int size)
    {
        return (ALL.Count + size - 1) / size;
    }
}

public class FriendBlacklistData : FriendListData<RetBanInfoList.BanInfoMsg>
{
    protected override string AccountOf(RetBanInfoList.BanInfoMsg player) { return player.Account ?? string.Empty; }

    protected override uint StateOf(RetBanInfoList.BanInfoMsg player) { return player.State; }
}

/// <summary>The follow tab's requests: the list, joining a friend's game, unfollow and blacklist.</summary>
public class FriendPageFollowData
{
    public enum Action
    {
        Open,
    }

    public FriendPageFollow MAINUI;
    private int start, end;

    public void Setup(FriendPageFollow page)
    {
        MAINUI = page;
    }

    public void RequestOpen(Action action, int _start, int _end)
    {
        start = _start;
        end = _end;
        FriendsManager.Request<RetFollowList>(MsgType.FollowList, "p", start + "," + end, (list) =>
        {
            SingletonBase<FriendFollowData>.Ins.SetPlayers(list.Players);
            MAINUI.Refresh();
        });
    }

    public void RequestJoinRoom(RelationUser user)
    {
        FriendsManager.Instance.JoinFriendGame(user.Id);
    }

    public void RequestCancelFollow(RelationUser user)
    {
        FriendsManager.Instance.CancelFollow(user.Id, () => RequestOpen(Action.Open, start, end));
    }

    public void RequestAddToBlacklist(RelationUser user)
    {
        FriendsManager.Instance.AddBlackList(user.Id, () => RequestOpen(Action.Open, start, end));
    }
}

/// <summary>
/// The fans tab's requests: New replaces the list, Get appends the next range (one at a time) for
/// the page to read as it turns; following a fan back makes them a Friend.
/// </summary>
public class FriendPageFansData
{
    public enum REQUEST
    {
        New,
        Get,
    }

    public FriendPageFans MAINUI;
    public bool isRequestGetFans;

    public void Setup(FriendPageFans page)
    {
        MAINUI = page;
    }

    public void RequestGetFans(int start, int end, REQUEST type)
    {
        isRequestGetFans = true;
        FriendsManager.Request<RetFansList>(MsgType.FansList, "p", start + "," + end, (list) =>
        {
            isRequestGetFans = false;
            FriendFansData data = SingletonBase<FriendFansData>.Ins;
            if (type == REQUEST.New)
            {
                data.SetPlayers(list.Players);
                MAINUI.Refresh();
            }
            else
            {
                List<RetFansList.FanUser> all = new List<RetFansList.FanUser>(data.ALL);
                all.AddRange(list.Players);
                data.SetPlayers(all);
            }
        });
    }

    public void RequestFollow(RetFansList.FanUser fan)
    {
        FriendsManager.Instance.FollowPlayer(fan.Id, () =>
        {
            fan.RelType = (uint)FriendLevel.Friend;
            MAINUI.RefreshCurrentPage();
        });
    }
}

/// <summary>The blacklist tab's requests: the list, and taking a player off it.</summary>
public class FriendPageBlacklistData
{
    public FriendPageBlacklist MAINUI;

    public void Setup(FriendPageBlacklist page)
    {
        MAINUI = page;
    }

    public void RequestGetBlacklist()
    {
        FriendsManager.Request<RetBanInfoList>(MsgType.BanInfoList, null, null, (list) =>
        {
            SingletonBase<FriendBlacklistData>.Ins.SetPlayers(list.Data);
            MAINUI.Refresh();
        });
    }

    public void RequestRemove(RetBanInfoList.BanInfoMsg player)
    {
        FriendsManager.Instance.CancelBlack(player.ToId, RequestGetBlacklist);
    }
}

/// <summary>The find tab's search by account: the player found opens the card, none a pop-up.</summary>
public class FriendDataPageFind
{
    public FriendUIFindPlayer MAINUI;

    public void RequestSearch(string account)
    {
        FriendsManager.Request<RetSearchUsers>(MsgType.SearchUsers, "a", account, (users) =>
        {
            if (users.Players.Count > 0)
            {
                MAINUI.ShowPlayer(users.Players[0]);
            }
            else
            {
                PopManager.ShowSimpleItem("没有找到该玩家");
            }
        });
    }
}
