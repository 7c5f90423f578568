/*
 * Drives the friend finder, its follow, fans and blacklist pages, the shake list and the global
 * rank through clicks, typing and selections, and checks what the in-process server stores. Other
 * creates extra players: state 1 or more adds a team connection, 2 a survival game and 3 a team
 * room. Open clears the friend singletons, starts a new run of the program and clicks a lobby
 * button. Assertions read the UI through Text, Active and Shown, and wait with Until because
 * server replies arrive over loopback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using usercmd;
using Xunit;
using static GameRun;

/// <summary>
/// The friend screen, shake and the global rank (jobs 20-22), through the lobby's buttons with the
/// server stand-in in-process. Other players are set under the server's lock; a team connection
/// makes one online.
/// </summary>
public class FriendsTests : GameTest
{
	/// <summary>
	/// Root path of the friend finder panel, which most lookups build on.
	/// </summary>
	const string F = "UIRoot/FriendUIFindPlayer/";
	Player alice;

	public FriendsTests()
	{
		// ALICE is registered on the server and saved in the persistent folder with the tutorial
		// marked as played, so each run logs in straight to the lobby.
		alice = server.AddAccount("ALICE", "pw");
		SavedAccount(persist, "ALICE", "pw");
	}

	/// <summary>Logs in, resets the friend data a new process starts without, and clicks the lobby button.</summary>
	void Open(string button)
	{
		// Each data class is a SingletonBase singleton. Nulling its private static _instance keeps
		// data from an earlier fact out of this one.
		foreach (Type t in new[] { typeof(FriendManagerData), typeof(FriendFollowData), typeof(FriendFansData), typeof(FriendBlacklistData), typeof(FriendPageFansData) })
			typeof(SingletonBase<>).MakeGenericType(t).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		NewRun(persist, server);
		// Clicking before alice holds a team connection and the mode UI exists would miss the
		// button or the server state.
		Assert.True(Until(() => server.TeamConnOf(alice) != null && EngineHost.Find("UIRoot/LoginPanel/ModeUI") != null));
		Assert.True(EngineHost.Click("UIRoot/LoginPanel/ModeUI/" + button));
	}

	Player Other(string account, uint state = 0)
	{
		Player p = server.AddAccount(account, "pw");
		lock (server.Sync)
		{
			// An unconnected TcpClient is enough for the team-connection entry. State 2 adds a
			// survival game lasting five minutes, and state 3 puts the player in team room 9.
			if (state >= 1) server.TeamConns.Add(new Conn { Client = new TcpClient(), Player = p });
			if (state == 2) { p.SurvivalScene = 1201; p.SurvivalEnd = DateTime.Now.AddMinutes(5); }
			if (state == 3) { p.TeamRoomId = 9; p.TeamRoomEnd = DateTime.Now.AddMinutes(5); }
		}
		return p;
	}

	/// <summary>
	/// Returns the names on the active cards Card1 to CardN in order. Hidden cards are skipped, so
	/// a short last page gives a short array.
	/// </summary>
	static string[] Shown(string list, int cards = 5)
	{
		return Enumerable.Range(1, cards).Where(i => Active(list + "Card" + i)).Select(i => Text(list + "Card" + i + "/PlayerName")).ToArray();
	}

	[Fact]
	public void FindShowsTheOwnAccountAndFollowsATypedOne()
	{
		Player bob = Other("BOB");
		Open("ButtonGroup/BtnAddfirends");
		Assert.True(Until(() => Active(F + "Pages/Find")));
		Assert.Equal("ALICE", Text(F + "Pages/Find/AcountID"));
		Assert.False(Active(F + "Pages/Follow") || Active(F + "LogPlayerInfo"));
		Sprite qr = EngineHost.Find(F + "Pages/Find/QRCode").GetComponent<Image>().sprite;
		Assert.Equal(154, qr.texture.width);
		// The search is case-insensitive: "bob" finds BOB.
		EngineHost.Type(F + "Pages/Find/SearchBox", "bob");
		Assert.True(Until(() => Active(F + "LogPlayerInfo")));
		Assert.Equal("BOB", Text(F + "LogPlayerInfo/Table/AgeAndLocation/AcountID"));
		Assert.Equal("+关注", Text(F + "LogPlayerInfo/Table/BtnFollow/Text"));
		EngineHost.Click(F + "LogPlayerInfo/Table/BtnFollow");
		Assert.True(Until(() => Text(F + "LogPlayerInfo/Table/BtnFollow/Text") == "已关注"));
		// The follow reached the server: BOB's id is now in alice's follow set.
		Assert.Contains(bob.Id, alice.Follows);

		EngineHost.Type(F + "Pages/Find/SearchBox", "alice");
		// Searching one's own account fails at once with no wait, while an unknown account needs a
		// round trip and therefore Until.
		Assert.True(Shows("关注对象不能为自己"));
		EngineHost.Type(F + "Pages/Find/SearchBox", "NOBODY");
		Assert.True(Until(() => Shows("没有找到该玩家")));
		EngineHost.Click(F + "Pages/Find/BtnSaoYiSao");
		Assert.True(Shows("搜索ID不能为空"));
	}

	[Fact]
	public void FollowListPagesSearchesSortsFiltersAndJoins()
	{
		// P2 and Q6 are online, P5 is in team room 9, and P1 follows alice back, which makes that
		// follow mutual.
		Player[] follows = { Other("P1"), Other("P2", 1), Other("P3"), Other("P4"), Other("P5", 3), Other("Q6", 1) };
		lock (server.Sync) { foreach (Player p in follows) alice.Follows.Add(p.Id); follows[0].Follows.Add(alice.Id); }
		Open("ButtonGroup/BtnAddfirends");
		EngineHost.Click(F + "Tabs/BtnFollow");
		string list = F + "Pages/Follow/List/";
		Assert.True(Until(() => Active(list + "Card1")));
		// Five cards per page, latest follow first: Q6, added last, leads, and P1 falls to page
		// two.
		Assert.Equal(new[] { "Q6", "P5", "P4", "P3", "P2" }, Shown(list));
		Assert.Equal("1/2", Text(F + "Pages/Follow/TurnPage/PageIndex"));
		// JoinGame is enabled for P5 in the team room and disabled for offline P4.
		Assert.True(EngineHost.Find(list + "Card2/JoinGame").GetComponent<Button>().interactable);
		Assert.Equal("组队游戏中", Text(list + "Card2/GameStatus"));
		Assert.False(EngineHost.Find(list + "Card3/JoinGame").GetComponent<Button>().interactable);
		EngineHost.Click(list + "Card2/JoinGame");
		// Joining moves alice into P5's room 9 on the server.
		Assert.True(Until(() => alice.TeamRoomId == 9));
		EngineHost.Click(F + "Pages/Follow/TurnPage/BtnRight");
		Assert.Equal(new[] { "P1" }, Shown(list));
		// P1's FriendType badge marks the mutual follow.
		Assert.True(Active(list + "Card1/HeadIcon/FriendType"));

		// Sorting online first gives Q6, P5, P2, then offline P4 and P3, with each group still
		// latest first.
		EngineHost.Select(F + "Pages/Follow/FILTERBOX", (int)SortType1.Online);
		Assert.Equal(new[] { "Q6", "P5", "P2", "P4", "P3" }, Shown(list));
		// Checking the box keeps only online players.
		EngineHost.Toggle(F + "Pages/Follow/CheckMark", true);
		Assert.Equal(new[] { "Q6", "P5", "P2" }, Shown(list));
		// Typing a search hides the online-only box and drops its filter. Every name containing p,
		// regardless of case, comes back online first, while Q6 drops out.
		EngineHost.Type(F + "Pages/Follow/SEARCHBOX", "p");
		Assert.False(Active(F + "Pages/Follow/CheckMark"));
		Assert.Equal(new[] { "P5", "P2", "P4", "P3", "P1" }, Shown(list));
	}

	[Fact]
	public void FansPageShowNewBadgesOnceAndFollowBack()
	{
		Player[] fans = Enumerable.Range(1, 6).Select(i => Other("F" + i)).ToArray();
		lock (server.Sync) foreach (Player f in fans) f.Follows.Add(alice.Id);
		Open("ButtonGroup/BtnAddfirends");
		string list = F + "Pages/Fans/List/";
		// Waiting on FansNum ensures the lobby knows the fan count before the tab opens.
		Assert.True(Until(() => SingletonBase<FriendManagerData>.Ins.FansNum == 6));
		EngineHost.Click(F + "Tabs/BtnFans");
		Assert.True(Until(() => Active(list + "Card1")));
		Assert.Equal("1/2", Text(F + "Pages/Fans/TurnPage/PageIndex"));
		// Card1 is F6, the newest fan, showing the New badge and a follow-back button.
		Assert.True(Active(list + "Card1/New"));
		Assert.Equal("+关注", Text(list + "Card1/BtnFollow/Text"));
		EngineHost.Click(list + "Card1/BtnFollow");
		Assert.True(Until(() => Text(list + "Card1/BtnFollow/Text") == "已关注"));
		Assert.Contains(fans[5].Id, alice.Follows);
		Assert.True(Active(list + "Card1/HeadIcon/FriendType"));
		// A search that hides the fans fetches none of them again.
		EngineHost.Type(F + "Pages/Fans/SEARCHBOX", "zzz");
		Assert.Empty(Shown(list));
		Assert.True(Until(() => !SingletonBase<FriendPageFansData>.Ins.isRequestGetFans));
		EngineHost.Type(F + "Pages/Fans/SEARCHBOX", "F6");
		Assert.Equal(new[] { "F6" }, Shown(list));
		EngineHost.Type(F + "Pages/Fans/SEARCHBOX", "");

		// Leaving the tab and coming back clears the New badge, and the follow-back state
		// persists.
		EngineHost.Click(F + "Tabs/BtnFind");
		EngineHost.Click(F + "Tabs/BtnFans");
		Assert.True(Until(() => !Active(list + "Card1/New")));
		Assert.Equal("已关注", Text(list + "Card1/BtnFollow/Text"));
	}

	[Fact]
	public void BlacklistPagesAndRemoves()
	{
		Player[] banned = Enumerable.Range(1, 6).Select(i => Other("B" + i)).ToArray();
		lock (server.Sync) foreach (Player b in banned) alice.BlackList.Add(b.Id);
		Open("ButtonGroup/BtnAddfirends");
		EngineHost.Click(F + "Tabs/BtnBlacklist");
		string list = F + "Pages/Blacklist/List/";
		Assert.True(Until(() => Active(list + "Card1")));
		// Latest first, five per page, which leaves B1 alone on page two.
		Assert.Equal(new[] { "B6", "B5", "B4", "B3", "B2" }, Shown(list));
		EngineHost.Click(F + "Pages/Blacklist/TurnPage/BtnRight");
		Assert.Equal(new[] { "B1" }, Shown(list));
		// Removing page two's only entry leaves five, which fit on one page, so the pager shows
		// 1/1.
		EngineHost.Click(list + "Card1/BtnRemove");
		Assert.True(Until(() => Shown(list).Length == 5 && Text(F + "Pages/Blacklist/TurnPage/PageIndex") == "1/1"));
		Assert.DoesNotContain(banned[0].Id, alice.BlackList);
	}

	[Fact]
	public void ShakeListsOnlinePlayersNearbyAndFollows()
	{
		// NEAR is online and FAR is in a survival game. OFF is offline, and BAN is online but has
		// blacklisted alice.
		Player near = Other("NEAR", 1), far = Other("FAR", 2), off = Other("OFF"), banned = Other("BAN", 1);
		lock (server.Sync)
		{
			alice.Longitude = 121.0; alice.Latitude = 31.0;
			// Latitude offsets of 0.001 and 0.01 degrees, at roughly 111.2 km per degree, come out
			// as 111 m and 1112 m.
			near.Longitude = 121.0; near.Latitude = 31.001;
			far.Longitude = 121.0; far.Latitude = 31.01;
			banned.BlackList.Add(alice.Id);
		}
		Open("ButtonGroup/BtnAddfirends");
		EngineHost.Click(F + "Pages/Find/BtnYaoYiYao");
		string list = "UIRoot/FriendUIYaoYiYao/List/";
		Assert.True(Until(() => Active(list + "Card1")));
		// Only NEAR and FAR are listed, nearest first. OFF is not online and BAN has blacklisted
		// alice.
		Assert.Equal(new[] { "NEAR", "FAR" }, Shown(list, 3));
		Assert.Equal("111m", Text(list + "Card1/Distance"));
		Assert.Equal("1112m", Text(list + "Card2/Distance"));
		EngineHost.Click(list + "Card2/BtnFollow");
		// On this list the follow label lives under TxtFollow rather than Text.
		Assert.True(Until(() => Text(list + "Card2/BtnFollow/TxtFollow") == "已关注"));
		Assert.Contains(far.Id, alice.Follows);
	}

	[Fact]
	public void RankListShowsRowsAndOwnAndFollowsFromARow()
	{
		Player top = Other("TOP"), mid = Other("MID");
		// TOP and MID share level 5 with scores 2 and 1, and alice is at level 2, so the rows are
		// expected as TOP, MID, alice. TOP's MaxLevel 7 names its total rank.
		lock (server.Sync) { top.Level = 5; top.Scores = 2; top.MaxLevel = 7; mid.Level = 5; mid.Scores = 1; alice.Level = 2; alice.Follows.Add(mid.Id); }
		Open("BtnRank");
		string list = "UIRoot/GlobalRankUI/ScrollRect/Viewport/Content/";
		Assert.True(Until(() => Active(list + "Item3")));
		Assert.Equal("TOP", Text(list + "Item1/playerCard/playerName"));
		Assert.Equal(RankConf.GetRankConf(7).name, Text(list + "Item1/playerCard/TotalRank/RankName"));
		// Only the first star on TOP's card is lit.
		Assert.True(Active(list + "Item1/playerCard/Rank/Star (1)/Light") && !Active(list + "Item1/playerCard/Rank/Star (2)/Light"));
		Assert.Equal("已关注", Text(list + "Item2/playerCard/followBtn"));
		// Row 3 is alice's own, which has no follow button.
		Assert.False(Active(list + "Item3/playerCard/followBtn"));
		// SelfCard repeats alice's position, 3, and her name.
		Assert.Equal("3", Text("UIRoot/GlobalRankUI/SelfCard/playerCard/rankText"));
		Assert.Equal("ALICE", Text("UIRoot/GlobalRankUI/SelfCard/playerCard/playerName"));

		// Clicking MID, who is already followed, must not unfollow. Following TOP then adds a
		// second id.
		EngineHost.Click(list + "Item2/playerCard/followBtn");
		EngineHost.Click(list + "Item1/playerCard/followBtn");
		Assert.True(Until(() => Text(list + "Item1/playerCard/followBtn") == "已关注"));
		// OrderBy on id != mid.Id puts MID first, because false sorts before true, so the check
		// does not depend on the set's order.
		Assert.Equal(new[] { mid.Id, top.Id }, alice.Follows.OrderBy(id => id != mid.Id));
	}

	[Fact]
	public void FansPastAHundredComeAsThePagesTurnAndPagingStopsAtEitherEnd()
	{
		// NewPlayer adds 103 players directly under the lock, each following alice.
		lock (server.Sync) for (int i = 1; i <= 103; i++) server.NewPlayer("F" + i, "").Follows.Add(alice.Id);
		Open("ButtonGroup/BtnAddfirends");
		Assert.True(Until(() => SingletonBase<FriendManagerData>.Ins.FansNum == 103));
		EngineHost.Click(F + "Tabs/BtnFans");
		string page = F + "Pages/Fans/TurnPage/";
		// 103 fans at five per page gives 21 pages.
		Assert.True(Until(() => Text(page + "PageIndex") == "1/21"));
		// BtnLeft on page 1 stays at 1/21.
		EngineHost.Click(page + "BtnLeft");
		Assert.Equal("1/21", Text(page + "PageIndex"));
		// Only the first 100 fans are held on opening.
		Assert.Equal(100, SingletonBase<FriendFansData>.Ins.ALL.Count);
		// By page 10 the three fans beyond the first hundred have been fetched.
		for (int i = 0; i < 9; i++) EngineHost.Click(page + "BtnRight");
		Assert.True(Until(() => SingletonBase<FriendFansData>.Ins.ALL.Count == 103));
		Assert.Equal("10/21", Text(page + "PageIndex"));
		// Twelve more clicks would pass page 22, but BtnRight stops at 21/21.
		for (int i = 0; i < 12; i++) EngineHost.Click(page + "BtnRight");
		Assert.Equal("21/21", Text(page + "PageIndex"));
		// The last page holds the three oldest fans, latest first.
		Assert.Equal(new[] { "F3", "F2", "F1" }, Shown(F + "Pages/Fans/List/"));
	}

	[Fact]
	public void FollowRowsShowStatesRelationsAndTheServersRange()
	{
		Player off = Other("OFF"), on = Other("ON", 1), match = Other("MATCH", 2), team = Other("TEAM", 3);
		lock (server.Sync)
		{
			foreach (Player p in new[] { off, on, match, team }) alice.Follows.Add(p.Id);
			on.Follows.Add(alice.Id);
		}
		Open("ButtonGroup/BtnAddfirends");
		EngineHost.Click(F + "Tabs/BtnFollow");
		string list = F + "Pages/Follow/List/";
		Assert.True(Until(() => Active(list + "Card4")));
		// Rows are ordered team room, game, online, offline. Only ON, who follows back, shows the
		// mutual badge, and only the first two can be joined.
		Assert.Equal(new[] { "组队游戏中", "游戏中", "在线", "离线" }, Enumerable.Range(1, 4).Select(i => Text(list + "Card" + i + "/GameStatus")));
		Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(1, 4).Select(i => Active(list + "Card" + i + "/HeadIcon/FriendType")));
		Assert.Equal(new[] { true, true, false, false }, Enumerable.Range(1, 4).Select(i => EngineHost.Find(list + "Card" + i + "/JoinGame").GetComponent<Button>().interactable));

		// Positions 1 to 2 return MATCH and ON, the second and third rows, so the range counts
		// from zero and Card3 hides.
		SingletonBase<FriendPageFollowData>.Ins.RequestOpen(FriendPageFollowData.Action.Open, 1, 2);
		Assert.True(Until(() => !Active(list + "Card3")));
		Assert.Equal(new[] { "MATCH", "ON" }, Shown(list));
		// A range beginning past the four follows returns nothing, so no card and no pager are
		// shown.
		SingletonBase<FriendPageFollowData>.Ins.RequestOpen(FriendPageFollowData.Action.Open, 4, 9);
		Assert.True(Until(() => !Active(list + "Card1")));
		Assert.False(Active(F + "Pages/Follow/TurnPage"));
	}
}
