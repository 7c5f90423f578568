/*
 * Tests for the battle: alice enters a room by clicking a map in the lobby, by a team start from
 * the team panel, or by joining a friend, while other players are RoomPeer connections on the
 * server's room port that send packed commands and read frames back. Assertions cover three sides:
 * the client's objects under ActorRoot, ActorUIRoot and the HUD; the server's Room and Ball state,
 * read under the server's lock; and the frames each peer reads. A peer's unread bytes stay in its
 * buffer between reads, so frames of one command must be read in the order the server sends them.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using GameServer;
using Protocol.Bussiness;
using UnityEngine;
using UnityEngine.UI;
using usercmd;
using Xunit;
using static GameRun;

/// <summary>
/// The battle (job 26): a map view or a team start enters a room of the server stand-in (in-process);
/// the other player is a raw room connection speaking the game's codec.
/// </summary>
public class BattleTests : GameTest
{
	const string UI = "UIRoot/LoginPanel/ModeUI/", HUD = "UIRoot/BattleUI/";
	Player alice;

	public BattleTests()
	{
		alice = server.AddAccount("alice", "pw");
		SavedAccount(persist, "alice", "pw");
	}

	public override void Dispose()
	{
		SocketManager.Close(false);
		base.Dispose();
	}

	[Fact]
	public void AnOpenMapShowsEveryCreatureInItsSkinsAndTheJoystickMovesOnesOwnOnAll()
	{
		Player bob = server.AddAccount("bob", "pw");
		// bob owns two skins, one worn and one not, and rides vehicle 1; the test then expects
		// child objects for the worn skin and the vehicle under his model, and none for the other
		// skin.
		bob.Skins[10101] = true;
		bob.Skins[10201] = false;
		bob.RiddenVehicle = 1;
		Room room;
		lock (server.Sync) room = server.NewRoom(1001, BattleModeType.UNLIMIT_TIME, 0);
		using RoomPeer peer = new RoomPeer(server, bob, room);
		// bob's is the only ball before alice enters, so Balls[0] is his; his creature's object is
		// named by this id under ActorRoot.
		uint bobs = room.Balls[0].Id;
		EnterMap("ForestMap");
		Assert.Equal(EnumStageType.BATTLE, StageManager.stage);
		Assert.Null(EngineHost.Find("UIRoot/LoginPanel"));
		Ball mine = MyBall();
		Assert.Same(room, mine.Player.Room);
		Assert.True(Until(() => EngineHost.Find("ActorRoot/" + bobs) != null && PetManager.hero != null));
		// Bob's creature wears his worn skin (not the other one he owns) and rides his vehicle.
		Assert.NotNull(EngineHost.Find("ActorRoot/" + bobs + "/Model/草帽"));
		Assert.NotNull(EngineHost.Find("ActorRoot/" + bobs + "/Model/滑板"));
		Assert.Null(EngineHost.Find("ActorRoot/" + bobs + "/Model/小翅膀"));
		// Shows matches the tree's Text:"..." format, so both names must appear as actor labels.
		Assert.True(Shows("Text:\"" + bob.Name + "\"") && Shows("Text:\"" + alice.Name + "\""));

		lock (server.Sync) mine.X = 0;	// room to move right, wherever it spawned
		float x = mine.X;
		Assert.True(EngineHost.Drag(HUD + "Joystick", 100, 0));
		// The peer reads scenes until alice's ball is more than 50 right of its start; a drag
		// straight right gives angle 0, checked to one decimal place.
		MsgPlayerBall seen = peer.Scene(s => s.balls.Exists(b => b.id == mine.Id && b.x > x + 50)).balls.Find(b => b.id == mine.Id);
		Assert.True(Until(() => PetManager.hero.Position.x > x + 50));
		Assert.Equal(0f, seen.angle, 1);

		// The other player leaves: their creature goes.
		peer.Dispose();
		Assert.True(Until(() => PetManager.GetPetList().Count == 1 && EngineHost.Find("ActorRoot/" + bobs) == null));
	}

	[Fact]
	public void ALimitTimeMapDivesAndSurfacesForAllWithTheCoolDownInBetween()
	{
		// RightBtn turns the lobby to the timed forest map view.
		EnterMap("ForestTimeMap", "RightBtn");
		Assert.Equal(EnumStageType.LIMIT_BATTLE, StageManager.stage);
		Ball mine = MyBall();
		Assert.Equal(1002u, mine.Player.Room.MapId);
		Assert.Equal(BattleModeType.LIMIT_TIME, mine.Player.Room.Mode);
		Player bob = server.AddAccount("bob", "pw");
		using RoomPeer peer = new RoomPeer(server, bob, mine.Player.Room);
		Assert.True(Until(() => PetManager.GetPetList().Count == 2 && Active(HUD + "DiveBtn")));
		Assert.True(Active(HUD + "WaterBar") && !Active(HUD + "AirBar"));

		// A dive is sent to the server, broadcast to the peer, hides the hero and its name label,
		// and swaps the water bar for the air bar.
		Assert.True(EngineHost.Click(HUD + "DiveBtn"));
		Assert.True(peer.Read<MsgS2CUnderWater>(MsgTypeCmd.UnderWater).IsOn);
		Assert.True(Until(() => PetManager.hero.IsInvisible && Active(HUD + "AirBar")));
		Assert.False(Active(HUD + "WaterBar") || PetManager.hero.ACTORUI.TROOT.activeSelf);
		Assert.True(mine.Under);

		// Surfacing starts the cool-down: the mask starts nearly full and must drop below 0.95
		// after 30 more frames.
		Assert.True(EngineHost.Click(HUD + "DiveBtn"));
		Assert.False(peer.Read<MsgS2CUnderWater>(MsgTypeCmd.UnderWater).IsOn);
		Assert.True(Until(() => !PetManager.hero.IsInvisible && Active(HUD + "WaterBar")));
		Image mask = EngineHost.Find(HUD + "DiveBtn/Mask").GetComponent<Image>();
		Assert.True(mask.fillAmount > 0.9f);
		EngineHost.RunUntil(() => false, 30);
		Assert.True(mask.fillAmount < 0.95f);
		// A press in the cool-down sends nothing.
		Assert.True(EngineHost.Click(HUD + "DiveBtn"));
		// Half a second of real time gives any sent message time to arrive; the ball staying above
		// water shows the press sent nothing.
		Frames(500);
		Assert.False(mine.Under);

		// The UI stage ends the battle and shows the lobby again.
		StageManager.Show(EnumStageType.UI);
		EngineHost.Tick(0.03f);
		Assert.Null(EngineHost.Find("UIRoot/BattleUI"));
		Assert.Empty(PetManager.GetPetList());
		// The tree of an empty root prints only its own name line, so both roots must be empty.
		Assert.Equal("ActorRoot\nActorUIRoot\n", EngineHost.Tree("ActorRoot") + EngineHost.Tree("ActorUIRoot"));
		Assert.True(Active("UIRoot/LoginPanel"));
	}

	[Fact]
	public void ATeamStartFromTheTeamPanelEntersTheTeamsRoomInTeamNamesAndUniforms()
	{
		Player bob = server.AddAccount("bob", "pw");
		const string Start = "UIRoot/TeamPanel/TeamSelf/StartMatchBtn";
		Boot();
		Assert.True(Until(() => Active(UI + "TeamBtn")));
		Assert.True(EngineHost.Click(UI + "TeamBtn"));
		Assert.True(Until(() => alice.Team != null && Active(Start)));
		using LobbyTests.Peer team = new LobbyTests.Peer(server, bob);
		team.Send(TeamCmd.JoinUserTeam, new ReqJoinUserTeam { LeaderId = alice.Id });
		Assert.True(Until(() => bob.Team == alice.Team && Shows(bob.Account + "加入了队伍")));
		Assert.True(EngineHost.Click(Start));
		using RoomPeer peer = new RoomPeer(server, bob, team.Read<RetStartGame>(TeamCmd.StartGame).Key);
		Assert.True(Until(() => StageManager.stage == EnumStageType.TEAM_BATTLE && PetManager.GetPetList().Count == 2));
		Assert.Equal(LoginManager.defaultTeamBattleMapId, alice.Room.MapId);
		// Both balls are on team 1, the same team.
		Assert.Equal(new uint[] { 1, 1 }, alice.Room.Balls.ConvertAll(b => b.Team).ToArray());
		// Splitting on the team label text gives one part more than there are labels: 3 parts
		// means both creatures carry it.
		Assert.Equal(3, EngineHost.Tree("ActorUIRoot").Split("Text:\"红队\"").Length);
		foreach (Pet pet in PetManager.GetPetList()) Assert.NotNull(EngineHost.Find("ActorRoot/" + pet.Info.id + "/Model/红队队服"));
	}

	[Fact]
	public void ASurvivalMapBelowItsRankPopsUpElseShowsTheLives()
	{
		alice.MaxLevel = 6;
		// With alice's Level below the space map's requirement the click only shows a notice; once
		// Level is set to 2 on the server, the same click enters.
		Boot();
		Assert.True(Until(() => EngineHost.Find(UI + "LeftBtn") != null && LoginManager.achlistList.Contains(1201)));
		Assert.True(EngineHost.Click(UI + "LeftBtn"));
		Assert.True(EngineHost.Click(UI + "SpaceMap"));
		Assert.True(Until(() => Shows("段位达到白银V及以才能进入")));
		Assert.Equal(EnumStageType.UI, StageManager.stage);

		lock (server.Sync) alice.Level = 2;
		Assert.True(EngineHost.Click(UI + "SpaceMap"));
		Assert.True(Until(() => StageManager.stage == EnumStageType.BATTLE && PetManager.hero != null));
		Assert.Equal(3, BattleModel.Instance.MyInfo.lives);
		// Three lives show as two images and an empty count text; at four the count text "x4"
		// replaces the images.
		Assert.True(Active(HUD + "LifeUI/LifeImg1") && Active(HUD + "LifeUI/LifeImg2"));
		Assert.Equal("", EngineHost.Find(HUD + "LifeUI/Textnum").GetComponent<Text>().text);
		lock (server.Sync) MyBall().Lives = 4;
		Assert.True(Until(() => EngineHost.Find(HUD + "LifeUI/Textnum").GetComponent<Text>().text == "x4"));
		Assert.False(Active(HUD + "LifeUI/LifeImg1") || Active(HUD + "LifeUI/LifeImg2"));
	}

	[Fact]
	public void JoiningAFriendsGameEntersTheirRoom()
	{
		Player bob = server.AddAccount("bob", "pw");
		Room room;
		lock (server.Sync) room = server.NewRoom(1003, BattleModeType.UNLIMIT_TIME, 0);
		using RoomPeer peer = new RoomPeer(server, bob, room);
		Boot();
		Assert.True(Until(() => EngineHost.Find("UIRoot/LoginPanel") != null));
		// Joining by bob's id puts alice in his map 1003 room, whose map type the client sets to
		// MIX.
		FriendsManager.Instance.JoinFriendGame(bob.Id);
		Assert.True(Until(() => alice.Room == room && PetManager.GetPetList().Count == 2));
		Assert.Equal(EnumStageType.BATTLE, StageManager.stage);
		Assert.Equal(MapType.MIX, BattleModel.Instance.mapType);
	}

	[Fact]
	public void TheRoomClampsBallsToItsMapClosesUnknownKeysAndIgnoresDivesThatChangeNothing()
	{
		Player bob = server.AddAccount("bob", "pw"), carol = server.AddAccount("carol", "pw");
		Room room;
		lock (server.Sync) room = server.NewRoom(1001, BattleModeType.TEAM, 0);
		using RoomPeer b = new RoomPeer(server, bob, room), c = new RoomPeer(server, carol, room);
		Assert.Equal(2, b.Scene(s => s.players.Count == 2).players.Count);
		// c=3 players of a team mode room alternate between the two teams.
		Assert.Equal(new uint[] { 1, 2 }, room.Balls.ConvertAll(x => x.Team).ToArray());

		// bob's ball is put 10 inside the right edge and sent moving right; its x must stop at
		// room.Width and stay there after 300 ms.
		lock (server.Sync) room.Balls[0].X = room.Width - 10;
		b.Send(MsgTypeCmd.Move, new MsgMove { angle = 0 });
		Assert.Equal(room.Width, b.Scene(s => s.balls[0].x == room.Width).balls[0].x);
		Frames(300);
		Assert.Equal(room.Width, room.Balls[0].X);

		// Off (no change), on, on again (no change), off: only the two changes are broadcast, so
		// carol reads true then false, and the next on must be the third frame, carrying bob's id.
		b.Send(MsgTypeCmd.UnderWater, new MsgUnderWater { IsOn = false });
		b.Send(MsgTypeCmd.UnderWater, new MsgUnderWater { IsOn = true });
		b.Send(MsgTypeCmd.UnderWater, new MsgUnderWater { IsOn = true });
		b.Send(MsgTypeCmd.UnderWater, new MsgUnderWater { IsOn = false });
		Assert.True(c.Read<MsgS2CUnderWater>(MsgTypeCmd.UnderWater).IsOn);
		Assert.False(c.Read<MsgS2CUnderWater>(MsgTypeCmd.UnderWater).IsOn);
		b.Send(MsgTypeCmd.UnderWater, new MsgUnderWater { IsOn = true });
		MsgS2CUnderWater third = c.Read<MsgS2CUnderWater>(MsgTypeCmd.UnderWater);
		Assert.True(third.IsOn && third.Id == bob.Id);

		using TcpClient stranger = new TcpClient("127.0.0.1", server.RoomPort);
		byte[] login = CmdUtil.Pack((int)MsgTypeCmd.Login, new ReqTeamLogin { Key = "nokey" });
		stranger.GetStream().Write(login, 0, login.Length);
		stranger.GetStream().ReadTimeout = 10000;
		Assert.Equal(0, stranger.GetStream().Read(new byte[16], 0, 16));
		Assert.Equal(2, room.Balls.Count);
	}

	[Fact]
	public void ARelifeOrShowWithAModelMissingFromTheLevelsKeepsTheCreaturesLevel()
	{
		EnterMap("ForestMap");
		Assert.True(Until(() => PetManager.hero != null));
		Pet hero = PetManager.hero;
		// Level 99 and animal 99 have no entry, so the hero keeps level 1's definition and animal
		// 1.
		hero.Show(new MsgPlayerBall { id = hero.Info.id, level = 99, hp = 10 });
		hero.Relife(new MsgS2CRelife { ballId = hero.Info.id, SnapInfo = new BallSnap(), animalid = 99 });
		Assert.Equal(1u, hero.levelDef.id);
		Assert.Equal(1u, hero.Info.animalid);
	}

	[Fact]
	public void AnotherCreatureHiddenByABuffResyncKeepsItsNameHiddenWhenItSurfaces()
	{
		EnterMap("ForestMap");
		Player bob = server.AddAccount("bob", "pw");
		using RoomPeer peer = new RoomPeer(server, bob, alice.Room);
		Assert.True(Until(() => PetManager.GetPetList().Count == 2));
		Pet bobs = PetManager.GetPetList().Find(p => p != PetManager.hero);
		// A buff of type 15 hides bob's name label at once; after a dive and a surfacing the label
		// must still be hidden, so surfacing does not override the buff.
		bobs.UpdateBuffList(new System.Collections.Generic.List<MsgBufItem> { new MsgBufItem { SkillID = 2, buftype = 15 } });
		Assert.False(bobs.ACTORUI.TROOT.activeSelf);
		peer.Send(MsgTypeCmd.UnderWater, new MsgUnderWater { IsOn = true });
		Assert.True(Until(() => bobs.IsInvisible));
		peer.Send(MsgTypeCmd.UnderWater, new MsgUnderWater { IsOn = false });
		Assert.True(Until(() => !bobs.IsInvisible));
		Assert.False(bobs.ACTORUI.TROOT.activeSelf);
	}

	/// <summary>A new run that logs in and clicks the map view (after turning with the button given).</summary>
	void EnterMap(string map, string turn = null)
	{
		Boot();
		Assert.True(Until(() => LoginManager.achlistList.Count > 0 && EngineHost.Find(UI + "RightBtn") != null));
		if (turn != null) Assert.True(EngineHost.Click(UI + turn));
		Assert.True(EngineHost.Click(UI + map));
		// Done once the HUD's joystick exists and the server has put alice in a room.
		Assert.True(Until(() => EngineHost.Find(HUD + "Joystick") != null && alice.Room != null));
	}

	/// <summary>Runs frames for that many milliseconds of loopback traffic.</summary>
	static void Frames(int ms)
	{
		// Counts wall-clock time, not frames, calling RunUntil with a step of one until ms
		// milliseconds have passed.
		Stopwatch watch = Stopwatch.StartNew();
		while (watch.ElapsedMilliseconds < ms) EngineHost.RunUntil(() => false, 1);
	}

	void Boot()
	{
		NewRun(persist, server);
	}

	Ball MyBall()
	{
		lock (server.Sync) return alice.Room.Balls.Find(b => b.Player == alice);
	}

	/// <summary>A second player: a raw room connection, logged in with a key to the room.</summary>
	internal sealed class RoomPeer : IDisposable
	{
		readonly TcpClient client;
		/// <summary>
		/// Bytes read past the last whole frame; passed by ref to ReadFrame so they carry over to
		/// the next read.
		/// </summary>
		byte[] buffer = new byte[0];

		public RoomPeer(Server server, Player p, Room room) : this(server, p, Key(server, p, room))
		{
		}

		/// <summary>Logged in with a key the server gave (c=3, a join or a team start).</summary>
		public RoomPeer(Server server, Player p, string key)
		{
			client = new TcpClient("127.0.0.1", server.RoomPort);
			client.GetStream().ReadTimeout = 10000;
			Send(MsgTypeCmd.Login, new ReqTeamLogin { Key = key, Name = p.Name });
			// Returns only once a scene lists this player, so the login has taken effect.
			Scene(s => s.players.Exists(x => x.Id == p.Id));
		}

		static string Key(Server server, Player p, Room room)
		{
			lock (server.Sync) return server.RoomKey(p, room);
		}

		public void Send(MsgTypeCmd cmd, object body)
		{
			byte[] bytes = CmdUtil.Pack((int)cmd, body);
			client.GetStream().Write(bytes, 0, bytes.Length);
		}

		/// <summary>The next scene that satisfies the condition.</summary>
		public MsgS2CScene Scene(Func<MsgS2CScene, bool> condition)
		{
			Stopwatch watch = Stopwatch.StartNew();
			// Gives up after 10 s of scenes that fail the condition; each read can also block up
			// to the stream's 10 s timeout.
			while (watch.ElapsedMilliseconds < 10000)
			{
				MsgS2CScene scene = Read<MsgS2CScene>(MsgTypeCmd.Scene);
				if (condition(scene)) return scene;
			}
			throw new TimeoutException("no such scene");
		}

		/// <summary>The next frame of that command (earlier ones are skipped).</summary>
		public T Read<T>(MsgTypeCmd cmd)
		{
			return ReadFrame<T>(client, ref buffer, (int)cmd);
		}

		public void Dispose() { client.Close(); }
	}
}
