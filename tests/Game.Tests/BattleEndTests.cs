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
public class BattleEndTests : IDisposable
{
	readonly Server server = new Server();
	readonly string persist = Path.Combine(Path.GetTempPath(), "battleend-tests-" + Guid.NewGuid().ToString("N"));
	const string UI = "UIRoot/LoginPanel/ModeUI/", Result = "UIRoot/BattleUI/BattleResultUI/";
	const string Rows = Result + "PlayerScrollView/Viewport/Content/";
	readonly Player alice;

	public BattleEndTests()
	{
		server.Start();
		alice = server.AddAccount("alice", "pw");
		alice.SignDates.Add(server.Now.Date);
		SavedAccount(persist, alice.Account, "pw");
	}

	public void Dispose()
	{
		SocketManager.Close(false);
		TeamSocketManager.Close(false);
		server.Stop();
		if (Directory.Exists(persist)) Directory.Delete(persist, true);
	}

	[Fact]
	public void TheEndShowsEveryPlayersResultAndARowFollowsItsPlayer()
	{
		EnterForest();
		Player bob = server.AddAccount("bob", "pw");
		using RoomPeer peer = new RoomPeer(server, bob, alice.Room);
		Assert.True(EngineHost.Drag("UIRoot/BattleUI/Joystick", 100, 0));
		Assert.True(Until(() => Mine().Distance >= 1));
		EndMatch();
		Assert.True(Until(() => Active(Result)));
		uint score = alice.TopScores[1001];
		Assert.Equal("1", Text(Result + "TxtMyRank"));
		Assert.Equal(LoginManager.Name, Text(Result + "TxtMyName"));
		Assert.Equal(LoginManager.Account, Text(Result + "TxtMyAccount"));
		Assert.Equal(score.ToString(), Text(Result + "TxtMyLength"));
		Assert.Equal("x20", Text(Result + "Reward/Text"));
		Assert.True(Until(() => Active("UIRoot/RankStarPanel")));
		Assert.True(Until(() => Text("UIRoot/RankStarPanel/RankItem/RankTipTxt") == "恭喜你，段位提升了！"), Text("UIRoot/RankStarPanel/RankItem/RankTipTxt"));

		// One's own row (first) in green without a follow button; bob's below with his.
		Assert.Equal(alice.Account, Text(Rows + "PlayerListItem/TxtAccount"));
		Assert.Equal(new Color(0, 0.6f, 0), EngineHost.Find(Rows + "PlayerListItem/TxtName").GetComponent<Text>().color);
		Assert.False(Active(Rows + "PlayerListItem/Image"));
		string row = Rows + "PlayerListItem(Clone)/";
		Assert.Equal(new[] { "2", bob.Name, bob.Account, "0", LevelConfig.GetDef(1).name, "+关注" },
			new[] { "TxtRank", "TxtName", "TxtAccount", "TxtLength", "TxtKill", "Image/Text" }.Select(c => Text(row + c)));
		Assert.True(EngineHost.Click(row + "Image"));
		Assert.True(Until(() => Text(row + "Image/Text") == "已关注"));
		Assert.False(EngineHost.Find(row + "Image").GetComponent<Button>().interactable);
		Assert.Contains(bob.Id, alice.Follows);

		// Bob hears the same match: his own result second, ten fruit.
		MsgEndRoom his = peer.Read<MsgEndRoom>(MsgTypeCmd.EndRoom);
		Assert.Equal(new ulong[] { alice.Id, bob.Id }, his.players.Select(p => p.Id));
		Assert.Equal((2u, 0u, 10), (his.UserSelf.Rank, his.UserSelf.Score, his.UserSelf.AddMoney));
		Assert.Equal((20u, 1u, 10u), (alice.JiangGuo, alice.Scores, bob.JiangGuo));
		Assert.Null(alice.Room);
	}

	void EnterForest()
	{
		NewRun(persist, server);
		Assert.True(Until(() => LoginManager.achlistList.Count > 0 && EngineHost.Find(UI + "ForestMap") != null));
		Assert.True(EngineHost.Click(UI + "ForestMap"));
		Assert.True(Until(() => EngineHost.Find("UIRoot/BattleUI/Joystick") != null && alice.Room != null));
	}

	Ball Mine()
	{
		lock (server.Sync) return alice.Room.Balls.Find(b => b.Player == alice);
	}

	void EndMatch()
	{
		lock (server.Sync) alice.Room.End = DateTime.Now;
	}

	static string Text(string path)
	{
		return EngineHost.Find(path).GetComponent<Text>().text;
	}

	static bool Active(string path)
	{
		GameObject go = EngineHost.Find(path);
		return go != null && go.activeInHierarchy;
	}
}
