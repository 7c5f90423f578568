/*
 * Tests the rank-star panel, the player's own profile and another player's, the head icon grid and
 * ProfileManager's requests, against the in-process server. The constructor gives alice today's
 * sign date (so no sign-in prompt), saved credentials and a local name before each test. Tests
 * either boot into the lobby and click into the profile, or call LeaveLobby and then drive
 * RankStarPanel or ProfileManager directly. The rank tests store one rank in LoginManager and give
 * the server another, then show the panel, which reacts to the difference.
 */
using System;
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using usercmd;
using Xunit;
using static GameRun;

/// <summary>
/// Rank and profile (jobs 17-19): the rank-star panel, the profile screen of the player or of another,
/// the head icon grid and ProfileManager's calls, against the server stand-in in-process.
/// </summary>
public class ProfileTests : GameTest
{
	readonly Player alice;
	/// <summary>
	/// RankItem is the after-match view; the season-change view lives under RankReward instead.
	/// </summary>
	const string Rank = "UIRoot/RankStarPanel/RankItem/";
	const string Home = "UIRoot/ProfilePanel/Home/";
	const string Alert = "TopUIRoot/AlertUI/Btns/";

	public ProfileTests()
	{
		// xUnit runs the constructor for each test, so every test starts with a new alice on a new
		// server.
		alice = server.AddAccount("alice", "pw");
		alice.SignDates.Add(server.Now.Date);
		SavedAccount(persist, "alice", "pw");
		PlayerPrefs.SetString(LoginManager.LOCAL_NAME, "小红");
	}

	[Fact]
	public void ASeasonChangeAtLoginShowsTheNewTierItsStarsAndTheRewards()
	{
		// A season change from Level 5 shows tier 3 with four star slots, none lit, and one reward
		// of 50.
		alice.Season = 1; server.Season = 2; alice.Level = 5; alice.Scores = 4;
		NewRun(persist, server);
		const string reward = "UIRoot/RankStarPanel/RankReward/";
		Assert.True(Until(() => Active(reward + "RankName")));
		Assert.Equal(RankConf.GetRankConf(3).name, Text(reward + "RankName"));
		Assert.True(Active(reward + "Content/RankIcon2") && !Active(reward + "Content/RankIcon4"));
		Assert.True(Active(reward + "Content/RankStar4") && !Active(reward + "Content/RankStar4/Light") && !Active(reward + "Content/RankStar5"));
		Assert.Equal("x50", Text(reward + "Reward/Item (0)/Num"));
		// Only the reward view shows; the after-match RankItem stays hidden.
		Assert.True(!Active(reward + "Reward/Item (1)") && !Active(reward + "Reward/Item (2)") && !Active(Rank));
		Assert.True(EngineHost.Click(reward + "CloseBtn"));
		Assert.True(Until(() => EngineHost.Find("UIRoot/RankStarPanel") == null));
	}

	[Fact]
	public void AfterAMatchThePanelTellsTheChangeAndLightsTheStarsOneByOne()
	{
		// Level 2 is set before LeaveLobby, so it becomes the stored rank; raising the server's
		// score to 3 afterwards is the difference the panel shows.
		alice.Level = 2;
		LeaveLobby();
		lock (server.Sync) alice.Scores = 3;
		ModuleManager.Show(ModuleType.RANKSTAR_PANEL);
		Assert.True(Until(() => Active(Rank + "RankTipTxt")));
		Assert.Equal("恭喜你，段位提升了！", Text(Rank + "RankTipTxt"));
		Assert.False(Lit(1));
		// The first star may take up to 40 steps and each next one up to 15, lit one at a time.
		Assert.True(EngineHost.RunUntil(() => Lit(1), 40));
		Assert.False(Lit(2));
		Assert.True(EngineHost.RunUntil(() => Lit(2), 15));
		Assert.False(Lit(3));
		Assert.True(EngineHost.RunUntil(() => Lit(3), 15));
		// Once played out, the stored score matches the server's.
		Assert.Equal(3u, LoginManager.playerRankScore);
		Assert.True(EngineHost.Click(Rank + "CloseBtn"));
		Assert.True(Until(() => EngineHost.Find("UIRoot/RankStarPanel") == null));
	}

	[Fact]
	public void TheTipAndTheStarsFollowUpDownSameTierChangeAndTopTier()
	{
		LeaveLobby();
		// stored level, stars -> the server's level, stars: tip, lit stars, shown slots
		var cases = new (uint, uint, uint, uint, string, int, int)[]
		{
			(2, 3, 2, 1, "很遗憾，段位下降了！", 1, 3), (2, 2, 2, 2, "再接再厉！", 2, 3),
			(2, 3, 3, 1, "恭喜你，段位提升了！", 1, 4), (3, 0, 2, 2, "很遗憾，段位下降了！", 2, 3),
		};
		// E.g. (2, 3, 3, 1): a move up from level 2 to 3 shows the rise tip, lights 1 star and
		// shows 4 slots; (2, 3, 2, 1) stays on the level with fewer stars and still counts as a
		// drop.
		foreach (var (oldLv, oldSc, lv, sc, tip, lit, slots) in cases)
		{
			ShowAfterMatch(oldLv, oldSc, lv, sc);
			Assert.Equal(tip, Text(Rank + "RankTipTxt"));
			Assert.Equal(RankConf.GetRankConf((int)lv).name, Text(Rank + "RankName"));
			// For every star 1 to 5, it is lit only up to lit and its slot is shown only up to
			// slots.
			for (int i = 1; i <= 5; i++)
			{
				Assert.Equal(i <= lit, Lit(i));
				Assert.Equal(i <= slots, Active(Rank + "Content/RankStar" + i));
			}
		}
		// Level 11 shows a star count ("x 7") and RankIcon10 instead of separate stars.
		ShowAfterMatch(10, 5, 11, 7);
		Assert.Equal("x 7", Text(Rank + "Content/MaxRankStar"));
		Assert.True(Active(Rank + "Content/RankIcon10") && !Active(Rank + "Content/RankStar1"));
	}

	[Fact]
	public void TheOwnProfileShowsTheDetailsSavesTheSignAndSetsTheChosenIcon()
	{
		// Alice follows bob, and bob and carol follow alice, which gives follows 1, fans 2 and
		// friends 1 (only bob is mutual).
		Player bob = server.AddAccount("bob", "pw"), carol = server.AddAccount("carol", "pw");
		alice.Level = 3; alice.Scores = 2; alice.Age = 12; alice.Sign = "你好";
		alice.Follows.Add(bob.Id); bob.Follows.Add(alice.Id); carol.Follows.Add(alice.Id);
		NewRun(persist, server);
		Assert.True(Until(() => EngineHost.Find("UIRoot/LoginPanel/ModeUI/visitor") != null));
		Assert.True(EngineHost.Click("UIRoot/LoginPanel/ModeUI/visitor"));
		Assert.True(Until(() => Text(Home + "Headicon/Text") == "小红"));
		Assert.Equal(new[] { "1", "2", "1", "12岁", "你好" }, new[] { Text(Home + "guanzhu/Text"), Text(Home + "fans/Text"),
			Text(Home + "friends/Text"), Text(Home + "Headicon/Age"), Input(Home + "Headicon/SignBg/InputField").text });
		// Level 3 shows slots through STAR_3; the images count from STAR_0, so score 2 lights
		// STAR_0 and STAR_1.
		Assert.True(Active(Home + "Headicon/Duanwei/STAR_3") && !Active(Home + "Headicon/Duanwei/STAR_4"));
		Assert.True(Active(Home + "Headicon/Duanwei/STAR_1/Image") && !Active(Home + "Headicon/Duanwei/STAR_2/Image"));
		// The own profile shows the account part, not the buttons aimed at other players.
		Assert.True(Active(Home + "zhanghao") && !Active(Home + "otherBtns"));

		// Typing the sign is enough to save it on the server.
		Assert.True(EngineHost.Type(Home + "Headicon/SignBg/InputField", "天天向上"));
		Assert.True(Until(() => alice.Sign == "天天向上"));

		// Grid cell 3 stands for icon 1003, whose texture name must then show in both the lobby
		// and the profile head.
		ChooseIcon(3);
		Assert.True(Until(() => alice.Icon == 1003 && LoginManager.headIconIndex == 1003));
		Assert.True(Shows("设置头像成功"));
		Assert.True(Until(() => HeadTexture("UIRoot/LoginPanel/ModeUI/visitor").Contains("1003") && HeadTexture(Home + "Headicon").Contains("1003")));
		Assert.False(Active("UIRoot/AccountSelectHeadIconPanel"));

		// The icon in use: no request (the server's icon, changed meanwhile, stays).
		lock (server.Sync) alice.Icon = 7;
		ChooseIcon(3);
		Assert.True(Until(() => !Active("UIRoot/AccountSelectHeadIconPanel")));
		EngineHost.RunUntil(() => false, 10);
		Assert.Equal(7u, alice.Icon);
		Assert.True(EngineHost.Click("UIRoot/ProfilePanel/CloseBtn"));
		Assert.False(Active("UIRoot/ProfilePanel"));
	}

	[Fact]
	public void AnAccountUpdateRedrawsTheStarsOfTheRankItBrings()
	{
		alice.Level = 3; alice.Scores = 2;
		NewRun(persist, server);
		Assert.True(Until(() => EngineHost.Find("UIRoot/LoginPanel/ModeUI/visitor") != null));
		Assert.True(EngineHost.Click("UIRoot/LoginPanel/ModeUI/visitor"));
		Assert.True(Until(() => Active(Home + "Headicon/Duanwei/STAR_3") && Active(Home + "Headicon/Duanwei/STAR_1/Image")));

		lock (server.Sync) { alice.Level = 1; alice.Scores = 0; }
		// Choosing an icon brings an account update carrying the new rank, and the profile redraws
		// its stars from it.
		ChooseIcon(3);
		Assert.True(Until(() => Text(Home + "Headicon/Duanwei/Text") == ConfigManager.GetRankConf(1).name));
		Assert.False(Active(Home + "Headicon/Duanwei/STAR_3") || Active(Home + "Headicon/Duanwei/STAR_0/Image"));
	}

	[Fact]
	public void AnothersProfileFollowsUnfollowsBlacklistsAndJoinsTheirMatch()
	{
		Player bob = server.AddAccount("bob", "pw");
		// Level 11 with 7 points shows as a count ("x 7") on the other player's profile.
		bob.Icon = 5; bob.Level = 11; bob.Scores = 7;
		NewRun(persist, server);
		Assert.True(Until(() => EngineHost.Find("UIRoot/LoginPanel") != null));
		ProfileManager.ShowPanel(bob.Id);
		Assert.True(Until(() => Text(Home + "Headicon/Text") == bob.Name));
		Assert.Equal("x 7", Text(Home + "Headicon/Duanwei/startNumTxt"));
		Assert.True(Active(Home + "otherBtns") && !Active(Home + "zhanghao") && !Input(Home + "Headicon/SignBg/InputField").interactable);
		// Join is disabled while bob is in no match.
		Assert.False(Button("joinMatchBtn").interactable);
		// Viewing another profile leaves the player's own icon index at 1.
		Assert.Equal(1u, LoginManager.headIconIndex);

		Assert.True(EngineHost.Click(Home + "otherBtns/addFriendBtn"));
		Assert.True(Until(() => Text(Home + "otherBtns/addFriendBtn/Text") == "取消关注"));
		Assert.Contains(bob.Id, alice.Follows);
		Assert.True(EngineHost.Click(Home + "otherBtns/addFriendBtn"));
		// Cancelling the unfollow prompt keeps the follow.
		Assert.True(Shows("确定取消Ta的关注 ? ") && EngineHost.Click(Alert + "BtnCancel"));
		EngineHost.RunUntil(() => false, 10);
		Assert.Contains(bob.Id, alice.Follows);
		Assert.True(EngineHost.Click(Home + "otherBtns/addFriendBtn") && EngineHost.Click(Alert + "BtnConfirm"));
		Assert.True(Until(() => Text(Home + "otherBtns/addFriendBtn/Text") == "+关注"));
		Assert.DoesNotContain(bob.Id, alice.Follows);

		Assert.True(EngineHost.Click(Home + "otherBtns/addBlackBtn") && EngineHost.Click(Alert + "BtnConfirm"));
		Assert.True(Until(() => Text(Home + "otherBtns/addBlackBtn/Text") == "移出黑名单"));
		Assert.Contains(bob.Id, alice.BlackList);

		// Bob in a team match: joining takes the player into that match's room.
		Assert.True(EngineHost.Click("UIRoot/ProfilePanel/CloseBtn"));
		// Bob gets a team room ending 60 seconds from now, and the panel is reopened so it reads
		// that room.
		lock (server.Sync) { bob.TeamRoomId = 9; bob.TeamRoomEnd = DateTime.Now.AddSeconds(60); }
		ProfileManager.ShowPanel(bob.Id);
		Assert.True(Until(() => Button("joinMatchBtn").interactable));
		Assert.True(EngineHost.Click(Home + "otherBtns/joinMatchBtn"));
		Assert.True(Until(() => StageManager.stage == EnumStageType.TEAM_BATTLE));
		Assert.Equal(LoginManager.defaultTeamBattleMapId, BattleModel.Instance.mapID);
		Assert.Equal(9u, alice.TeamRoomId);
		Assert.True(Until(() => alice.Room != null && alice.Room.TeamRoomId == 9));
		// Joining bob's match still leaves the own icon index at 1.
		Assert.Equal(1u, LoginManager.headIconIndex);
	}

	[Fact]
	public void ProfileManagerCallsReachTheServerAndRaiseTheirEvents()
	{
		Player bob = server.AddAccount("bob", "pw");
		LeaveLobby();
		var heard = new Dictionary<string, object>();
		foreach (string type in new[] { ProfileManager.GET_USER_DETAIL_INFO, ProfileManager.GET_USER_HONOR_LIST, ProfileManager.GET_MATCH_LIST,
			ProfileManager.GET_PHOTO_LIST, ProfileManager.PRAISE_PHOTO, ProfileManager.UN_PRAISE_PHOTO, ProfileManager.DELETE_PHOTO, ProfileManager.SET_ICON_SUCCESS })
			ProfileManager.AddEventListener(type, e => heard[e.Type] = e.EventObj);
		bool Heard(string type) { return Until(() => heard.ContainsKey(type)); }

		ProfileManager.GetUserDetailInfo(bob.Id);
		Assert.True(Heard(ProfileManager.GET_USER_DETAIL_INFO));
		Assert.Equal(bob.Account, ((RetSnsDetailInfo)heard[ProfileManager.GET_USER_DETAIL_INFO]).Account);
		ProfileManager.GetUserHonor(bob.Id);
		Assert.True(Heard(ProfileManager.GET_USER_HONOR_LIST));

		ProfileManager.GetMatchList(bob.Id);
		// With no scores, the match list shows a popup instead of raising its event.
		Assert.True(Until(() => Shows("近期尚未进行任何比赛")));
		lock (server.Sync) bob.TopScores[1001] = 80;
		ProfileManager.GetMatchList(bob.Id);
		Assert.True(Heard(ProfileManager.GET_MATCH_LIST));

		ProfileManager.GetPhotoList(bob.Id);
		Assert.True(Heard(ProfileManager.GET_PHOTO_LIST));
		// A player without photos raises the photo list event with a null object.
		Assert.Null(heard[ProfileManager.GET_PHOTO_LIST]);
		lock (server.Sync) { alice.Photos.Add("a1.jpg"); server.Photos["a1.jpg"] = new byte[] { 1 }; }
		ProfileManager.GetPhotoList(alice.Id);
		Assert.True(Until(() => heard[ProfileManager.GET_PHOTO_LIST] is RetPhotoList));

		ProfileManager.SetUserSign("签名");
		ProfileManager.UpdateLocation("北京");
		Assert.True(Until(() => alice.Sign == "签名" && alice.Location == "北京"));
		ProfileManager.PraisePhoto("a1.jpg");
		Assert.True(Heard(ProfileManager.PRAISE_PHOTO) && alice.Praisers["a1.jpg"].Contains(alice.Id));
		ProfileManager.DelPraisePhoto("a1.jpg");
		Assert.True(Heard(ProfileManager.UN_PRAISE_PHOTO) && alice.Praisers["a1.jpg"].Count == 0);
		// The server keeps the pass icon "a1.jpg", while LoginManager keeps the third argument.
		ProfileManager.SetIcon(4, "a1.jpg", "a1_198.jpg");
		Assert.True(Heard(ProfileManager.SET_ICON_SUCCESS));
		Assert.True(alice.Icon == 4 && alice.PassIcon == "a1.jpg" && LoginManager.headPassIcon == "a1_198.jpg");
		ProfileManager.DelPhoto("a1.jpg");
		Assert.True(Heard(ProfileManager.DELETE_PHOTO) && alice.Photos.Count == 0 && !server.Photos.ContainsKey("a1.jpg"));

		// With the login server down, the request shows a network error and the saved location
		// stays.
		lock (server.Sync) server.LoginDown = true;
		ProfileManager.UpdateLocation("上海");
		Assert.True(Until(() => Shows("网络错误")));
		Assert.Equal("北京", alice.Location);
	}

	/// <summary>Logged in, then the lobby goes as a battle takes it away (its DetailInfo listener with it).</summary>
	void LeaveLobby()
	{
		// Zeroed first, so seeing it equal alice.Level proves that this run's login data has
		// arrived.
		LoginManager.playerRankLv = 0;
		NewRun(persist, server);
		Assert.True(Until(() => EngineHost.Find("UIRoot/LoginPanel") != null && LoginManager.playerRankLv == alice.Level));
		EngineHost.Find("UIRoot/LoginPanel").GetComponent<LoginPanel>().Destroy();
		// Two steps let the destroyed panel go before the test goes on.
		EngineHost.RunUntil(() => false, 2);
	}

	/// <summary>The rank-star panel after a match (the last one closed), its stars played out, once the stored rank and the server's differ so.</summary>
	void ShowAfterMatch(uint oldLv, uint oldSc, uint lv, uint sc)
	{
		// The panel from the last case is closed first, so the Until below waits for the new one.
		if (EngineHost.Find(Rank + "CloseBtn") != null && EngineHost.Click(Rank + "CloseBtn")) EngineHost.RunUntil(() => false, 1);
		LoginManager.playerRankLv = oldLv; LoginManager.playerRankScore = oldSc;
		lock (server.Sync) { alice.Level = lv; alice.Scores = sc; }
		ModuleManager.Show(ModuleType.RANKSTAR_PANEL);
		Assert.True(Until(() => Active(Rank + "RankName")));
		// 75 steps cover the 40 + 15 + 15 = 70 that three stars needed in the after-match test.
		EngineHost.RunUntil(() => false, 75);
	}

	void ChooseIcon(int icon)
	{
		Assert.True(EngineHost.Click(Home + "Headicon/HeadBtn"));
		string cell = "UIRoot/AccountSelectHeadIconPanel/Grid/HeadIcon (" + icon + ")";
		// Waits up to 30 steps until the cell is active and its click handler is set, since it is
		// only clicked after that.
		Assert.True(EngineHost.RunUntil(() => Active(cell) && EngineHost.Find(cell).GetComponent<EventTriggerListener>().onClick != null, 30));
		Assert.True(EngineHost.Click(cell));
	}

	static bool Lit(int star)
	{
		return Active(Rank + "Content/RankStar" + star + "/Light");
	}

	static string Text(string path)
	{
		GameObject go = EngineHost.Find(path);
		// Returns null for a missing object, so Until conditions can poll before a panel exists.
		return go != null ? go.GetComponent<Text>().text : null;
	}

	static InputField Input(string path)
	{
		return EngineHost.Find(path).GetComponent<InputField>();
	}

	static Button Button(string name)
	{
		return EngineHost.Find(Home + "otherBtns/" + name).GetComponent<Button>();
	}

	static string HeadTexture(string path)
	{
		Texture t = EngineHost.Find(path).GetComponent<RawImage>().texture;
		// An empty name with no texture makes Contains false instead of failing on null.
		return t != null ? t.name : "";
	}
}
