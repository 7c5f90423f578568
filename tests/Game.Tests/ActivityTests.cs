/*
 * Tests for the team activity panel against an in-process game server: each test seeds alice's
 * activity records on the server, starts a new client run that logs her in, opens the panel from
 * the lobby's activity button, and checks the panel's texts and buttons as well as the server's
 * records and balances. The win and play definitions are read from the config file parsed in the
 * constructor, so expected texts and targets follow that file rather than fixed numbers. Records
 * are added before Open starts the run, and the shown list is filled by the listener Open adds
 * after each run starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using usercmd;
using Xunit;
using static GameRun;
using Peer = LobbyTests.Peer;

/// <summary>
/// The team activities (job 24): the lobby's activity button opens TeamActivityPanel with a row per
/// activity; rows claim their award from the server stand-in (in-process on loopback ports) or go to a team match.
/// </summary>
public class ActivityTests : GameTest
{
	/// <summary>
	/// Module types announced through ModuleManager's "show" event; the Go test looks for the team
	/// panel here.
	/// </summary>
	readonly List<ModuleType> shown = new List<ModuleType>();
	readonly Player alice;
	readonly ActivityDef win, play;	// the table's two activities: team wins (row 1) and team matches played
	/// <summary>
	/// Row addresses the first cloned list item, which the first test expects to hold the win
	/// activity.
	/// </summary>
	const string P = "UIRoot/TeamActivityPanel/", Row = P + "ScrollRect/Viewport/Content/Item(Clone)/";
	const string Btn = "UIRoot/LoginPanel/ModeUI/ButtonGroup/BtnActivity", Team = "UIRoot/LoginPanel/ModeUI/TeamBtn";

	public ActivityTests()
	{
		alice = server.AddAccount("alice", "pw");
		alice.SignDates.Add(server.Now.Date);
		SavedAccount(persist, alice.Account, "pw");
		// Parsed from the build output's Resources; win and play are the first two entries of the
		// list, in order.
		ActivityConfig.Parse(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "Config", "Activity.bytes")));
		win = ActivityConfig.GetActivityList()[0];
		play = ActivityConfig.GetActivityList()[1];
	}

	[Fact]
	public void ThePanelShowsTheActivitiesAndAReachedOneIsClaimed()
	{
		// One past the target, yet the row must read target/target, so the shown progress is
		// capped at typeValue; with a typeValue of 5, progress 6 shows "5/5".
		Record(win, win.typeValue + 1);
		Record(play, 2);
		Open();
		// A reached, unclaimed record lights the button's red point, and after the claim it must
		// go out.
		Assert.True(Until(() => Active(Btn + "/RedPoint")));
		Assert.Equal(win.name, Text(P + "title/Text"));
		Assert.Equal("活动时间：" + win.showTime, Text(P + "bg/TxtTime"));
		Assert.Equal("活动介绍：" + win.desc, Text(P + "bg/TxtIntro"));
		Assert.Equal(win.tip, Text(Row + "TxtInfo"));
		Assert.Equal("x" + win.rewardCount, Text(Row + "Reward/Text"));
		Assert.Equal(win.typeValue + "/" + win.typeValue, Text(Row + "TxtProgress"));
		Assert.True(Active(Row + "BtnGet") && !Active(Row + "BtnGo") && !Active(Row + "BtnAlreadyGet"));
		// Both rows share the Item(Clone) name, so the second row's texts are checked by content
		// instead of by path.
		Assert.True(Shows("2/" + play.typeValue) && Shows(play.tip));

		Assert.True(EngineHost.Click(Row + "BtnGet"));
		Assert.True(Until(() => Shows("奖励领取成功！") && Active(Row + "BtnAlreadyGet") && !Active(Row + "BtnGet")));
		Assert.True(alice.Activities[0].Reward);
		// The reward id picks which of alice's two balances must equal rewardCount after the
		// claim.
		Assert.Equal(win.rewardCount, win.reward == 2002 ? alice.JiangGuo : alice.MushRoom);
		Assert.True(Until(() => !Active(Btn + "/RedPoint")));
		// The claimed button still takes a click and only answers with a notice.
		Assert.True(EngineHost.Click(Row + "BtnAlreadyGet"));
		Assert.True(Shows("您已领取过该奖励"));
	}

	[Fact]
	public void GoOpensTheTeamPanelOrTheRejoinAlertOfARunningTeamMatch()
	{
		// Progress 0 leaves the win row unreached, so it offers BtnGo instead of BtnGet.
		Record(win, 0);
		Open();
		Assert.True(EngineHost.Click(Row + "BtnGo"));
		Assert.True(Until(() => shown.Contains(ModuleType.Team_Panel) && Active("UIRoot/TeamPanel")));

		// The extra half second keeps the first countdown at 1:30 despite the time already passed
		// when the alert appears.
		lock (server.Sync) { alice.TeamRoomId = 5; alice.TeamRoomEnd = DateTime.Now.AddSeconds(90.5); }
		const string alert = "TopUIRoot/TeamReconnectAlertUI(Clone)(Clone)/two/";
		Assert.True(EngineHost.Click(Row + "BtnGo"));
		Assert.True(Until(() => Active(alert) && Text(alert + "Time") == "1:30"));
		EngineHost.RunUntil(() => false, 31);
		Assert.Equal("1:29", Text(alert + "Time"));
		Assert.True(EngineHost.Click(alert + "SuretBtn"));
		// Confirming the alert rejoins team room 5: the client reaches the team battle stage and
		// the server's room carries that team id.
		Assert.True(Until(() => StageManager.stage == EnumStageType.TEAM_BATTLE && alice.Room != null && alice.Room.TeamRoomId == 5));
	}

	[Fact]
	public void TheServerRefusesUnknownUnreachedAndClaimedActivitiesAndChangesNothing()
	{
		// Three claims that must all be refused: win is reached but already claimed, play is one
		// short, and id 999 is not in the table.
		Record(win, win.typeValue).Reward = true;
		Record(play, play.typeValue - 1);
		Open();
		List<bool> answered = new List<bool>();
		// Requests go straight through HttpManager, bypassing the panel; the listener records
		// whether each reply has a body.
		HttpManager.AddCmdListener(MsgType.GetActivityAward, e => answered.Add(((HttpEvent)e).HasBody()));
		foreach (uint id in new[] { win.id, play.id, 999u })
		{
			WWWForm form = HttpManager.CreateWWWForm(MsgType.GetActivityAward);
			form.AddField("id", (int)id);
			HttpManager.Request(form, EnumHTTPHead.Message);
		}
		Assert.True(Until(() => answered.Count == 3));
		Assert.DoesNotContain(true, answered);
		// Balances stay zero and the unknown id adds no third record.
		Assert.Equal((0u, 0u, 2), (alice.JiangGuo, alice.MushRoom, alice.Activities.Count));
		Assert.True(alice.Activities[0].Reward && !alice.Activities[1].Reward);
		Assert.Equal(play.typeValue - 1, alice.Activities[1].Progress);
	}

	[Fact]
	public void ATeamMatchStartCreatesTheRecordsAndCountsTheMatchesPlayedOnly()
	{
		Player bob = server.AddAccount("bob", "pw");
		// bob holds win at 0 and play one short of its target; alice holds none, so the match
		// start must create hers.
		bob.Activities.Add(new RetActivityInfos.ActiviInfo { Id = win.id });
		bob.Activities.Add(new RetActivityInfos.ActiviInfo { Id = play.id, Progress = play.typeValue - 1 });
		NewRun(persist, server);
		Assert.True(Until(() => Active(Team)));
		Assert.True(EngineHost.Click(Team));
		Assert.True(Until(() => Active("UIRoot/TeamPanel/TeamSelf/StartMatchBtn")));
		using Peer peer = new Peer(server, bob);
		peer.Send(TeamCmd.JoinUserTeam, new ReqJoinUserTeam { LeaderId = alice.Id });
		Assert.True(Until(() => Active("UIRoot/TeamPanel/TeamSelf/TeamGroup/Player (1)/Other")));
		Assert.True(EngineHost.Click("UIRoot/TeamPanel/TeamSelf/StartMatchBtn"));
		Assert.True(Until(() => StageManager.stage == EnumStageType.TEAM_BATTLE));
		// bob's reached activity is pushed as a red point; alice gets a record per activity.
		Assert.Contains(peer.Read<RetPushMsgCmd>(TeamCmd.PushMsgCmd).Infos, i => i.RedType == (uint)RedPointType.activity && i.IsShow);
		lock (server.Sync)
		{
			// Order is alice win, alice play, bob win, bob play: the start adds one to play for
			// both (alice 0 to 1, bob to typeValue) and leaves win at 0.
			Assert.Equal(new uint[] { 0, 1, 0, play.typeValue }, new[] { alice.Activities[0].Progress, alice.Activities[1].Progress, bob.Activities[0].Progress, bob.Activities[1].Progress });
			Assert.Equal(new[] { win.id, play.id }, alice.Activities.ConvertAll(a => a.Id));
		}
		// The next login's activity button opens the panel with them.
		Open();
		Assert.Equal("0/" + win.typeValue, Text(Row + "TxtProgress"));
		Assert.True(Active(Row + "BtnGo") && Shows("1/" + play.typeValue));
	}

	[Fact]
	public void AReopenAsksAgainAndNoRecordsHideThePanel()
	{
		Record(play, 1);
		Open();
		Assert.True(EngineHost.Click(P + "CloseBtn"));
		// Changed on the server while the panel is closed; seeing 3 afterwards shows the reopen
		// asks the server again.
		lock (server.Sync) alice.Activities[0].Progress = 3;
		Assert.True(EngineHost.Click(Btn));
		Assert.True(Until(() => Shows("3/" + play.typeValue)));
		Assert.True(EngineHost.Click(P + "CloseBtn"));
		lock (server.Sync) alice.Activities.Clear();
		Assert.True(EngineHost.Click(Btn));
		Assert.True(Until(() => Shows("活动暂未开启") && !Active(P)));
	}

	/// <summary>
	/// Adds to alice's list without the server's lock, so it is called before the run starts; the
	/// record is returned so a caller can mark it claimed.
	/// </summary>
	RetActivityInfos.ActiviInfo Record(ActivityDef def, uint progress)
	{
		RetActivityInfos.ActiviInfo a = new RetActivityInfos.ActiviInfo { Id = def.id, Progress = progress };
		alice.Activities.Add(a);
		return a;
	}

	/// <summary>A new run of the program logs in and opens the panel from the lobby's activity button.</summary>
	void Open()
	{
		NewRun(persist, server);
		ModuleManager.AddEventListener("show", e => shown.Add((ModuleType)e.EventObj));
		// Waits for the activity model's data as well as the button before clicking it.
		Assert.True(Until(() => SingletonBase<TeamActivityModel>.Ins.HasData && Active(Btn)));
		Assert.True(EngineHost.Click(Btn));
		Assert.True(Until(() => Active(Row)));
	}

	bool Logged(string text)
	{
		lock (log) return log.ToString().Contains(text);
	}
}
