/*
 * Checks the sign-in calendar. Boot fixes the server clock at noon on a day of November 2026,
 * gives alice the signed days, saves her login, starts a run and waits until the calendar's count
 * equals the number of signed days. Find, Text and Active read paths under P unless the path
 * starts with UIRoot, and Sign clicks a day and then SignBtn. Server state is read under
 * server.Sync once the client has answered.
 */
using System;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;

/// <summary>
/// The daily sign-in (jobs 13-14): the start logs in with the server's clock on a fixed day of
/// November 2026, and the calendar's cells and buttons are clicked by path.
/// </summary>
public class SignTests : GameTest
{
	const string P = "UIRoot/SignPanel/";
	const string Bonus = P + "ContinueSignRewardItemContainer/ContinueSignRewardItem ";
	Player alice;

	/// <summary>Today is the day of November 2026; the days given are signed; the program runs until the calendar shows.</summary>
	void Boot(int today, params int[] signed)
	{
		server.Clock = () => new DateTime(2026, 11, today, 12, 0, 0);
		alice = server.AddAccount("alice", "pw");
		foreach (int day in signed) alice.SignDates.Add(new DateTime(2026, 11, day));
		SavedAccount(persist, alice.Account, "pw");
		NewRun(persist, server);
		// ContinueSigninTxt counts the signed days, not a streak: days 1 and 3 to 9 give 8 despite
		// the gap at day 2.
		Assert.True(Until(() => Find("ContinueSigninTxt") != null && Text("ContinueSigninTxt") == signed.Length.ToString()));
	}

	static GameObject Find(string path)
	{
		// Full paths pass through unchanged, so Find(P) and lobby paths work too.
		return EngineHost.Find(path.StartsWith("UIRoot") ? path : P + path);
	}

	static string Text(string path)
	{
		return Find(path).GetComponent<Text>().text;
	}

	static bool Active(string path)
	{
		GameObject go = Find(path);
		return go != null && go.activeInHierarchy;
	}

	static string Day(int day)
	{
		// Cells are numbered from 0, so day 14 is DayItem (13).
		return P + "DayItemContainer/DayItem (" + (day - 1) + ")";
	}

	/// <summary>Chooses the day and presses SignBtn.</summary>
	static void Sign(int day)
	{
		Assert.True(EngineHost.Click(Day(day)));
		Assert.True(EngineHost.Click(P + "SignBtn"));
	}

	[Fact]
	public void TheRedPointOrBtnSignOpensTheMonthAndCloseOrMaskCloseIt()
	{
		Boot(14, 1, 3, 4, 5, 6, 7, 8, 9);
		Assert.Equal("2026年11月", Text("DateTxt"));
		Assert.True(Active(Day(1) + "/Signed") && !Active(Day(1) + "/Missed"));
		Assert.True(Active(Day(2) + "/Missed") && Active(Day(14) + "/Today"));
		// Day 15 is after today, so it carries no mark; day 31 is hidden because November has 30
		// days.
		Assert.False(Active(Day(15) + "/Missed") || Active(Day(15) + "/Today") || Active(Day(15) + "/Signed"));
		Assert.Equal("30", Text(Day(30) + "/Text"));
		Assert.False(Active(Day(31)));
		Assert.Equal("可领取", Text(Bonus + "(0)/Text"));
		Assert.Equal("11月签到14天", Text(Bonus + "(1)/Text"));
		Assert.Equal("11月签到28天", Text(Bonus + "(2)/Text"));

		Assert.True(EngineHost.Click(P + "CloseBtn"));
		// CloseBtn and Mask both remove the panel, and BtnSign builds it again from the server.
		Assert.Null(Find(P));
		Assert.True(EngineHost.Click("UIRoot/LoginPanel/ModeUI/ButtonGroup/BtnSign"));
		Assert.True(Until(() => Active(Day(14) + "/Today") && Text("ContinueSigninTxt") == "8"));
		Assert.True(EngineHost.Click(P + "Mask"));
		Assert.Null(Find(P));
	}

	[Fact]
	public void SigningTodayPaysTheRewardAndTheBadgeGoes()
	{
		Boot(14);
		Assert.True(Until(() => Active("UIRoot/LoginPanel/ModeUI/ButtonGroup/BtnSign/RedPoint")));
		Sign(14);
		Assert.True(Until(() => Shows("获得小浆果 x 100")));
		Assert.True(Active(Day(14) + "/Signed") && Active("SignBtn/UnClickableBg"));
		Assert.Equal("1", Text("ContinueSigninTxt"));
		Assert.True(Until(() => !Active("UIRoot/LoginPanel/ModeUI/ButtonGroup/BtnSign/RedPoint")));
		lock (server.Sync) Assert.Equal(100u, alice.JiangGuo);
	}

	[Fact]
	public void OtherDaysAreRefusedBySignStatus()
	{
		Boot(14, 1);
		foreach (var (day, pop) in new[] { (1, "已签到"), (15, "未到签到日"), (2, "已漏签，无法签到") })
		{
			Sign(day);
			// Day 1 is signed, day 15 is in the future and day 2 was missed; each gives its own
			// popup and leaves SignBtn unclickable.
			Assert.True(Until(() => Shows(pop)), pop);
			Assert.True(Active("SignBtn/UnClickableBg"), pop);
		}
		EngineHost.RunUntil(() => false, 10);
		// Ten more ticks give any request time to land, and the server still has only day 1.
		lock (server.Sync) Assert.Single(alice.SignDates);
		Assert.Equal("1", Text("ContinueSigninTxt"));
	}

	[Fact]
	public void AReachedBonusListsItsRewardsAndIsClaimedOnceAndOneNotReachedIsRefused()
	{
		// Fourteen signed days reach the 14-day bonus but not the 28-day one.
		Boot(15, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14);
		Assert.True(EngineHost.Click(Bonus + "(1)"));
		Assert.Equal("领取100个小浆果", Text(P + "ContinuesRewardGetPanel/RewardList/Reward (0)/GetMoneyText"));
		Assert.Equal("领取10个小蘑菇", Text(P + "ContinuesRewardGetPanel/RewardList/Reward (1)/GetMoneyText"));
		Assert.True(EngineHost.Click(P + "ContinuesRewardGetPanel/OKBtn"));
		Assert.True(Until(() => Shows("获得小浆果 x 100") && Text(Bonus + "(1)/Text") == "已领取"));
		lock (server.Sync) Assert.True(alice.JiangGuo == 100 && alice.MushRoom == 10);

		Assert.True(EngineHost.Click(Bonus + "(1)"));
		Assert.True(EngineHost.Click(P + "ContinuesRewardGetPanel/OKBtn"));
		// Asserted without Until: these refusals show as soon as OK is clicked, and afterwards the
		// server still holds one bonus and 100.
		Assert.True(Shows("已领取"));
		Assert.True(EngineHost.Click(Bonus + "(2)"));
		Assert.True(EngineHost.Click(P + "ContinuesRewardGetPanel/OKBtn"));
		Assert.True(Shows("本月签到次数不足，还不能领取"));
		EngineHost.RunUntil(() => false, 10);
		lock (server.Sync) Assert.True(alice.JiangGuo == 100 && alice.SignBonuses.Count == 1);
	}

	[Fact]
	public void SigningOnTheSeventhLeavesTheDaySignedAndItsBonusUnclaimed()
	{
		Boot(7, 1, 2, 3, 4, 5, 6);
		Sign(7);
		Assert.True(Until(() => Shows("获得小浆果 x 50")));
		Assert.True(Active(Day(7) + "/Signed") && Active("SignBtn/UnClickableBg"));
		Assert.Equal("可领取", Text(Bonus + "(0)/Text"));
		EngineHost.RunUntil(() => false, 60);
		Assert.True(EngineHost.Click(P + "SignBtn"));
		// A second SignBtn after 60 ticks is refused and pays nothing.
		Assert.True(Shows("已签到") && !Shows("获得小浆果"));

		Assert.True(EngineHost.Click(Bonus + "(0)"));
		Assert.True(EngineHost.Click(P + "ContinuesRewardGetPanel/OKBtn"));
		Assert.True(Until(() => Text(Bonus + "(0)/Text") == "已领取"));
		// The 50 for signing plus the day-7 bonus make 100, so the bonus paid 50.
		lock (server.Sync) Assert.Equal(100u, alice.JiangGuo);
	}

	[Fact]
	public void TheSeventhSignedInAMonthOfFewerSignedDaysStaysSigned()
	{
		Boot(8, 7);
		Sign(7);
		// Day 7 was already signed, so signing again is refused and the cell stays signed.
		Assert.True(Shows("已签到") && Active(Day(7) + "/Signed"));
	}
}
