/*
 * Checks the share panel opened from the lobby and from the vehicle screen. Each test creates
 * alice on the server and saves her login under persist, then starts a run with Boot, so Player
 * fields must be set before Boot to be what the client first reads. Panels are found and clicked
 * by path, and Text reads labels under Panel. The first two tests share AssertQrCode and
 * AssertCopiesAndSaves, so the code image, clipboard and saved PNG are checked both with and
 * without the counts.
 */
using System;
using System.IO;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;

/// <summary>
/// The share screen (job 15): opened from the lobby after a real login, with the server stand-in
/// in-process on loopback ports.
/// </summary>
public class ShareTests : GameTest
{
	const string Panel = "UIRoot/ShareGamePanel/mainPanel/";

	[Fact]
	public void ShareScreenShowsTheRewardsTheLinkAndItsQrCodeThenCopiesSavesSharesAndCloses()
	{
		Player alice = Alice();
		// ShareDay is the server's today, so ShareDayNum 3 shows as Today; the second test moves
		// it a day back to get 0.
		alice.ShareDay = server.Now.Date; alice.ShareDayNum = 3; alice.ShareTotal = 11;
		Boot();
		OpenShare();
		// Until waits because the counts come from a server reply after the panel opens; Today is
		// read only once Total has arrived.
		Assert.True(Until(() => Text("Total") == "11"));
		Assert.Equal("3", Text("Today"));
		string url = ShareSDKCenterPlugins.OFFICIAL_URL + "cl/index_ms_az.html?id=" + alice.Id + "&Account=" + Uri.EscapeDataString(alice.Account);
		Assert.Equal(url, Text("URL"));
		AssertQrCode();

		AssertCopiesAndSaves(url);
		Assert.True(EngineHost.Click(Panel + "Share"));
		// Share writes the uid and account to the log and reaches the Android activity through the
		// logged AndroidJava call.
		Assert.Contains("Share uid, " + alice.Id + " account, " + alice.Account, log.ToString());
		Assert.Contains("AndroidJava: com.unity3d.player.UnityPlayer.currentActivity()", log.ToString());

		Assert.True(EngineHost.Click(Panel + "Close"));
		Assert.Null(EngineHost.Find("UIRoot/ShareGamePanel"));
		Assert.True(EngineHost.Find("UIRoot/LoginPanel").activeInHierarchy);
	}

	[Fact]
	public void TodayIsZeroAfterTheRewardDayAndWithTheMessageServerDownOnlyTheCountsAreMissing()
	{
		Player alice = Alice();
		alice.ShareDay = server.Now.Date.AddDays(-1); alice.ShareDayNum = 4; alice.ShareTotal = 9;
		Boot();
		OpenShare();
		Assert.True(Until(() => Text("Total") == "9"));
		Assert.Equal("0", Text("Today"));
		Assert.True(EngineHost.Click(Panel + "Close"));

		// With LoginDown the ShareData request fails, and the reopened panel shows 0 for both
		// counts instead of keeping the earlier 9. The URL, code, copy and save still work from
		// the client's own id and account.
		server.LoginDown = true;
		OpenShare();
		Assert.True(Until(() => log.ToString().Contains("http ShareData failed")));
		Assert.Equal("0", Text("Today"));
		Assert.Equal("0", Text("Total"));
		Assert.Contains("id=" + alice.Id + "&Account=" + Uri.EscapeDataString(LoginManager.Account), Text("URL"));
		AssertQrCode();
		AssertCopiesAndSaves(Text("URL"));
	}

	[Fact]
	public void TheVehicleScreensPlusButtonsShowTheCherryRulesAndTheShareScreenAndTheirCloseBringsTheAvatarBack()
	{
		Alice();
		Boot();
		const string V = "UIRoot/VehiclePanel/Vehicle/", Avatar = V + "Scroll/Avatar", Rules = "UIRoot/RulesOfGetJiangGuoPanel/";
		Assert.True(Until(() => EngineHost.Find("UIRoot/LoginPanel/ModeUI/ButtonGroup/BtnVehicle") != null));
		Assert.True(EngineHost.Click("UIRoot/LoginPanel/ModeUI/ButtonGroup/BtnVehicle"));
		Assert.True(Until(() => EngineHost.Find(Avatar + "/Detail") != null && EngineHost.Find(Avatar + "/Detail").GetComponent<Text>().text != ""));
		EngineHost.RunUntil(() => false, 10);	// the avatar shows 0.1 s after the first view
		Assert.True(EngineHost.Find(Avatar).activeInHierarchy);

		Assert.True(EngineHost.Click(V + "cherry/showCherryRuleBtn"));
		Assert.False(EngineHost.Find(Avatar).activeInHierarchy);
		Assert.Equal(RulesConfig.get("rule_of_cherry"), EngineHost.Find(Rules + "bg/rule/details").GetComponent<Text>().text);
		Assert.Contains("小浆果", EngineHost.Find(Rules + "bg/rule/details").GetComponent<Text>().text);
		Assert.True(EngineHost.Click(Rules + "CloseBtn"));
		Assert.Null(EngineHost.Find("UIRoot/RulesOfGetJiangGuoPanel"));
		Assert.True(EngineHost.Find(Avatar).activeInHierarchy);

		Assert.True(EngineHost.Click(V + "mushroom/showSharePanelBtn"));
		Assert.False(EngineHost.Find(Avatar).activeInHierarchy);
		// The trailing & makes sure the matched id is the whole id parameter, not a prefix of a
		// longer number.
		Assert.True(Until(() => Text("URL").Contains("id=" + LoginManager.playerId + "&")));
		Assert.True(EngineHost.Click(Panel + "Close"));
		Assert.Null(EngineHost.Find("UIRoot/ShareGamePanel"));
		Assert.True(EngineHost.Find(Avatar).activeInHierarchy);
	}

	[Fact]
	public void AScreenshotThatNeverAppearsIsToldAndSharedOnce()
	{
		Alice();
		Boot();
		Assert.True(Until(() => EngineHost.Find("UIRoot/LoginPanel/ModeUI/ButtonGroup/BtnShare") != null));
		ModuleManager.Show(ModuleType.SHARESCREENSHOT_PANEL, null);	// as the battle result's BtnShareImage
		// Deleting every ClScreenshot file under dataPath makes sure the screenshot the panel
		// waits for is never found.
		foreach (string file in Directory.GetFiles(Application.dataPath, "ClScreenshot*")) File.Delete(file);
		Assert.True(EngineHost.RunUntil(() => Shows("截屏分享失败，请稍后再试。"), 90));
		EngineHost.RunUntil(() => false, 30);
		// Split yields one more piece than there are matches, so 2 means the image path was shared
		// exactly once, even after 30 more ticks.
		Assert.Equal(2, log.ToString().Split("Share imagePath, ").Length);
	}

	/// <summary>Logs in and taps 分享 in the lobby.</summary>
	void OpenShare()
	{
		Assert.True(Until(() => EngineHost.Find("UIRoot/LoginPanel/ModeUI/ButtonGroup/BtnShare") != null));
		Assert.True(EngineHost.Click("UIRoot/LoginPanel/ModeUI/ButtonGroup/BtnShare"));
		Assert.NotNull(EngineHost.Find("UIRoot/ShareGamePanel"));
	}

	static void AssertQrCode()
	{
		// The code is a 154 by 154 texture, 23716 pixels. Requiring over 1000 dark pixels (red
		// below 0.5) and over 1000 light ones makes a blank or solid image fail.
		Texture2D qr = EngineHost.Find(Panel + "QRCode").GetComponent<Image>().sprite.texture;
		Assert.Equal(154, qr.width);
		Assert.Equal(154, qr.height);
		int dark = 0, light = 0;
		for (int y = 0; y < qr.height; y++)
		{
			for (int x = 0; x < qr.width; x++)
			{
				if (qr.GetPixel(x, y).r < 0.5f) dark++;
				else light++;
			}
		}
		Assert.True(dark > 1000 && light > 1000);
	}

	void AssertCopiesAndSaves(string url)
	{
		Assert.True(EngineHost.Click(Panel + "Copy"));
		Assert.Equal(url, GUIUtility.systemCopyBuffer);
		// Save must add exactly one PNG under persist. The new file is the one in after that is
		// not in before, and it must decode to the same 154 by 154 size as the code.
		string[] before = Directory.GetFiles(persist, "*.png");
		Assert.True(EngineHost.Click(Panel + "Save"));
		string[] after = Directory.GetFiles(persist, "*.png");
		Assert.Equal(before.Length + 1, after.Length);
		Texture2D saved = new Texture2D(1, 1);
		Assert.True(saved.LoadImage(File.ReadAllBytes(Array.Find(after, f => Array.IndexOf(before, f) < 0))));
		Assert.Equal(154, saved.width);
		Assert.Equal(154, saved.height);
	}

	static string Text(string path)
	{
		return EngineHost.Find(Panel + path).GetComponent<Text>().text;
	}

	Player Alice()
	{
		Player alice = server.AddAccount("alice", "pw");
		// Stores the login under persist so the run that Boot starts logs in as her.
		SavedAccount(persist, alice.Account, "pw");
		return alice;
	}

	void Boot()
	{
		NewRun(persist, server);
	}
}
