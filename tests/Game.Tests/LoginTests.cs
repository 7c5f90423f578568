/*
 * Checks the client's start-up login against the in-process server: Boot starts a new run, resets
 * loggedIn and sets it on "loginSuccess", and each test then waits with Until. Server switches set
 * before Boot (Maintenance, LoginDown, MaxPasswordErrors) choose the path taken. Saved credentials
 * live in the persist folder, so a second Boot within one test is the next run of the program.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>
/// The start's login (jobs 2-4) against the server stand-in in-process on loopback ports: each
/// "run" boots a fresh Main with MainEntry on the same persistent folder (PlayerPrefs).
/// </summary>
public class LoginTests : GameTest
{
	bool loggedIn;

	/// <summary>A new run of the program that notes its login.</summary>
	void Boot()
	{
		NewRun(persist, server);
		// Reset before the listener is added, so a flag from the previous run cannot pass the next
		// wait.
		loggedIn = false;
		LoginManager.AddEventListener("loginSuccess", e => loggedIn = true);
	}

	Player OnlyAccount()
	{
		// Single throws unless there is exactly one account, so it also proves that no extra guest
		// was created.
		return server.Accounts.Values.Single();
	}

	[Fact]
	public void FirstRunLogsInAsGuestAndSavesTheAccount()
	{
		Boot();
		// One tick shows the logging-in popup before the login can complete.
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
		// Two logins on one account show that the second run reused the cached account instead of
		// making a new guest.
		Assert.Equal(2, guest.Logins);
		Assert.Equal(guest.Account, LoginManager.Account);
		Assert.NotNull(server.TeamConnOf(guest));
	}

	[Fact]
	public void ALoginSavesThePasswordsHashWithWhichTheNextRunLogsIn()
	{
		Player alice = server.AddAccount("alice", "secret");
		SavedAccount(persist, "alice", "secret");
		Boot();
		Assert.True(Until(() => loggedIn));
		Assert.Equal(alice.PasswordMd5, PlayerPrefs.GetString(LoginManager.LOCAL_PASSWORD));
		Boot();
		Assert.True(Until(() => loggedIn));
		Assert.Equal(2, alice.Logins);
	}

	[Fact]
	public void WrongPasswordShowsItsPopupUntilTheErrorsReachTheLimit()
	{
		Player alice = server.AddAccount("alice", "secret");
		// With a limit of 2, the first wrong password shows the error popup and sets FailCount to
		// 1, and the second reaches the limit; after that even the right password is refused.
		server.MaxPasswordErrors = 2;
		Boot();
		Assert.True(Until(() => loggedIn));

		LoginManager.Login("alice", "wrong");
		Assert.True(Until(() => Shows("账号或密码错误")));
		Assert.Equal(1, alice.FailCount);
		// Waits for the popup to close so that the next Shows sees a new popup.
		Assert.True(Until(() => !Shows("账号或密码错误")));
		LoginManager.Login("alice", "wrong");
		Assert.True(Until(() => Shows("错误次数已达上限，请次日零点后再试")));
		Assert.True(Until(() => !Shows("错误次数已达上限")));
		LoginManager.Login("alice", "secret");
		Assert.True(Until(() => Shows("错误次数已达上限，请次日零点后再试")));
		// The boot logged in as a guest, not as alice, so 0 logins proves that no alice login went
		// through.
		Assert.Equal(0, alice.Logins);
	}

	[Fact]
	public void UnknownAccountShowsItsPopupAndTheStartFallsBackToAGuest()
	{
		SavedAccount(persist, "nobody", "x");
		Boot();
		// A saved account the server lacks falls back to a guest, and OnlyAccount shows that only
		// that guest exists.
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
		// No account is created while maintenance is on.
		Assert.Empty(server.Accounts);

		server.Maintenance = false;
		// The alert's confirm button retries the login, which now succeeds and creates the guest.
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
		// After the login server fails, the client's port is the server's reserve port.
		Assert.Equal(server.ReservePort.ToString(), HttpManager.port);
		Assert.NotNull(server.TeamConnOf(OnlyAccount()));
	}
}
