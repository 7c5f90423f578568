using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The start's login (jobs 2-4) against the server stand-in in-process on loopback ports: each
/// "run" boots a fresh Main with MainEntry on the same persistent folder (PlayerPrefs).
/// </summary>
public class LoginTests : IDisposable
{
	readonly Server server = new Server();
	readonly string persist = Path.Combine(Path.GetTempPath(), "login-tests-" + Guid.NewGuid().ToString("N"));
	bool loggedIn;

	public LoginTests()
	{
		server.Start();
	}

	public void Dispose()
	{
		TeamSocketManager.Close(false);
		server.Stop();
		if (Directory.Exists(persist)) Directory.Delete(persist, true);
	}

	/// <summary>A new run of the program: a clean engine and game statics, the settings pointed at the stand-in.</summary>
	void Boot()
	{
		EngineHost.Reset(Path.Combine(AppContext.BaseDirectory, "Resources"), persist);
		TeamSocketManager.Close(false);
		// The statics a new process starts with.
		LoginManager.RemoveAllEventListener();
		LoginManager.Account = LoginManager.Password = LoginManager.PasswordByServer = LoginManager.Name = string.Empty;
		foreach (string name in new[] { "_cookies", "_cdnConfig", "_reserveIP", "_reservePORT" })
			typeof(LoginManager).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(LoginManager).GetField("_reloginTimes", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
		Global.isFirstLogin = true;
		HttpManager.cookies = null;
		HttpManager.ip = HttpManager.port = null;
		loggedIn = false;
		LoginManager.AddEventListener("loginSuccess", e => loggedIn = true);
		new GameObject("Main").AddComponent<MainEntry>();
		Initiator.instance.serverPort = server.HttpPort.ToString();
		Initiator.instance.cdnUrl = server.CdnUrl;
		Initiator.instance.PhotoCndUrl = server.PhotoCdnUrl;
	}

	/// <summary>Runs frames until the condition holds, waiting at most 10 s for loopback traffic.</summary>
	static bool Until(Func<bool> condition)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!condition())
		{
			if (watch.ElapsedMilliseconds > 10000) return false;
			EngineHost.RunUntil(condition, 1);
			if (!condition()) Thread.Sleep(1);
		}
		return true;
	}

	static bool Shows(string text)
	{
		return EngineHost.Tree().Contains(text);
	}

	Player OnlyAccount()
	{
		return server.Accounts.Values.Single();
	}

	[Fact]
	public void FirstRunLogsInAsGuestAndSavesTheAccount()
	{
		Boot();
		EngineHost.Tick(1 / 30f);
		Assert.True(Shows("正在登录..."));
		Assert.True(Until(() => loggedIn));
		Player guest = OnlyAccount();
		Assert.Equal(guest.Account, PlayerPrefs.GetString(LoginManager.LOCAL_ACCOUNT));
		Assert.Equal(guest.PasswordMd5, PlayerPrefs.GetString(LoginManager.LOCAL_PASSWORD));
		Assert.Equal(guest.Id, LoginManager.playerId);
		Assert.NotNull(server.TeamConnOf(guest));
		Assert.False(Global.isFirstLogin);
	}

	[Fact]
	public void NextRunLogsInWithTheCachedAccount()
	{
		Boot();
		Assert.True(Until(() => loggedIn));
		Boot();
		Assert.True(Until(() => loggedIn));
		Player guest = OnlyAccount();
		Assert.Equal(2, guest.Logins);
		Assert.Equal(guest.Account, LoginManager.Account);
		Assert.NotNull(server.TeamConnOf(guest));
	}

	[Fact]
	public void WrongPasswordShowsItsPopupUntilTheErrorsReachTheLimit()
	{
		Player alice = server.AddAccount("alice", "secret");
		server.MaxPasswordErrors = 2;
		Boot();
		Assert.True(Until(() => loggedIn));

		LoginManager.Login("alice", "wrong");
		Assert.True(Until(() => Shows("账号或密码错误")));
		Assert.Equal(1, alice.FailCount);
		Assert.True(Until(() => !Shows("账号或密码错误")));
		LoginManager.Login("alice", "wrong");
		Assert.True(Until(() => Shows("错误次数已达上限，请次日零点后再试")));
		Assert.True(Until(() => !Shows("错误次数已达上限")));
		LoginManager.Login("alice", "secret");
		Assert.True(Until(() => Shows("错误次数已达上限，请次日零点后再试")));
		Assert.Equal(0, alice.Logins);
	}

	[Fact]
	public void UnknownAccountShowsItsPopupAndTheStartFallsBackToAGuest()
	{
		PlayerPrefsFor("nobody", "x");
		Boot();
		Assert.True(Until(() => Shows("缓存账号不存在,正在尝试用游客账号登录")));
		Assert.True(Until(() => loggedIn));
		Assert.NotEqual("nobody", OnlyAccount().Account);

		LoginManager.Login("nobody", "x");
		Assert.True(Until(() => Shows("账号不存在")));
	}

	[Fact]
	public void MaintenanceShowsTheAlertWhoseButtonRetries()
	{
		server.Maintenance = true;
		Boot();
		Assert.True(Until(() => Shows("服务器维护中，请稍后再试...")));
		Assert.Equal("登录", EngineHost.Find("TopUIRoot/AlertUI/Btns/BtnConfirm/Text").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Empty(server.Accounts);

		server.Maintenance = false;
		Assert.True(EngineHost.Click("TopUIRoot/AlertUI/Btns/BtnConfirm"));
		Assert.True(Until(() => loggedIn));
		Assert.Single(server.Accounts);
	}

	[Fact]
	public void LoginServerDownRetriesThenUsesTheCdnReserveAddress()
	{
		server.LoginDown = true;
		Boot();
		Assert.True(Until(() => loggedIn));
		Assert.Equal(server.ReservePort.ToString(), HttpManager.port);
		Assert.NotNull(server.TeamConnOf(OnlyAccount()));
	}

	void PlayerPrefsFor(string account, string password)
	{
		EngineHost.Reset(null, persist);
		PlayerPrefs.SetString(LoginManager.LOCAL_ACCOUNT, account);
		PlayerPrefs.SetString(LoginManager.LOCAL_PASSWORD, password);
	}
}
