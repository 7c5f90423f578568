/*
 * Exercises the vehicle screen for alice. The constructor gives her vehicle 2 at level 3, 40
 * progress toward vehicle 3, balances and today's sign date. Open saves her login, boots, records
 * every ModuleManager show and hide into shown and hidden, and waits for the lobby balance before
 * opening the screen. Tests drag the carousel and click its buttons by path, change the server's
 * Player under server.Sync, and read the screen through Text, Active, Star and Dots.
 */
using System;
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;

/// <summary>
/// The vehicle screen (job 25): the lobby's BtnVehicle opens VehiclePanel, whose carousel shows the
/// server's vehicles; the server stand-in runs in-process on loopback ports.
/// </summary>
public class VehicleTests : GameTest
{
	/// <summary>
	/// Module types in event order, filled by the listeners Open adds; Asked and the first test
	/// read them.
	/// </summary>
	readonly List<ModuleType> shown = new List<ModuleType>(), hidden = new List<ModuleType>();
	readonly Player alice;
	const string P = "UIRoot/VehiclePanel/", V = P + "Vehicle/", A = V + "Scroll/Avatar/", S = P + "VehicleShower/";

	public VehicleTests()
	{
		alice = server.AddAccount("alice", "pw");
		alice.VehicleLevels[2] = 3;
		alice.VehicleProgress[3] = 40;
		alice.MushRoom = 7; alice.JiangGuo = 120;
		// Today's sign date keeps the calendar from opening over the lobby.
		alice.SignDates.Add(server.Now.Date);
	}

	[Fact]
	public void TheScreenShowsTheVehiclesTurnsRidesAndShowsTheStarLevels()
	{
		Open();
		Assert.Equal(VehicleConfig.vehicleDic[1].name, Text(A + "Detail"));
		Assert.Equal(Star(1, 0), Text(A + "Detail/Name"));
		Assert.Equal("收集进度：0%", Text(A + "Detail/ProgressTxt"));
		Assert.Equal("驾乘", Text(A + "Detail/UseBtn"));
		Assert.Equal("升星", Text(A + "MakerBtn/Text"));
		Assert.Equal(new[] { true, false, false }, Dots(V));
		Assert.Equal("7", Text(V + "mushroom"));
		Assert.Equal("120", Text(V + "cherry"));

		// A rightward drag steps back and wraps: from vehicle 1 it lands on 3, the last dot.
		Assert.True(EngineHost.Drag(V, 300, 0));
		Assert.Equal(VehicleConfig.vehicleDic[3].name, Text(A + "Detail"));
		Assert.Equal(new[] { false, false, true }, Dots(V));
		Assert.True(EngineHost.Drag(V, -300, 0));
		Assert.Equal(VehicleConfig.vehicleDic[1].name, Text(A + "Detail"));

		Assert.True(EngineHost.Click(A + "Detail/UseBtn"));
		Assert.True(Until(() => Shows("骑乘成功")));
		Assert.Equal("解除", Text(A + "Detail/UseBtn"));
		Assert.Equal(1, alice.RiddenVehicle);

		Assert.True(EngineHost.Click(A + "ShowerBtn"));
		Assert.True(Active(S) && !Active(A));
		Assert.Equal(Star(1, 0), Text(S + "Avatar/Name"));
		// The shower has three star rows, so three Right clicks return to row 0, and Left from row
		// 0 wraps to row 2.
		for (int i = 0; i < 3; i++) Assert.True(EngineHost.Click(S + "Right"));
		Assert.Equal(Star(1, 0), Text(S + "Avatar/Name"));
		Assert.True(EngineHost.Click(S + "Left"));
		Assert.Equal(Star(1, 2), Text(S + "Avatar/Name"));
		Assert.Equal(new[] { false, false, true }, Dots(S));
		// A leftward drag moves forward, from row 2 round to row 0.
		Assert.True(EngineHost.Drag(S, -200, 0));
		Assert.Equal(Star(1, 0), Text(S + "Avatar/Name"));
		Assert.True(EngineHost.Click(S + "CloseBtn"));
		Assert.True(!Active(S) && Active(A));

		Assert.True(EngineHost.Click(P + "CloseBtn"));
		Assert.True(shown.Contains(ModuleType.VEHICLE_PANEL) && hidden.Contains(ModuleType.VEHICLE_PANEL));
		Assert.Null(EngineHost.Find(P));
	}

	[Fact]
	public void TheServersRefusalsShowAndRidingAnotherVehicleClearsTheFirst()
	{
		Open();
		// The server already has her riding vehicle 1, so the ride is refused and the button keeps
		// its text.
		lock (server.Sync) alice.RiddenVehicle = 1;
		Assert.True(EngineHost.Click(A + "Detail/UseBtn"));
		Assert.True(Until(() => Shows("已经骑乘该载具")));
		Assert.Equal("驾乘", Text(A + "Detail/UseBtn"));
		// Removing level 1 makes the server refuse the ride as not owned.
		lock (server.Sync) { alice.RiddenVehicle = 0; alice.VehicleLevels.Remove(1); }
		Assert.True(EngineHost.Click(A + "Detail/UseBtn"));
		Assert.True(Until(() => Shows("还没有拥有该载具")));
		lock (server.Sync) alice.VehicleLevels[1] = 1;

		Assert.True(EngineHost.Click(A + "Detail/UseBtn"));
		Assert.True(Until(() => alice.RiddenVehicle == 1 && Text(A + "Detail/UseBtn") == "解除"));
		Assert.True(EngineHost.Click(A + "Detail/UseBtn"));
		Assert.True(Until(() => Shows("解除成功")));
		Assert.Equal(0, alice.RiddenVehicle);
		Assert.Equal("驾乘", Text(A + "Detail/UseBtn"));

		Assert.True(EngineHost.Click(A + "Detail/UseBtn"));
		Assert.True(Until(() => alice.RiddenVehicle == 1));
		Assert.True(EngineHost.Drag(V, -300, 0));
		Assert.True(EngineHost.Click(A + "Detail/UseBtn"));
		// Riding vehicle 2 clears vehicle 1, so back on vehicle 1 the button offers riding again.
		Assert.True(Until(() => alice.RiddenVehicle == 2 && Text(A + "Detail/UseBtn") == "解除"));
		Assert.True(EngineHost.Drag(V, 300, 0));
		Assert.Equal("驾乘", Text(A + "Detail/UseBtn"));
	}

	[Fact]
	public void AVehicleNotOwnedOffersCraftingAndTheMakerIsRefusedAtTheTopStar()
	{
		Open();
		Assert.True(EngineHost.Drag(V, 300, 0));
		Assert.False(Active(A + "Detail/UseBtn"));
		Assert.Equal("合成", Text(A + "MakerBtn/Text"));
		Assert.Equal("收集进度：40%", Text(A + "Detail/ProgressTxt"));
		// The bar is 219 wide at 100%, so 40% gives 87.6, compared to 3 decimal places.
		Assert.Equal(219 * 40 / 100f, EngineHost.Find(A + "Detail/ProgressBar").GetComponent<RectTransform>().sizeDelta.x, 3);
		Assert.True(EngineHost.Click(A + "MakerBtn"));
		Assert.True(Logged("maker view of vehicle 3 is not part of this program"));
		Assert.True(Active(A));

		Assert.True(EngineHost.Drag(V, 300, 0));
		// Vehicle 2 at level 3 shows star row 2, its top star, so the maker is refused without
		// opening anything.
		Assert.Equal(Star(2, 2), Text(A + "Detail/Name"));
		Assert.True(EngineHost.Click(A + "MakerBtn"));
		Assert.True(Shows("已经满星"));
		Assert.False(Logged("maker view of vehicle 2"));
		Assert.True(Active(A));
	}

	[Fact]
	public void TheNoticeShowsTheDescriptionAndEachPlusAsksForItsScreen()
	{
		Open();
		Assert.True(EngineHost.Click(V + "InfoBtn"));
		Assert.True(Active(P + "Notice") && !Active(A));
		Assert.Equal(VehicleConfig.vehicleDesc, Text(P + "Notice/Text"));
		Assert.True(EngineHost.Click(P + "Notice/CloseBtn"));
		Assert.True(!Active(P + "Notice") && Active(A));

		Assert.True(EngineHost.Click(V + "mushroom/showSharePanelBtn"));
		Assert.True(Until(() => Asked(ModuleType.SHARE_PANEL)));
		Assert.True(EngineHost.Click(V + "cherry/showCherryRuleBtn"));
		Assert.True(Until(() => Asked(ModuleType.RULESOFJIANGUO_PANEL)));
	}

	[Fact]
	public void UnderACanvasAwayFromTheOriginTheCarouselTurnsAndComesBackToItsPlace()
	{
		Open();
		Assert.True(EngineHost.Click(P + "CloseBtn"));
		EngineHost.Find("UIRoot").transform.position = new Vector3(640, 360, 0);
		Assert.True(EngineHost.Click("UIRoot/LoginPanel/ModeUI/ButtonGroup/BtnVehicle"));
		Assert.True(Until(() => Active(A + "Detail/Name") && Text(A + "Detail") != ""));
		Assert.True(EngineHost.Drag(V, -300, 0));
		EngineHost.RunUntil(() => false, 10);
		Assert.Equal(VehicleConfig.vehicleDic[2].name, Text(A + "Detail"));
		// With UIRoot moved to (640, 360), the carousel must still turn and, after 10 ticks, set
		// Scroll back to local zero.
		Assert.Equal(Vector3.zero, EngineHost.Find(V + "Scroll").transform.localPosition);
	}

	/// <summary>Logs in as alice and opens the vehicle screen from the lobby.</summary>
	void Open()
	{
		SavedAccount(persist, alice.Account, "pw");
		NewRun(persist, server);
		ModuleManager.AddEventListener("show", e => shown.Add((ModuleType)e.EventObj));
		ModuleManager.AddEventListener("hide", e => hidden.Add((ModuleType)e.EventObj));
		// Mushroom 7 is the constructor's balance, so the lobby has the login data before the
		// screen opens.
		Assert.True(Until(() => EngineHost.Find("UIRoot/LoginPanel/ModeUI/ButtonGroup/BtnVehicle") != null && LoginManager.mushRoom.Value == 7));
		Assert.True(EngineHost.Click("UIRoot/LoginPanel/ModeUI/ButtonGroup/BtnVehicle"));
		Assert.True(Until(() => Active(A + "Detail/Name") && Text(A + "Detail") != ""));
	}

	static string Star(int id, int row)
	{
		return VehicleConfig.vehicleMap[id][row].childName;
	}

	static bool[] Dots(string view)
	{
		// Gives one flag per Toggle under DotGroup, in child order; the true flag marks the
		// vehicle or row shown.
		return Array.ConvertAll(EngineHost.Find(view + "DotGroup").GetComponentsInChildren<Toggle>(), t => t.isOn);
	}

	bool Asked(ModuleType type)
	{
		// A screen counts as asked for through either a show event or the logged "the screen ...
		// is not" line.
		return shown.Contains(type) || Logged("the screen " + type + " is not");
	}

	bool Logged(string text)
	{
		lock (log) return log.ToString().Contains(text);
	}
}
