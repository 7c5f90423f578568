/*
 * Tests for a match's end: alice enters a room by clicking the forest map in the lobby, or a room
 * is built directly on the server, and other players join as raw room connections. Setting the
 * room's End to now under the server's lock makes the server end the match. The tests then check
 * the client's result panel and the panels it leads to, the MsgEndRoom each peer reads, and the
 * server's awards, top scores, stars, levels, activity progress and room cleanup. Dispose closes
 * the client's socket before the base teardown.
 */
using System;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using usercmd;
using Xunit;
using static GameRun;
using RoomPeer = BattleTests.RoomPeer;

/// <summary>
/// The battle's end (job 27): at the room's end time (set here under the server's lock) the room
/// server sends each player the match's results; BattleUI's result panel shows them. The other
/// players are raw room connections.
/// </summary>
public class BattleEndTests : GameTest
{
	const string UI = "UIRoot/LoginPanel/ModeUI/", Result = "UIRoot/BattleUI/BattleResultUI/";
	const string Rows = Result + "PlayerScrollView/Viewport/Content/";
	readonly Player alice;

	public BattleEndTests()
	{
		alice = server.AddAccount("alice", "pw");
		alice.SignDates.Add(server.Now.Date);
		SavedAccount(persist, alice.Account, "pw");
	}

	/// <summary>
	/// The client's socket is closed first, then the base fixture's teardown runs.
	/// </summary>
	public override void Dispose()
	{
		SocketManager.Close(false);
		base.Dispose();
	}

	[Fact]
	public void TheEndShowsEveryPlayersResultAndARowFollowsItsPlayer()
	{
		EnterForest();
		Player bob = server.AddAccount("bob", "pw");
		using RoomPeer peer = new RoomPeer(server, bob, alice.Room);
		lock (server.Sync) Mine().X = 0;	// room to move right, wherever it spawned
		// A 100-pixel rightward drag must move alice's ball at least 1 unit, giving her a nonzero
		// distance and first place over bob, who never moves.
		Assert.True(EngineHost.Drag("UIRoot/BattleUI/Joystick", 100, 0));
		Assert.True(Until(() => Mine().Distance >= 1));
		EndMatch();
		Assert.True(Until(() => Active(Result)));
		// Her score is the top score the server stored for map 1001, the room the forest map leads
		// to.
		uint score = alice.TopScores[1001];
		Assert.Equal("1", Text(Result + "TxtMyRank"));
		Assert.Equal(LoginManager.Name, Text(Result + "TxtMyName"));
		Assert.Equal(LoginManager.Account, Text(Result + "TxtMyAccount"));
		Assert.Equal(score.ToString(), Text(Result + "TxtMyLength"));
		// Two players at 10 fruit a place from the bottom: first place gets 2 × 10 = 20, second 1
		// × 10 = 10.
		Assert.Equal("x20", Text(Result + "Reward/Text"));
		Assert.True(Until(() => Active("UIRoot/RankStarPanel")));
		// The second argument is the failure message, showing the text actually found.
		Assert.True(Until(() => Text("UIRoot/RankStarPanel/RankItem/RankTipTxt") == "恭喜你，段位提升了！"), Text("UIRoot/RankStarPanel/RankItem/RankTipTxt"));

		// One's own row (first) in green without a follow button; bob's below with his.
		Assert.Equal(alice.Account, Text(Rows + "PlayerListItem/TxtAccount"));
		// Own row first, its name in this green.
		Assert.Equal(new Color(0, 0.6f, 0), EngineHost.Find(Rows + "PlayerListItem/TxtName").GetComponent<Text>().color);
		Assert.False(Active(Rows + "PlayerListItem/Image"));
		string row = Rows + "PlayerListItem(Clone)/";
		// bob's row: rank 2, score 0, level 1's name in TxtKill, and the follow button's text.
		Assert.Equal(new[] { "2", bob.Name, bob.Account, "0", LevelConfig.GetDef(1).name, "+关注" },
			new[] { "TxtRank", "TxtName", "TxtAccount", "TxtLength", "TxtKill", "Image/Text" }.Select(c => Text(row + c)));
		// Following disables the button and adds bob to alice's Follows on the server.
		Assert.True(EngineHost.Click(row + "Image"));
		Assert.True(Until(() => Text(row + "Image/Text") == "已关注"));
		Assert.False(EngineHost.Find(row + "Image").GetComponent<Button>().interactable);
		Assert.Contains(bob.Id, alice.Follows);

		// Bob hears the same match: his own result second, ten fruit.
		MsgEndRoom his = peer.Read<MsgEndRoom>(MsgTypeCmd.EndRoom);
		// Players are listed by rank, alice first.
		Assert.Equal(new ulong[] { alice.Id, bob.Id }, his.players.Select(p => p.Id));
		Assert.Equal((2u, 0u, 10), (his.UserSelf.Rank, his.UserSelf.Score, his.UserSelf.AddMoney));
		// alice has 20 fruit and one star; bob got his 10; the ended room no longer holds alice.
		Assert.Equal((20u, 1u, 10u), (alice.JiangGuo, alice.Scores, bob.JiangGuo));
		Assert.Null(alice.Room);
	}

	[Fact]
	public void ShareContinueAndBackLeadToTheScreenshotTheNextMatchAndTheLobbysBest()
	{
		EnterForest();
		Player bob = server.AddAccount("bob", "pw");
		// The block closes bob's connection before Continue, so the next match is a room of alice
		// alone.
		using (new RoomPeer(server, bob, alice.Room))
		{
			lock (server.Sync) Mine().X = 0;	// room to move right, wherever it spawned
			Assert.True(EngineHost.Drag("UIRoot/BattleUI/Joystick", 100, 0));
			Assert.True(Until(() => Mine().Distance >= 1));
			EndMatch();
			Assert.True(Until(() => Active(Rows + "PlayerListItem(Clone)")));
		}
		uint best = alice.TopScores[1001];
		EngineHost.Tick(0.03f);	// the panel's Start: its buttons' listeners
		Assert.True(EngineHost.Click(Result + "BtnShareImage"));
		Assert.True(Until(() => Active("UIRoot/ShareScreenshotPanel")));

		// The next match on the same map, in a new BattleUI: a room of one, a worse score, no star.
		Assert.True(EngineHost.Click(Result + "BtnContinue"));
		// Continue puts alice in a new room while the new BattleUI's result panel exists but is
		// hidden.
		Assert.True(Until(() => alice.Room != null && EngineHost.Find(Result) != null && !Active(Result)));
		Assert.Equal(1001u, alice.Room.MapId);
		EndMatch();
		Assert.True(Until(() => Active(Result)));
		Assert.Equal("0", Text(Result + "TxtMyLength"));
		Assert.Null(EngineHost.Find(Rows + "PlayerListItem(Clone)"));
		// The second match's 0 leaves the stored best and the star count unchanged.
		Assert.Equal((best, 1u), (alice.TopScores[1001], alice.Scores));
		EngineHost.Tick(0.03f);

		Assert.True(EngineHost.Click(Result + "BtnBack"));
		// Back destroys BattleUI and returns to the lobby, where the forest map shows the best
		// score.
		Assert.True(Until(() => Active(UI + "ForestMap/Score") && Text(UI + "ForestMap/Score") == best.ToString()));
		Assert.Null(EngineHost.Find("UIRoot/BattleUI"));
	}

	[Fact]
	public void TheRoomRanksByDistancePaysWithinTheDaysCapKeepsTheBestAndRaisesTheWinnersLevel()
	{
		Player bob = server.AddAccount("bob", "pw"), carol = server.AddAccount("carol", "pw"), dave = server.AddAccount("dave", "pw");
		Room room;
		// A map 1003 room with no team id, filled only by the three peers.
		lock (server.Sync) room = server.NewRoom(1003, BattleModeType.UNLIMIT_TIME, 0);
		using RoomPeer b = new RoomPeer(server, bob, room), c = new RoomPeer(server, carol, room), d = new RoomPeer(server, dave, room);
		// Parsed so carol's Scores can be set to the first level's full star count.
		RankConf.Parse(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "Config", "RankStar.bytes")));
		lock (server.Sync)
		{
			// Distances rank carol 40, bob 12.7, dave 5; scores drop the fraction, so bob's 12.7
			// is sent as 12.
			foreach ((Player p, float distance) in new[] { (bob, 12.7f), (carol, 40f), (dave, 5f) }) room.Balls.Find(x => x.Player == p).Distance = distance;
			// bob and dave already took rewards today, so their caps apply: places from the bottom
			// give carol 30, bob 20 cut to his 15 left, dave 10 cut to none (-1). carol's day is
			// new, leaving her DailyReward - 30.
			bob.RewardDay = dave.RewardDay = server.Now.Date;
			bob.RewardLeft = 15;
			// bob's stored 50 beats his 12 and stays; carol had none on 1003, so 40 is kept.
			bob.TopScores[1003] = 50;
			carol.Scores = (uint)RankConf.GetRankConf(1).Star;
			// Only bob follows carol, so only her entry in bob's list has IsFollow, and carol's
			// list has none.
			bob.Follows.Add(carol.Id);
			room.End = DateTime.Now;
		}
		MsgEndRoom toBob = b.Read<MsgEndRoom>(MsgTypeCmd.EndRoom), toCarol = c.Read<MsgEndRoom>(MsgTypeCmd.EndRoom);
		Assert.Equal(new[] { carol.Id, bob.Id, dave.Id }, toBob.players.Select(p => p.Id));
		Assert.Equal(new uint[] { 1, 2, 3 }, toBob.players.Select(p => p.Rank));
		Assert.Equal(new uint[] { 40, 12, 5 }, toBob.players.Select(p => p.Score));
		// 10 fruit a place from the bottom, within what is left of the day's cap: bob has 15 left, dave none.
		Assert.Equal(new[] { 30, 15, -1 }, toBob.players.Select(p => p.AddMoney));
		Assert.Equal(-1, d.Read<MsgEndRoom>(MsgTypeCmd.EndRoom).UserSelf.AddMoney);
		Assert.Equal((30u, 15u, 0u, server.DailyReward - 30), (carol.JiangGuo, bob.JiangGuo, dave.JiangGuo, carol.RewardLeft));
		Assert.Equal(new[] { true, false, false }, toBob.players.Select(p => p.IsFollow));
		Assert.Equal((carol.Id, false), (toCarol.UserSelf.Id, toCarol.players.Exists(p => p.IsFollow)));
		Assert.Equal((50u, 40u), (bob.TopScores[1003], carol.TopScores[1003]));
		// The winner's stars were full: the next level with one star.
		Assert.Equal((2u, 1u, 2u, 0u), (carol.Level, carol.Scores, carol.MaxLevel, bob.Scores));
		// The ended room is removed from the server and bob's room link is cleared.
		Assert.DoesNotContain(room, server.Rooms);
		Assert.Null(bob.Room);
	}

	[Fact]
	public void ATeamMatchEndsWithItsTeamMatchCountsTheWinningTeamAndEndsTheTeamMatch()
	{
		Player bob = server.AddAccount("bob", "pw"), carol = server.AddAccount("carol", "pw"), erin = server.AddAccount("erin", "pw");
		Room room;
		lock (server.Sync)
		{
			// Each of the three is put in team room 7 ending in 300 s and counted as having
			// started a team match; only bob and carol connect.
			foreach (Player p in new[] { bob, carol, erin })
			{
				p.TeamRoomId = 7;
				p.TeamRoomEnd = DateTime.Now.AddSeconds(300);
				server.CountTeamMatch(p);
			}
			room = server.NewRoom(1101, BattleModeType.TEAM, 7);
		}
		// A team room takes its end time from the players' TeamRoomEnd.
		Assert.Equal(bob.TeamRoomEnd, room.End);
		// Keys from c=3 alternate the teams: bob 1, carol 2; erin has left.
		using RoomPeer b = new RoomPeer(server, bob, room), c = new RoomPeer(server, carol, room);
		lock (server.Sync)
		{
			// bob's 30 beats carol's 10, so bob's team wins and carol is second.
			room.Balls.Find(x => x.Player == bob).Distance = 30;
			room.Balls.Find(x => x.Player == carol).Distance = 10;
			room.End = DateTime.Now;
		}
		Assert.Equal(2u, c.Read<MsgEndRoom>(MsgTypeCmd.EndRoom).UserSelf.Rank);
		ActivityDef won = ActivityConfig.GetActivityList().Find(d => d.type == Server.TeamMatchesWon);
		// Only the winner's team-wins record grows; erin, who never joined, stays at 0.
		Assert.Equal(new uint[] { 1, 0, 0 }, new[] { bob, carol, erin }.Select(p => p.Activities.Find(a => a.Id == won.id).Progress));
		// Every team match id is cleared when the match ends.
		Assert.Equal(new uint[] { 0, 0, 0 }, new[] { bob, carol, erin }.Select(p => p.TeamRoomId));
	}

	void EnterForest()
	{
		NewRun(persist, server);
		// Waits for achlistList and the forest map view before clicking it.
		Assert.True(Until(() => LoginManager.achlistList.Count > 0 && EngineHost.Find(UI + "ForestMap") != null));
		Assert.True(EngineHost.Click(UI + "ForestMap"));
		Assert.True(Until(() => EngineHost.Find("UIRoot/BattleUI/Joystick") != null && alice.Room != null));
	}

	Ball Mine()
	{
		// Returns the server's live Ball object, so later reads of its Distance see the server's
		// updates.
		lock (server.Sync) return alice.Room.Balls.Find(b => b.Player == alice);
	}

	void EndMatch()
	{
		lock (server.Sync) alice.Room.End = DateTime.Now;
	}
}
