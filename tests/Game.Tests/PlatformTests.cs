/*
 * Boots Main and checks the SDK bridge both ways: debug GUI buttons clicked by label must log
 * their AndroidJava calls in order, and CallBack messages sent to Main must add, or not add,
 * popups under TopUIRoot.
 */
using GameServer;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>
/// The platform bridge (job 29): SDKManager and SDKTest on the start object Main; the debug
/// buttons reach the Android layer's stand-in, native messages reach Main's CallBack.
/// </summary>
public class PlatformTests : GameTest
{

	string Log()
	{
		// A snapshot of the whole log taken under lock(log).
		lock (log) return log.ToString();
	}

	[Fact]
	public void TheDebugButtonsCallTheNativeLayerAndNativeMessagesShowTheirPopUps()
	{
		NewRun(persist, server);
		// Waits for the boot's final log line, so only text written after from is searched.
		Assert.True(Until(() => Log().Contains("Boot 4/4")));
		int from = Log().Length;
		foreach (string label in new[] { "初始化", "登陆", "登出", "支付" })
		{
			EngineHost.Gui(label);
			EngineHost.Tick(1 / 30f);
		}
		string calls = Log().Substring(from);
		int at = 0;
		foreach (string call in new[] { "Init(0)", "Login()", "LogOut()", "Pay()" })
		{
			// Each search starts where the last match was found, so the calls must appear in this
			// order; a missing call gives -1 and fails with its name.
			at = calls.IndexOf("AndroidJava: com.sdk.api.API." + call, at);
			Assert.True(at >= 0, call);
		}

		Assert.True(EngineHost.Send("Main", "CallBack", "BarcodeResult|u10002"));
		Assert.True(EngineHost.Send("Main", "CallBack", "SetGPS|31.2,121.5"));
		string top = EngineHost.Tree("TopUIRoot");
		Assert.Contains("二维码扫描返回:u10002", top);
		Assert.Contains("GPS返回:31.2,121.5", top);
	}

	[Fact]
	public void CallBackShowsThePopUpOfItsEventAndNoneForTheEmptyCases()
	{
		// No server is passed; the callbacks are checked without a login.
		NewRun(persist);
		foreach (string evt in new[] { "QuitGameEvent", "GetGPSError", "RefreshGPS", "SetPoiSearch" })
		{
			Assert.True(EngineHost.Send("Main", "CallBack", evt + "|x"));
			// Checked after each event, so any one of these adding a PopItem fails the test.
			Assert.DoesNotContain("PopItem", EngineHost.Tree("TopUIRoot"));
		}
		foreach (var (evt, pop) in new[] { ("BarcodeResult", "二维码扫描返回:x"), ("SetGPS", "GPS返回:x") })
		{
			Assert.True(EngineHost.Send("Main", "CallBack", evt + "|x"));
			Assert.Contains(pop, EngineHost.Tree("TopUIRoot"));
		}
	}
}
