/*
 * Drives the client's lobby end to end against the in-process server: each test seeds an account,
 * boots a fresh run with Boot, then polls the engine's UI tree by path through Until, Active and
 * Text. A screen counts as requested when its "show" event fires (Boot collects these into shown)
 * or when the log holds that screen's "is not" line, and Asked combines the two. Peer opens a
 * second raw team connection for another player, so invites and team commands can be pushed at the
 * client under test. Server state that the running client also reads is changed only under
 * server.Sync.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using GameServer;
using Protocol.Bussiness;
using UnityEngine;
using UnityEngine.UI;
using usercmd;
using Xunit;
using static GameRun;

/// <summary>
/// The lobby (jobs 5-10): the start logs in and shows LoginPanel; the buttons are clicked by path,
/// the server stand-in runs in-process on loopback ports.
/// </summary>
public class LobbyTests : GameTest
{
	/// <summary>
	/// Filled by the "show" listener that Boot adds; xUnit builds a new test instance per test, so
	/// each test starts with an empty list.
	/// </summary>
	readonly List<ModuleType> shown = new List<ModuleType>();
	/// <summary>
	/// Text always puts this prefix before its path, and Active does so unless the path starts with
	/// TopUIRoot, so most paths in these tests are relative to ModeUI.
	/// </summary>
	const string UI = "UIRoot/LoginPanel/ModeUI/";

	[Fact]
	public void LobbyShowsTheAccountNameRankMapsAndBalancesFromTheServer()
	{
		Player alice = Alice();
		// The rank Score text shows HideScores (57), not Scores, and TopScores keyed by map 1001
		// is what ForestMap's Score text shows (345).
		alice.Level = 3; alice.Scores = 2; alice.HideScores = 57; alice.JiangGuo = 120; alice.MushRoom = 7;
		alice.TopScores[1001] = 345;
		alice.Icons = new List<uint> { 1, 2, 9 };
		// The name input is filled from this locally saved name, not from the server account.
		PlayerPrefs.SetString(LoginManager.LOCAL_NAME, "小明");
		Boot();
		// The asserts after this read without waiting, so this condition waits for values that are
		// still arriving after login.
		Assert.True(Until(() => LoginManager.mushRoom.Value == 7 && Text("ForestMap/Score") == "345"));
		Assert.Equal("alice", Text("visitor/accountTxt"));
		Assert.Equal("小明", EngineHost.Find(UI + "namebg/nameTxt").GetComponent<InputField>().text);
		Assert.Equal("版本号:" + VersionManager.localVersion, Text("txtVersion"));
		// The rank name is looked up in RankConf by the seeded Level 3.
		Assert.Equal(RankConf.GetRankConf(3).name, Text("visitor/Rank/RankName"));
		Assert.Equal("57", Text("visitor/Rank/Score"));
		Assert.True(Active("visitor/Rank/Star (1)/Light") && !Active("visitor/Rank/Star (2)/Light"));
		Assert.Equal(120u, LoginManager.jiangguo.Value);
		// The icon list is waited for on its own and then compared in order with the seeded 1, 2,
		// 9.
		Assert.True(Until(() => LoginManager.activedHeadIconList.Count == 3));
		Assert.Equal(new List<uint> { 1, 2, 9 }, LoginManager.activedHeadIconList);
		// Level 3 opened the maps up to unlock level 3: the right neighbour is open and new, the left locked.
		Assert.True(Until(() => LoginManager.achlistList.Contains(1004)));
		// ForestMap is the map the lobby opens on, and for this account it is unlocked and badged
		// as new.
		Assert.True(Active("ForestMap") && !Active("ForestMap/Lock") && Active("ForestMap/New"));
		Assert.True(Active("RightBtn/New") && !Active("LeftBtn/New"));
	}

	[Fact]
	public void NameChangesByTheRandomButtonOrByTypingAndTheTeamServerLearnsIt()
	{
		Player alice = Alice();
		Boot();
		// The lobby is built only after login, so the test waits for the button before clicking
		// it.
		Assert.True(Until(() => EngineHost.Find(UI + "refreshNameBtn") != null));
		Assert.True(EngineHost.Click(UI + "refreshNameBtn"));
		// The random button writes its name into the input, and that name must then reach both the
		// server and PlayerPrefs.
		string random = EngineHost.Find(UI + "namebg/nameTxt").GetComponent<InputField>().text;
		Assert.True(Until(() => alice.Name == random));
		Assert.Equal(random, PlayerPrefs.GetString(LoginManager.LOCAL_NAME));

		Assert.True(EngineHost.Type(UI + "namebg/nameTxt", "阿狸"));
		Assert.True(Until(() => alice.Name == "阿狸"));
		// An empty name is refused with a popup.
		Assert.True(EngineHost.Type(UI + "namebg/nameTxt", ""));
		Assert.True(Shows("昵称不能为空"));
		// A name the client refuses shows the sensitive-word popup, and the input and saved name
		// go back to the last accepted value.
		Assert.True(EngineHost.Type(UI + "namebg/nameTxt", "大笨蛋"));
		Assert.True(Shows("请不要在昵称中输入敏感的词汇哦!"));
		Assert.Equal("阿狸", EngineHost.Find(UI + "namebg/nameTxt").GetComponent<InputField>().text);
		Assert.Equal("阿狸", PlayerPrefs.GetString(LoginManager.LOCAL_NAME));
		// Runs a fixed 10 steps (the condition is never met) so that a refused name would have had
		// time to reach the server before the check below.
		EngineHost.RunUntil(() => false, 10);
		Assert.Equal("阿狸", alice.Name);
	}

	[Fact]
	public void MapsTurnWithWrapAroundAndAnOpenMapGoesIntoAMatch()
	{
		Alice();
		Boot();
		// The map list fills after login; the arrows and map buttons are only clicked after that.
		Assert.True(Until(() => LoginManager.achlistList.Count > 0));
		// LeftBtn from the first map wraps around to the last entry of the unlock config.
		string last = MapUnlockConfig.mapUnlockDefList[MapUnlockConfig.mapUnlockDefList.Count - 1].uiTabName;
		bool roomAsked = false;
		// The room error event is one of two signs that a room was asked for; the final Until also
		// accepts the stage leaving UI.
		LoginManager.AddEventListener("loginRoomError", e => roomAsked = true);

		Assert.True(EngineHost.Click(UI + "LeftBtn"));
		// The background switches with the map, so the last map shows SpaceBg instead of ForestBg.
		Assert.True(Active(last) && !Active("ForestMap") && Active("SpaceBg") && !Active("ForestBg"));
		Assert.True(Active(last + "/Lock"));
		Assert.True(EngineHost.Click(UI + last));
		// A locked map asks for no room; 10 steps pass with roomAsked still false.
		Assert.False(EngineHost.RunUntil(() => roomAsked, 10));
		// Two clicks to the right from the last map wrap to ForestMap and then move on to
		// ForestTimeMap.
		Assert.True(EngineHost.Click(UI + "RightBtn"));
		Assert.True(EngineHost.Click(UI + "RightBtn"));
		Assert.True(Active("ForestTimeMap") && !Active("ForestMap") && Active("ForestTimeBg"));
		Assert.True(EngineHost.Click(UI + "LeftBtn"));
		Assert.True(Active("ForestMap"));

		Assert.True(EngineHost.Click(UI + "ForestMap"));
		// Map id and mode are set at once by the click, so they are checked without Until.
		Assert.Equal(1001u, BattleModel.Instance.mapID);
		Assert.Equal(BattleModeType.UNLIMIT_TIME, BattleModel.Instance.battleMode);
		// The room itself is the battle's: the request is answered, one way or the other.
		Assert.True(Until(() => roomAsked || StageManager.stage != EnumStageType.UI));
	}

	[Fact]
	public void EachLobbyButtonAsksForItsScreen()
	{
		Player alice = Alice();
		// With today's sign date present there is no sign-in request at login, so
		// Asked(SIGN_PANELl) stays false until BtnSign is clicked.
		alice.SignDates.Add(server.Now.Date);
		Boot();
		// Waits for a log line the login-time flow writes, so that screens it requests on its own
		// are out of the way before the clicks.
		Assert.True(Until(() => Logged("奖励:")));
		// Each button path, relative to ModeUI, is paired with the screen type its click must
		// request.
		var buttons = new (string, ModuleType)[]
		{
			("BtnShop", ModuleType.SHOPUI), ("BtnRank", ModuleType.GLOBALRANKUI), ("ButtonGroup/BtnShare", ModuleType.SHARE_PANEL),
			("ButtonGroup/BtnSign", ModuleType.SIGN_PANELl), ("ButtonGroup/BtnVehicle", ModuleType.VEHICLE_PANEL),
			("ButtonGroup/BtnContact", ModuleType.USER_FEEDBACK_PANEL), ("ButtonGroup/BtnHelp", ModuleType.HELPER),
			("ButtonGroup/BtnAddfirends", ModuleType.FRIEND_FINDPLAYER), ("ButtonGroup/BtnSetting", ModuleType.GAMESETTING_PANEL),
			("ButtonGroup/BtnGameTrack", ModuleType.GAMETRACK), ("ButtonGroup/BtnSurvey", ModuleType.SURVEY_PANEL),
			("TeamBtn", ModuleType.Team_Panel), ("BtnSurvival", ModuleType.SURVIVAL_ENTER_PANEL), ("visitor", ModuleType.PROFILE_PANEL),
		};
		foreach (var (button, type) in buttons)
		{
			// Checking first that the screen was not asked yet proves that this click, and not
			// anything earlier, caused the request; the button path is the failure message.
			Assert.False(Asked(type), button);
			Assert.True(EngineHost.Click(UI + button));
			Assert.True(Until(() => Asked(type)), button);
		}
		// With no activity data loaded, the activity button shows a popup instead of opening its
		// panel.
		Assert.True(EngineHost.Click(UI + "ButtonGroup/BtnActivity"));
		Assert.True(Shows("活动暂未开启"));
		Assert.False(Asked(ModuleType.TEAM_ACTIVITY_PANEL));
	}

	[Fact]
	public void RedPointPushesBadgeTheirButtonsAndTheFirstSignOneAsksForSignIn()
	{
		Player alice = Alice();
		// One new track is enough to badge the GameTrack button.
		alice.NewTracks = 1;
		// The activity id comes from the config file, and a Progress of 999 is what badges the
		// activity button.
		uint activity = ActivityConfigIds()[0];
		alice.Activities.Add(new RetActivityInfos.ActiviInfo { Id = activity, Progress = 999 });
		Boot();
		// Without a sign date for today the sign button is badged and, on the first such push, the
		// sign screen is asked for automatically.
		Assert.True(Until(() => Active("ButtonGroup/BtnSign/RedPoint")));
		Assert.True(Until(() => Asked(ModuleType.SIGN_PANELl)));
		Assert.True(Active("ButtonGroup/BtnGameTrack/RedPoint") && Active("ButtonGroup/BtnActivity/RedPoint"));
		// Before any ticket, the survival red point is not in the tree at all, not just hidden.
		Assert.Null(EngineHost.Find(UI + "BtnSurvival/RedPoint"));
		// Waits for the activity data, since without it the activity button only shows a popup.
		Assert.True(Until(() => SingletonBase<TeamActivityModel>.Ins.HasData));
		Assert.True(EngineHost.Click(UI + "ButtonGroup/BtnActivity"));
		Assert.True(Asked(ModuleType.TEAM_ACTIVITY_PANEL));

		// The server reads this player from its own threads, so the change and the push are made
		// under server.Sync.
		lock (server.Sync)
		{
			alice.SignDates.Add(server.Now.Date);
			alice.Tickets = 1;
			server.PushRedPoints(alice);
		}
		// Signing today clears the sign badge, and one ticket badges the survival button.
		Assert.True(Until(() => Active("BtnSurvival/RedPoint") && !Active("ButtonGroup/BtnSign/RedPoint")));
		lock (server.Sync)
		{
			alice.SignDates.Clear();
			server.PushRedPoints(alice);
		}
		Assert.True(Until(() => Active("ButtonGroup/BtnSign/RedPoint")));
		// Each request ends up either as a show event or as a log line, so adding both counts
		// gives the total; after two sign pushes the sign screen must still have been asked for
		// exactly once.
		Assert.Equal(1, Count("the screen " + ModuleType.SIGN_PANELl + " is not") + shown.FindAll(t => t == ModuleType.SIGN_PANELl).Count);
	}

	[Fact]
	public void AnInviteFromAnotherPlayerShowsTheAlertAndAcceptingJoinsTheirTeam()
	{
		Player alice = Alice();
		alice.SignDates.Add(server.Now.Date);
		// Bob is the second player who invites alice through Peer.
		Player bob = server.AddAccount("bob", "pw");
		Boot();
		Assert.True(Until(() => Logged("奖励:")));
		using Peer peer = new Peer(server, bob);
		// The alert is instantiated under TopUIRoot with "(Clone)" twice in its name, so the path
		// includes both.
		const string alert = "TopUIRoot/TeamInviteAlertUI(Clone)(Clone)/";

		peer.Send(TeamCmd.TeamInvite, Invite(alice));
		Assert.True(Until(() => Shows(bob.Name + "邀请你加入队伍")));
		// Cancelling closes the alert without joining.
		Assert.True(EngineHost.Click(alert + "Btns/BtnCancel"));
		Assert.True(Until(() => EngineHost.Find(alert) == null));

		peer.Send(TeamCmd.TeamInvite, Invite(alice));
		Assert.True(Until(() => Shows("邀请你加入队伍")));
		// Runs 15 * 30 + 10 = 460 steps with no answer, so the alert can lapse on its own; alice
		// must still have no team.
		EngineHost.RunUntil(() => false, 15 * 30 + 10);
		Assert.False(Shows("邀请你加入队伍"));
		Assert.Null(alice.Team);

		peer.Send(TeamCmd.TeamInvite, Invite(alice));
		Assert.True(Until(() => Shows("邀请你加入队伍")));
		// Confirming joins bob's team and requests the team screen.
		Assert.True(EngineHost.Click(alert + "Btns/BtnConfirm"));
		Assert.True(Until(() => Asked(ModuleType.Team_Panel) && EngineHost.Find(alert) == null));
		Assert.Same(bob.Team, alice.Team);
		// Read skips other frames until an InviteList frame arrives; it lists both members.
		Assert.Equal(2, peer.Read<RetTeamInviteList>(TeamCmd.InviteList).Players.Count);

		// An invite whose team is gone when it is accepted: the team server's error shows.
		peer.Send(TeamCmd.TeamInvite, Invite(alice));
		Assert.True(Until(() => Shows("邀请你加入队伍")));
		// Bob disbands the team while alice's invite alert is still open; confirming it afterwards
		// shows the team server's error.
		peer.Send(TeamCmd.DissTeam, null);
		Assert.True(Until(() => Shows("队伍已解散") && alice.Team == null));
		Assert.True(EngineHost.Click(alert + "Btns/BtnConfirm"));
		Assert.True(Until(() => Shows("目标队伍已解散，请加入其他队伍")));

		// The leader starts (the lobby hides): the team match's room is entered.
		peer.Send(TeamCmd.TeamInvite, Invite(alice));
		Assert.True(Until(() => Shows("邀请你加入队伍")));
		Assert.True(EngineHost.Click(alert + "Btns/BtnConfirm"));
		Assert.True(Until(() => alice.Team != null && alice.Team == bob.Team));
		// StartGame from the leader moves the client into the team battle on the default team map.
		peer.Send(TeamCmd.StartGame, null);
		Assert.True(Until(() => StageManager.stage == EnumStageType.TEAM_BATTLE));
		Assert.Equal(LoginManager.defaultTeamBattleMapId, BattleModel.Instance.mapID);
	}

	[Fact]
	public void LoginTimeChecksOfferTheRejoinsTheSeasonResetAndTheMatchReward()
	{
		Player alice = Alice();
		alice.SignDates.Add(server.Now.Date);
		// A team room that ends 90 seconds from now is what the reconnect offer is built on.
		alice.TeamRoomId = 7; alice.TeamRoomEnd = DateTime.Now.AddSeconds(90);
		alice.SurvivalScene = 1201; alice.SurvivalEnd = DateTime.Now.AddSeconds(60);
		// A season change with Level 5 resets the level to 3 at login.
		alice.Season = 1; server.Season = 2; alice.Level = 5; alice.JiangGuo = 0;
		alice.RewardItems = 30; alice.RewardLeft = 70;
		Boot();
		Assert.True(Until(() => Asked(ModuleType.RANKSTAR_PANEL) && Asked(ModuleType.BATTLE_RECONNECT_PANEL) && Asked(ModuleType.REWARD_PANEL)));
		Assert.Equal(3u, LoginManager.playerRankLv);
		Assert.Equal(3u, alice.Level);
		// JiangGuo started at 0, so 80 is the 30 reward items plus 50 more granted during login.
		Assert.Equal(30u + 50u, alice.JiangGuo);
		Assert.Equal(70u, BattleModel.Instance.leftRewardMoney);

		// The reconnect alert's "one" part must be active before its button is clicked.
		Assert.True(Until(() => EngineHost.Find(Reconnect + "one/SuretBtn") != null && Active(Reconnect + "one")));
		Assert.True(EngineHost.Click(Reconnect + "one/SuretBtn"));
		Assert.True(Until(() => StageManager.stage == EnumStageType.TEAM_BATTLE));
	}

	/// <summary>
	/// Starts with TopUIRoot, so Active uses it unchanged.
	/// </summary>
	const string Reconnect = "TopUIRoot/TeamReconnectAlertUI(Clone)(Clone)/";

	/// <summary>
	/// Saving the credentials in persist makes the boot log in as alice; without them the first run
	/// logs in as a new guest.
	/// </summary>
	Player Alice()
	{
		Player alice = server.AddAccount("alice", "pw");
		SavedAccount(persist, "alice", "pw");
		return alice;
	}

	/// <summary>
	/// An invite request that names only the invited player.
	/// </summary>
	static ReqTeamInvite Invite(Player p)
	{
		ReqTeamInvite req = new ReqTeamInvite();
		req.Ids.Add(p.Id);
		return req;
	}

	static List<uint> ActivityConfigIds()
	{
		// Parse must come before GetActivityList; the file is read from Resources/Config under the
		// test's base directory, and ids are returned in config order.
		ActivityConfig.Parse(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "Config", "Activity.bytes")));
		return ActivityConfig.GetActivityList().ConvertAll(d => d.id);
	}

	bool Asked(ModuleType type)
	{
		// Screens that could not open still count, through their "is not" log line.
		return shown.Contains(type) || Logged("the screen " + type + " is not");
	}

	bool Logged(string text)
	{
		return Count(text) > 0;
	}

	int Count(string text)
	{
		// Splitting the whole log on the text gives occurrences plus one pieces, e.g. "xAyAz"
		// split on "A" gives 3 pieces, so 2; the log is read under lock(log).
		lock (log) return log.ToString().Split(text).Length - 1;
	}

	static string Text(string path)
	{
		// The path is relative to ModeUI; unlike Active there is no TopUIRoot case and no null
		// check.
		return EngineHost.Find(UI + path).GetComponent<Text>().text;
	}

	static bool Active(string path)
	{
		// activeInHierarchy makes an object under a hidden parent count as inactive, and a missing
		// object counts as inactive too.
		GameObject go = EngineHost.Find(path.StartsWith("TopUIRoot") ? path : UI + path);
		return go != null && go.activeInHierarchy;
	}

	/// <summary>A new run of the program that notes the screens it asks for.</summary>
	void Boot()
	{
		// A new run reuses the persist folder and the server, so saved accounts and server state
		// carry over.
		NewRun(persist, server);
		// The listener is added after NewRun so it hears this run's screens; shown is not cleared,
		// so a second Boot would keep the earlier run's entries.
		ModuleManager.AddEventListener("show", e => shown.Add((ModuleType)e.EventObj));
	}

	/// <summary>A second player: a raw team server connection speaking the game's codec.</summary>
	internal sealed class Peer : IDisposable
	{
		/// <summary>
		/// One socket to the server's team port, open from the constructor until Dispose.
		/// </summary>
		readonly TcpClient client;
		/// <summary>
		/// Holds received bytes not yet consumed by a frame; ReadFrame grows and trims it by ref
		/// across calls.
		/// </summary>
		byte[] buffer = new byte[0];

		public Peer(Server server, Player p)
		{
			// A fresh token is registered as the gate key for this player under server.Sync, and
			// the team login then presents it.
			string key = Server.NewToken();
			lock (server.Sync) server.GateKeys[key] = p;
			client = new TcpClient("127.0.0.1", server.TeamPort);
			// A ten-second read timeout makes a missing reply fail the test instead of hanging it.
			client.GetStream().ReadTimeout = 10000;
			Send(TeamCmd.Login, new ReqTeamLogin { Key = key });
			// Waits for the login reply, so commands sent later reach a logged-in session.
			Read<ReqTeamLogin>(TeamCmd.Login);
		}

		public void Send(TeamCmd cmd, object body)
		{
			// CmdUtil.Pack frames the command number with its body; the tests pass a null body for
			// DissTeam and StartGame.
			byte[] bytes = CmdUtil.Pack((int)cmd, body);
			client.GetStream().Write(bytes, 0, bytes.Length);
		}

		/// <summary>The next frame of that command (earlier ones are skipped).</summary>
		public T Read<T>(TeamCmd cmd)
		{
			return ReadFrame<T>(client, ref buffer, (int)cmd);
		}

		public void Dispose() { client.Close(); }
	}
}
