using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameServer;
using Protocol.Bussiness;
using UnityEngine;

/// <summary>What the tests share: runs of the program on a persistent folder (PlayerPrefs), and waits for its frames.</summary>
static class GameRun
{
	/// <summary>
	/// A new run of the program: a clean engine and the game statics a new process starts with, Main with MainEntry,
	/// and the settings pointed at the in-process server when there is one.
	/// </summary>
	public static void NewRun(string persist, Server server = null)
	{
		PetManager.Clear();
		EngineHost.Reset(Path.Combine(AppContext.BaseDirectory, "Resources"), persist);
		TeamSocketManager.Close(false);
		SocketManager.Close(false);
		LoginManager.RemoveAllEventListener();
		LoginManager.Account = LoginManager.Password = LoginManager.PasswordByServer = LoginManager.Name = string.Empty;
		foreach (string name in new[] { "_cookies", "_cdnConfig", "_reserveIP", "_reservePORT" })
			Field(typeof(LoginManager), name).SetValue(null, null);
		Field(typeof(LoginManager), "_reloginTimes").SetValue(null, 0);
		Global.isFirstLogin = true;
		HttpManager.cookies = null;
		HttpManager.ip = HttpManager.port = null;
		// The listeners of the panels of earlier runs go with their process.
		foreach (FieldInfo field in new[] { Field(typeof(HttpManager), "_listeners"), Field(typeof(ModuleManager), "_dispatcher"), Field(typeof(ModuleManager), "_modules") })
			field.SetValue(null, Activator.CreateInstance(field.FieldType));
		foreach (Type manager in new[] { typeof(TeamSocketManager), typeof(SocketManager) })
		{
			object socket = Field(manager, "_socket").GetValue(null);
			((IDictionary)socket.GetType().GetField("_cmdListeners", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(socket)).Clear();
		}
		LoginManager.achlistList = new List<uint>();
		SingletonBase<TeamActivityModel>.Ins.SetData(null);
		LoginManager.jiangguo.Value = LoginManager.mushRoom.Value = 0;
		LoginPanel.isShowTeamReAlertWhenLogin = LoginPanel.isShowSurvivalReAlertWhenLogin = true;
		Field(typeof(LoginPanel), "isShowSignPanelByRedPoint").SetValue(null, true);
		TeamPanel.teamPlayers = new Dictionary<ulong, string>();
		TeamPanel.isTeamPanelIn = TeamPanel.isTeamLeader = TeamPanel.isHasOtherPlayer = TeamPanel.isHasTeam = TeamPanel.isShowByInvite = false;
		// An unfinished tutorial, its hero's physics body and the timers of earlier runs go with their process.
		Field(typeof(GuideManager), "_modules").SetValue(null, null);
		PetManager.guideHero = null;
		((IList)Field(typeof(Physics.APEngine), "_bodies").GetValue(null)).Clear();
		object timers = Field(typeof(SetTimeout), "_timers").GetValue(null);
		((IList)timers.GetType().GetField("_timers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(timers)).Clear();
		new GameObject("Main").AddComponent<MainEntry>();
		if (server == null) return;
		Initiator.instance.serverPort = server.HttpPort.ToString();
		Initiator.instance.cdnUrl = server.CdnUrl;
		Initiator.instance.PhotoCndUrl = server.PhotoCdnUrl;
	}

	static FieldInfo Field(Type type, string name)
	{
		return type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic);
	}

	/// <summary>The account an earlier run saved in the persistent folder, a run that played the tutorial (so login shows the lobby).</summary>
	public static void SavedAccount(string persist, string account, string password)
	{
		EngineHost.Reset(null, persist);
		PlayerPrefs.SetString(LoginManager.LOCAL_ACCOUNT, account);
		PlayerPrefs.SetString(LoginManager.LOCAL_PASSWORD, password);
		PlayerPrefs.SetInt(LoginPanel.ALREADY_PLAYED, 1);
	}

	/// <summary>Runs frames until the condition holds, waiting at most 10 s for loopback traffic.</summary>
	public static bool Until(Func<bool> condition)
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

	public static bool Shows(string text)
	{
		return EngineHost.Tree().Contains(text);
	}

	public static string Text(string path)
	{
		return EngineHost.Find(path).GetComponent<UnityEngine.UI.Text>().text;
	}

	public static bool Active(string path)
	{
		GameObject go = EngineHost.Find(path);
		return go != null && go.activeInHierarchy;
	}

	/// <summary>The next frame of that command on a raw team or room connection (earlier ones are skipped); buffer keeps what is read beyond it.</summary>
	public static T ReadFrame<T>(TcpClient client, ref byte[] buffer, int cmd)
	{
		while (true)
		{
			int size;
			while ((size = CmdUtil.FrameSize(buffer, 0, buffer.Length)) < 0)
			{
				byte[] chunk = new byte[65536];
				int n = client.GetStream().Read(chunk, 0, chunk.Length);
				if (n <= 0) throw new IOException("server closed");
				Array.Resize(ref buffer, buffer.Length + n);
				Array.Copy(chunk, 0, buffer, buffer.Length - n, n);
			}
			ByteArray frame = new ByteArray();
			frame.WriteBytes(buffer, 0, size);
			buffer = buffer[size..];
			ReceivePackage pack = CmdUtil.ParseCmd(frame);
			if (pack.CmdID == cmd) return ProtoBuf.Serializer.Deserialize<T>(pack.BodyStream);
		}
	}
}

/// <summary>
/// What a job's tests set up alike: the server stand-in in-process, a persistent folder of their own and the
/// program's console output captured in log; Dispose closes the team connection and removes them again.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly Server server = new Server();
	protected readonly string persist;
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter stdout = Console.Out;

	protected GameTest()
	{
		persist = Path.Combine(Path.GetTempPath(), GetType().Name + "-" + Guid.NewGuid().ToString("N"));
		server.Start();
		Console.SetOut(log);
	}

	public virtual void Dispose()
	{
		Console.SetOut(stdout);
		TeamSocketManager.Close(false);
		server.Stop();
		if (Directory.Exists(persist)) Directory.Delete(persist, true);
	}
}
