/*
 * Tests of the team panel that drive the booted game by hierarchy paths through EngineHost, while
 * the in-process server holds the accounts, teams and rooms. The constructor saves alice's
 * account, and OpenTeam boots a run that logs her in and opens the panel. Bob and the others act
 * through raw team connections (Peer) that send requests and read the frames the server pushes, or
 * through server state changed under server.Sync. Assertions wait with Until, which runs frames
 * and fails after 10 s, and most of them check the member count in the heading that Title reads.
 */
using System;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using usercmd;
using Xunit;
using static GameRun;
using Peer = LobbyTests.Peer;

/// <summary>
/// The team panel (job 23): the lobby's team button, the panel's tabs, slots and buttons clicked by
/// path; other players are raw team connections (Peer) or server state.
/// </summary>
public class TeamTests : GameTest
{
	/// <summary>
	/// Paths are built by concatenation: Slot + "(1)/Other" is
	/// "UIRoot/TeamPanel/TeamSelf/TeamGroup/Player (1)/Other", the second member slot as another
	/// player sees it.
	/// </summary>
	const string P = "UIRoot/TeamPanel/", Self = P + "TeamSelf/", Slot = Self + "TeamGroup/Player ";
	/// <summary>
	/// The confirm buttons of the shared alert and of the team invite alert, clicked to answer
	/// prompts.
	/// </summary>
	const string Alert = "TopUIRoot/AlertUI/Btns/BtnConfirm", Invite = "TopUIRoot/TeamInviteAlertUI(Clone)(Clone)/Btns/BtnConfirm";
	readonly Player alice, bob;

	/// <summary>
	/// Runs before each fact. SavedAccount writes alice's login and the tutorial flag into the
	/// test's own persistent folder, so every later NewRun logs her straight into the lobby.
	/// </summary>
	public TeamTests()
	{
		alice = server.AddAccount("alice", "pw");
		bob = server.AddAccount("bob", "pw");
		SavedAccount(persist, alice.Account, "pw");
	}

	[Fact]
	public void TheLeaderInvitesAFriendWhoJoinsAndStartSendsTheTeamIntoTheMatch()
	{
		Player carol = server.AddAccount("carol", "pw");
		// Server players are changed under server.Sync, the lock the in-process server shares.
		// Carol gets a team room that ends in 60 s, which counts as a friend in a match.
		lock (server.Sync)
		{
			alice.Follows.Add(bob.Id);
			alice.Follows.Add(carol.Id);
			carol.TeamRoomId = 9;
			carol.TeamRoomEnd = DateTime.Now.AddSeconds(60);
		}
		OpenTeam();
		using Peer peer = new Peer(server, bob), playing = new Peer(server, carol);
		Assert.True(EngineHost.Click(Self + "InviteBtn"));
		const string Row = "UIRoot/TeamInvitePanel/ScrollRect/Viewport/Content/Item ";
		// Waiting for the second row means both followed friends are listed.
		Assert.True(Until(() => Active(Row + "(1)")));
		// The row order is not fixed, so bob's row is found by its name and carol's is the other
		// one. For example, if Item (0) reads bob, then b is "(0)" and c is "(1)".
		string b = EngineHost.Find(Row + "(0)/Name").GetComponent<Text>().text == bob.Account ? "(0)" : "(1)", c = b == "(0)" ? "(1)" : "(0)";
		// A friend in a match cannot be chosen.
		Assert.False(Active(Row + c + "/SelectBtn"));
		Assert.True(EngineHost.Toggle(Row + b + "/SelectBtn", true));
		Assert.True(EngineHost.Click("UIRoot/TeamInvitePanel/InviteBtn"));
		Assert.False(Active("UIRoot/TeamInvitePanel"));
		// Bob's raw connection must receive the invite with alice as its leader.
		Assert.Equal(alice.Id, peer.Read<RetTeamInvite>(TeamCmd.TeamInvite).LeaderId);
		// Bob answers the invite by asking to join alice's team directly.
		Join(peer, alice);
		Assert.True(Until(() => Shows(bob.Account + "加入了队伍") && Active(Slot + "(1)/Other")));
		// The leader's Start: every member gets the match's room.
		Assert.True(EngineHost.Click(Self + "StartMatchBtn"));
		Assert.True(Until(() => StageManager.stage == EnumStageType.TEAM_BATTLE));
		Assert.Equal(BattleModeType.TEAM, BattleModel.Instance.battleMode);
		Assert.NotEmpty(peer.Read<RetStartGame>(TeamCmd.StartGame).Key);
		// A room connection reaching the server shows the match started for the team.
		Assert.True(Until(() => { lock (server.Sync) return server.RoomConns.Count > 0; }));
		Assert.Equal(bob.TeamRoomId, alice.TeamRoomId);
		// The battle's stage closes the panel; after the match, TeamBtn shows the team anew.
		Assert.True(Until(() => EngineHost.Find(P) == null && Active("UIRoot/BattleUI")));
		Assert.True(Until(() => alice.Room != null));
		// Ending the server room now is what brings up the battle result.
		lock (server.Sync) alice.Room.End = DateTime.Now;
		Assert.True(Until(() => Active("UIRoot/BattleUI/BattleResultUI")));
		EngineHost.Tick(0.03f);
		Assert.True(EngineHost.Click("UIRoot/BattleUI/BattleResultUI/BtnBack"));
		Assert.True(Until(() => Active("UIRoot/LoginPanel/ModeUI/TeamBtn")));
		Assert.True(EngineHost.Click("UIRoot/LoginPanel/ModeUI/TeamBtn"));
		// The heading reads account, team and count out of five, so "(2/5)" means bob is still in
		// the team after the match.
		Assert.True(Until(() => Title() == alice.Account + "的队伍(2/5)" && Active(Slot + "(1)/Other")));
	}

	[Fact]
	public void KickLeaveAndDissolveTellEachSide()
	{
		OpenTeam();
		using Peer peer = new Peer(server, bob);
		Join(peer, alice);
		Assert.True(Until(() => Shows(bob.Account + "加入了队伍") && Title() == alice.Account + "的队伍(2/5)"));
		// The leader kicks after a confirm; the kicked player alone hears it.
		Assert.True(EngineHost.Click(Slot + "(1)/Other/FireBtn"));
		// The kick waits for this prompt, and Alert confirms it.
		Assert.True(Shows("是否确认将“" + bob.Account + "”移出队伍"));
		Assert.True(EngineHost.Click(Alert));
		Assert.True(Until(() => Title() == alice.Account + "的队伍(1/5)" && bob.Team == null));
		Assert.Equal(bob.Id, peer.Read<RetTeamKickUser>(TeamCmd.TeamKickUser).Id);
		// A kick of another member reaching the leader leaves her panel and team as they are.
		server.TeamConnOf(alice).Send(TeamCmd.TeamKickUser, new RetTeamKickUser { Id = bob.Id });
		// A member leaving is told to the leader (once the kick's notice is gone).
		Join(peer, alice);
		Assert.True(Until(() => Title() == alice.Account + "的队伍(2/5)"));
		// Frames pass until no leave notice remains on screen, so the next Shows check can only
		// match bob's fresh leave.
		Assert.True(EngineHost.RunUntil(() => !Shows("离开了队伍"), 60));
		// A leave request has no body.
		peer.Send(TeamCmd.LeaveTeam, null);
		Assert.True(Until(() => Shows(bob.Account + "离开了队伍") && Title() == alice.Account + "的队伍(1/5)"));
		// Closing with a teammate dissolves after the prompt; the member hears it.
		Join(peer, alice);
		Assert.True(Until(() => Title() == alice.Account + "的队伍(2/5)"));
		Assert.True(EngineHost.Click(P + "BtnClose"));
		Assert.True(Shows("确定解散队伍么？"));
		Assert.True(EngineHost.Click(Alert));
		Assert.True(Until(() => alice.Team == null && bob.Team == null && EngineHost.Find(P) == null));
		// Reading the dissolve frame fails with IOException if bob's connection was closed
		// instead.
		peer.Read<RetDissolveTeam>(TeamCmd.DissTeam);

		// As a member (by invite): Start is the leader's; a kick closes the panel.
		peer.Send(TeamCmd.CreateTeam, null);
		// Bob now leads, and alice joins him as a member.
		InviteAccepted(peer);
		Assert.True(EngineHost.Click(Self + "StartMatchBtn"));
		// The condition never holds, so this only lets frames pass for the refusal to show.
		EngineHost.RunUntil(() => false, 10);
		// Splitting on the refusal text gives two parts, so it is on screen exactly once.
		Assert.Equal(2, EngineHost.Tree().Split("只有队长才能点开始游戏").Length);
		// As leader, bob kicks alice.
		peer.Send(TeamCmd.TeamKickUser, new ReqTeamKickUser { Id = alice.Id });
		Assert.True(Until(() => Shows("你已被队长移出队伍") && EngineHost.Find(P) == null));
		// Closing as a member leaves after the prompt.
		InviteAccepted(peer);
		Assert.True(EngineHost.Click(P + "BtnClose"));
		Assert.True(Shows("确定离开队伍么？"));
		Assert.True(EngineHost.Click(Alert));
		Assert.True(Until(() => alice.Team == null && EngineHost.Find(P) == null));
		// With alice gone, bob is alone in his team.
		Assert.Single(bob.Team.Members);
	}

	[Fact]
	public void TheWaitingListShowsOpenTeamsAndJoinMovesThePlayer()
	{
		// Carol's team is open and erin's is closed, so only carol's should be listed.
		Player carol = Lead("carol", true), erin = Lead("erin", false);
		OpenTeam();
		// The sync toggle is on until chosen otherwise: saved and sent.
		Assert.True(Until(() => alice.Team.Open && PlayerPrefs.GetInt("SelfTeamViewAllEnjoy") == 2));
		// Off saves 1 and closes the team, while on saved 2 and opened it.
		Assert.True(EngineHost.Toggle(Self + "AllEnjoy", false));
		Assert.True(Until(() => !alice.Team.Open && PlayerPrefs.GetInt("SelfTeamViewAllEnjoy") == 1));
		Assert.True(EngineHost.Toggle(Self + "AllEnjoy", true));
		Assert.True(Until(() => alice.Team.Open));
		Assert.True(EngineHost.Click(P + "ToggleGroup/TeamListBtn"));
		Assert.True(Until(() => Shows(carol.Account + "的队伍")));
		Assert.False(Shows(erin.Account + "的队伍") || Shows(alice.Account + "的队伍"));
		// An inactive second row means the list holds carol's team alone.
		Assert.False(Active(P + "TeamList/TeamGroup/Team (1)"));
		// Alone, Join moves the player at once, back on the my-team tab.
		Assert.True(EngineHost.Click(P + "TeamList/TeamGroup/Team (0)/JoinBtn"));
		Assert.True(Until(() => alice.Team == carol.Team && Title() == carol.Account + "的队伍(2/5)" && Active(Self)));
		Assert.False(Active(P + "TeamList"));
		// With teammates, after the prompt.
		Player frank = Lead("frank", true);
		Assert.True(EngineHost.Click(P + "ToggleGroup/TeamListBtn"));
		Assert.True(Until(() => Shows(frank.Account + "的队伍")));
		// The team alice is now in is left out of the list.
		Assert.False(Shows(carol.Account + "的队伍"));
		Assert.True(EngineHost.Click(P + "TeamList/TeamGroup/Team (0)/JoinBtn"));
		// Alice has a teammate now, so Join asks before leaving.
		Assert.True(Shows("确定离开队伍么？"));
		// The question can be declined.
		Assert.True(EngineHost.Click("TopUIRoot/AlertUI/Btns/BtnCancel"));
		// Cancel left her in carol's team, and Join is clicked again.
		Assert.True(alice.Team == carol.Team && EngineHost.Click(P + "TeamList/TeamGroup/Team (0)/JoinBtn"));
		Assert.True(EngineHost.Click(Alert));
		Assert.True(Until(() => alice.Team == frank.Team && Title() == frank.Account + "的队伍(2/5)"));

	}

	[Fact]
	public void AnInviteWithThePanelInAsksALeaderWithTeammatesAndKnowsTheOwnTeam()
	{
		Player dave = server.AddAccount("dave", "pw");
		OpenTeam();
		using Peer peer = new Peer(server, bob), mate = new Peer(server, dave);
		// Dave joins alice's team, so she leads a team with a teammate when bob's invite comes.
		Join(mate, alice);
		Assert.True(Until(() => Title() == alice.Account + "的队伍(2/5)"));
		peer.Send(TeamCmd.CreateTeam, null);
		peer.Send(TeamCmd.TeamInvite, new ReqTeamInvite { Ids = { alice.Id } });
		Assert.True(Until(() => Shows("邀请你加入队伍")));
		Assert.True(EngineHost.Click(Invite));
		// A leader with teammates is asked to dissolve before joining.
		Assert.True(Shows("确定解散队伍么？"));
		Assert.True(EngineHost.Click(Alert));
		Assert.True(Until(() => alice.Team == bob.Team && Title() == bob.Account + "的队伍(2/5)"));
		// Dave is left leading the team alice left.
		Assert.Same(dave, dave.Team.Leader);
		// An invite from one's own leader.
		peer.Send(TeamCmd.TeamInvite, new ReqTeamInvite { Ids = { alice.Id } });
		Assert.True(Until(() => Shows("邀请你加入队伍")));
		Assert.True(EngineHost.Click(Invite));
		// Bob's second invite comes from alice's own leader, which gets this answer instead of a
		// join.
		Assert.True(Shows("已在当前队伍中"));
	}

	[Fact]
	public void AnInviteAlertShownFromAnotherOnesButtonStaysOpen()
	{
		NewRun(persist, server);
		Assert.True(Until(() => Active("UIRoot/LoginPanel/ModeUI/TeamBtn")));
		// Confirming the first alert runs its callback, which shows a second invite alert from
		// another player.
		TeamInviteAlert.ShowTeamInviteAlert("甲邀请你加入队伍", () => TeamInviteAlert.ShowTeamInviteAlert("乙邀请你加入队伍", null, EnumAlertStyle.DOUBLE), EnumAlertStyle.DOUBLE);
		Assert.True(EngineHost.Click(Invite));
		// One frame passes, and the second alert must still be open on the same button path.
		EngineHost.Tick(0.03f);
		Assert.True(Shows("乙邀请你加入队伍") && Active(Invite));
	}

	[Fact]
	public void TheSelfSlotRenamesRefusingEmptyAndDirtyNames()
	{
		OpenTeam();
		string field = Slot + "(0)/Self/NameInputField/InputField", name = alice.Name;
		// An empty name is refused.
		Assert.True(EngineHost.Type(field, ""));
		Assert.True(Shows("昵称不能为空"));
		Assert.True(EngineHost.Type(field, "大笨蛋"));
		Assert.True(Shows("请不要在昵称中输入敏感的词汇哦!"));
		// A refused name puts the login name back into the field.
		Assert.Equal(LoginManager.Name, EngineHost.Find(field).GetComponent<InputField>().text);
		Assert.True(EngineHost.Type(field, "阿狸"));
		// A valid name reaches the server and the lobby's name field.
		Assert.True(Until(() => alice.Name == "阿狸" && EngineHost.Find("UIRoot/LoginPanel/ModeUI/namebg/nameTxt").GetComponent<InputField>().text == "阿狸"));
		Assert.Equal("阿狸", PlayerPrefs.GetString(LoginManager.LOCAL_NAME));
	}

	/// <summary>Boots as alice and opens the team panel from the lobby: she leads her new team.</summary>
	void OpenTeam()
	{
		NewRun(persist, server);
		Assert.True(Until(() => Active("UIRoot/LoginPanel/ModeUI/TeamBtn")));
		Assert.True(EngineHost.Click("UIRoot/LoginPanel/ModeUI/TeamBtn"));
		// The heading uses the logged-in account, with one member of five.
		Assert.True(Until(() => Title() == LoginManager.Account + "的队伍(1/5)" && Active(Slot + "(0)/Self")));
		Assert.Same(alice, alice.Team.Leader);
	}

	void InviteAccepted(Peer peer)
	{
		peer.Send(TeamCmd.TeamInvite, new ReqTeamInvite { Ids = { alice.Id } });
		Assert.True(Until(() => Shows("邀请你加入队伍")));
		Assert.True(EngineHost.Click(Invite));
		// Alice takes slot (1), where her own slot shows as Self.
		Assert.True(Until(() => Title() == bob.Account + "的队伍(2/5)" && Active(Slot + "(1)/Self")));
	}

	static void Join(Peer peer, Player leader)
	{
		peer.Send(TeamCmd.JoinUserTeam, new ReqJoinUserTeam { LeaderId = leader.Id });
	}

	Player Lead(string account, bool open)
	{
		Player p = server.AddAccount(account, "pw");
		// The team is set on the server directly, with no client connection behind it.
		lock (server.Sync) p.Team = new Team { Leader = p, Members = { p }, Open = open };
		return p;
	}

	static string Title()
	{
		GameObject go = EngineHost.Find(Self + "TeamName");
		// A missing or inactive heading gives null, so conditions in Until compare false instead
		// of throwing.
		return go != null && go.activeInHierarchy ? go.GetComponent<Text>().text : null;
	}
}
