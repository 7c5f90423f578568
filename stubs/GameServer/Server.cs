// The game's servers, a plain stand-in (not the real servers): the HTTP message server (POST /msg,
// form field c), a reserve copy of it (the address the CDN's Main.xml gives), the CDN's static
// files, the team server and the room server, in one process on 127.0.0.1. State lives in memory;
// every answer is computed from that state and the request. Packages use the game's own codec
// (Protocol.Bussiness.CmdUtil over ByteArray) and message classes (usercmd).
//
// Adding handlers without editing this file: write another file with `public partial class Server`
// and mark its methods with an attribute; the constructor finds them by reflection.
//     [Http(MsgType.DetailInfo)] byte[] DetailInfo(HttpCall call)   -> return Reply(call, msg) or Error(code)
//     [Http(3)] byte[] IntoRoom(HttpCall call)                        (LoginManager's literal commands)
//     [Team(TeamCmd.CreateTeam)] void CreateTeam(Conn conn, ReceivePackage pack)  -> conn.Send(...)
//     [Room(MsgTypeCmd.UnderWater)] void UnderWater(Conn conn, ReceivePackage pack)
// Per-player state goes into `public partial class Player` fields in the same way. Handlers run one
// at a time (under Sync), so they may touch the state freely.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Protocol.Bussiness;
using usercmd;

namespace GameServer
{
	[AttributeUsage(AttributeTargets.Method)]
	public class HttpAttribute : Attribute
	{
		public readonly int Cmd;
		public HttpAttribute(int cmd) { Cmd = cmd; }
		public HttpAttribute(MsgType cmd) { Cmd = (int)cmd; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class TeamAttribute : Attribute
	{
		public readonly TeamCmd Cmd;
		public TeamAttribute(TeamCmd cmd) { Cmd = cmd; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class RoomAttribute : Attribute
	{
		public readonly MsgTypeCmd Cmd;
		public RoomAttribute(MsgTypeCmd cmd) { Cmd = cmd; }
	}

	/// <summary>One POST /msg: the command, the form, the player of the session cookie (or null).</summary>
	public class HttpCall
	{
		public int Cmd;
		public NameValueCollection Form;
		public Player Player;
		public string SetCookie;	// set by a handler to answer with Set-Cookie

		/// <summary>A form field the client escaped itself before WWWForm escaped it again.</summary>
		public string Text(string name)
		{
			return Uri.UnescapeDataString(Form[name] ?? "");
		}
	}

	/// <summary>One TCP connection to the team or the room server.</summary>
	public class Conn
	{
		public TcpClient Client;
		public Player Player;	// set by the server's Login

		public void Send(int cmd, object body)
		{
			byte[] bytes = CmdUtil.Pack(cmd, body);
			lock (this)
			{
				try { Client.GetStream().Write(bytes, 0, bytes.Length); }
				catch (Exception) { }
			}
		}

		public void Send(TeamCmd cmd, object body) { Send((int)cmd, body); }

		public void Close() { Client.Close(); }
	}

	public partial class Player
	{
		public ulong Id;
		public string Account;
		public string PasswordMd5;
		public string Name;
		public bool Guest;
		public uint Icon = 1;
		public uint Sex;
		public uint Age;
		public string Tel = "";
		public string PassIcon = "";
		public uint MaxLevel;
		public int Logins;
		public int FailCount;	// wrong passwords on FailDay
		public DateTime FailDay;
	}

	public partial class Server
	{
		public delegate byte[] HttpHandler(HttpCall call);
		public delegate void TcpHandler(Conn conn, ReceivePackage pack);

		public readonly object Sync = new object();
		public int HttpPort, CdnPort, ReservePort, TeamPort, RoomPort;

		// Switches.
		public bool Maintenance;	// logins of accounts not on WhiteList get ErrorCodeWhiteList
		public HashSet<string> WhiteList = new HashSet<string>();
		/// <summary>The main HTTP listener is closed (connections refused) while the CDN and the reserve stay up.</summary>
		public bool LoginDown
		{
			get { return !_main.IsListening; }
			set
			{
				if (value == LoginDown) return;
				if (value) _main.Stop();
				else Listen(_main, ServeMsg);
			}
		}
		public int MaxPasswordErrors = 5;
		/// <summary>The server's clock: login's TimeNow, the sign-in days and the sign red point. A test may set it.</summary>
		public Func<DateTime> Clock = () => DateTime.Now;
		public DateTime Now { get { return Clock(); } }

		// State.
		public Dictionary<string, Player> Accounts = new Dictionary<string, Player>();
		public Dictionary<string, Player> Sessions = new Dictionary<string, Player>();	// cookie sid
		public Dictionary<string, Player> GateKeys = new Dictionary<string, Player>();	// team login keys
		public List<Conn> TeamConns = new List<Conn>();
		public List<Conn> RoomConns = new List<Conn>();
		public Dictionary<string, byte[]> Photos = new Dictionary<string, byte[]>();	// CDN /photo/<name>
		private ulong _nextId = 10001;

		private Dictionary<int, HttpHandler> _http = new Dictionary<int, HttpHandler>();
		private Dictionary<int, TcpHandler> _team = new Dictionary<int, TcpHandler>();
		private Dictionary<int, TcpHandler> _room = new Dictionary<int, TcpHandler>();
		private List<HttpListener> _httpListeners = new List<HttpListener>();
		private HttpListener _main;
		private List<TcpListener> _tcpListeners = new List<TcpListener>();

		public Server()
		{
			foreach (MethodInfo m in typeof(Server).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				HttpAttribute h = m.GetCustomAttribute<HttpAttribute>();
				if (h != null) _http[h.Cmd] = (HttpHandler)m.CreateDelegate(typeof(HttpHandler), this);
				TeamAttribute t = m.GetCustomAttribute<TeamAttribute>();
				if (t != null) _team[(int)t.Cmd] = (TcpHandler)m.CreateDelegate(typeof(TcpHandler), this);
				RoomAttribute r = m.GetCustomAttribute<RoomAttribute>();
				if (r != null) _room[(int)r.Cmd] = (TcpHandler)m.CreateDelegate(typeof(TcpHandler), this);
			}
		}

		/// <summary>Starts every listener on 127.0.0.1; a port of 0 takes a free one. The ports are in the *Port fields.</summary>
		public void Start(int httpPort = 0, int cdnPort = 0, int reservePort = 0, int teamPort = 0, int roomPort = 0)
		{
			TeamPort = StartTcp(teamPort, _team, TeamConns);
			RoomPort = StartTcp(roomPort, _room, RoomConns);
			HttpPort = StartHttp(httpPort, ServeMsg);
			_main = _httpListeners[_httpListeners.Count - 1];
			ReservePort = StartHttp(reservePort, ServeMsg);
			CdnPort = StartHttp(cdnPort, ServeCdn);
		}

		public void Stop()
		{
			foreach (HttpListener l in _httpListeners) l.Close();
			foreach (TcpListener l in _tcpListeners) l.Stop();
			lock (Sync)
			{
				foreach (Conn c in TeamConns) c.Close();
				foreach (Conn c in RoomConns) c.Close();
			}
		}

		public string CdnUrl { get { return "http://127.0.0.1:" + CdnPort + "/"; } }
		public string PhotoCdnUrl { get { return CdnUrl + "photo/"; } }

		/// <summary>A registered account with a known password (the console's "account" command and the tests).</summary>
		public Player AddAccount(string account, string password)
		{
			lock (Sync)
			{
				Player p = NewPlayer(account, GeneralUtils.ToMd5(password));
				p.Guest = false;
				return p;
			}
		}

		public Player NewPlayer(string account, string passwordMd5)
		{
			Player p = new Player();
			p.Id = _nextId++;
			p.Account = account ?? ("U" + p.Id);
			p.PasswordMd5 = passwordMd5;
			p.Name = "玩家" + p.Id;
			p.Guest = true;
			Accounts[p.Account] = p;
			return p;
		}

		public Conn TeamConnOf(Player p)
		{
			lock (Sync) return TeamConns.Find(c => c.Player == p);
		}

		// ---------------- helpers for handlers ----------------

		public static byte[] Reply(HttpCall call, object msg)
		{
			return CmdUtil.Pack(call.Cmd, msg);
		}

		public static byte[] Error(uint code, ulong param = 0)
		{
			RetErrorMsg err = new RetErrorMsg();
			err.RetCode = code;
			err.Params = param;
			return CmdUtil.Pack(4, err);
		}

		public static string NewToken()
		{
			return Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant();
		}

		// ---------------- HTTP ----------------

		private int StartHttp(int port, Action<HttpListenerContext> serve)
		{
			if (port == 0) port = FreePort();
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			_httpListeners.Add(listener);
			Listen(listener, serve);
			return port;
		}

		private static void Listen(HttpListener listener, Action<HttpListenerContext> serve)
		{
			listener.Start();
			Task.Run(async () =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext ctx;
					try { ctx = await listener.GetContextAsync(); }
					catch (Exception) { break; }
					_ = Task.Run(() =>
					{
						try { serve(ctx); }
						catch (Exception e) { Console.WriteLine("GameServer: " + e); ctx.Response.Abort(); }
					});
				}
			});
		}

		private static int FreePort()
		{
			TcpListener t = new TcpListener(IPAddress.Loopback, 0);
			t.Start();
			int port = ((IPEndPoint)t.LocalEndpoint).Port;
			t.Stop();
			return port;
		}

		private void ServeMsg(HttpListenerContext ctx)
		{
			if (ctx.Request.HttpMethod != "POST" || ctx.Request.Url.AbsolutePath != "/msg")
			{
				Answer(ctx, 404, null);
				return;
			}
			string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
			HttpCall call = new HttpCall();
			call.Form = System.Web.HttpUtility.ParseQueryString(body);
			int cmd;
			int.TryParse(call.Form["c"], out cmd);
			call.Cmd = cmd;
			byte[] reply;
			lock (Sync)
			{
				string sid = SessionId(ctx.Request.Headers["Cookie"]);
				if (sid != null) Sessions.TryGetValue(sid, out call.Player);
				HttpHandler handler;
				if (!_http.TryGetValue(cmd, out handler))
				{
					Console.WriteLine("GameServer: no handler for c=" + cmd);
					Answer(ctx, 404, null);
					return;
				}
				reply = handler(call);
			}
			if (call.SetCookie != null) ctx.Response.AppendHeader("Set-Cookie", call.SetCookie);
			Answer(ctx, 200, reply);
		}

		private static string SessionId(string cookie)
		{
			if (cookie == null) return null;
			foreach (string part in cookie.Split(';'))
			{
				string p = part.Trim();
				if (p.StartsWith("sid=")) return p.Substring(4);
			}
			return null;
		}

		private void ServeCdn(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath;
			if (path == "/Main.xml")
			{
				string xml = "<root><reserveIP IP=\"127.0.0.1\" port=\"" + ReservePort + "\"/></root>";
				Answer(ctx, 200, Encoding.UTF8.GetBytes(xml));
				return;
			}
			byte[] photo = null;
			if (path.StartsWith("/photo/"))
			{
				lock (Sync) Photos.TryGetValue(Uri.UnescapeDataString(path.Substring(7)), out photo);
			}
			Answer(ctx, photo != null ? 200 : 404, photo);
		}

		private static void Answer(HttpListenerContext ctx, int status, byte[] body)
		{
			ctx.Response.StatusCode = status;
			body = body ?? new byte[0];
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}

		// ---------------- TCP (team and room servers) ----------------

		private int StartTcp(int port, Dictionary<int, TcpHandler> handlers, List<Conn> conns)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			_tcpListeners.Add(listener);
			Task.Run(async () =>
			{
				while (true)
				{
					TcpClient client;
					try { client = await listener.AcceptTcpClientAsync(); }
					catch (Exception) { break; }
					Conn conn = new Conn();
					conn.Client = client;
					lock (Sync) conns.Add(conn);
					Thread reader = new Thread(() => ReadFrames(conn, handlers, conns));
					reader.IsBackground = true;
					reader.Start();
				}
			});
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		private void ReadFrames(Conn conn, Dictionary<int, TcpHandler> handlers, List<Conn> conns)
		{
			byte[] buffer = new byte[65536];
			int count = 0;
			try
			{
				NetworkStream stream = conn.Client.GetStream();
				while (true)
				{
					if (count == buffer.Length) Array.Resize(ref buffer, buffer.Length * 2);
					int read = stream.Read(buffer, count, buffer.Length - count);
					if (read <= 0) break;
					count += read;
					int offset = 0;
					int size;
					while ((size = CmdUtil.FrameSize(buffer, offset, count - offset)) > 0)
					{
						ByteArray frame = new ByteArray();
						frame.WriteBytes(buffer, offset, size);
						ReceivePackage pack = CmdUtil.ParseCmd(frame);
						offset += size;
						lock (Sync)
						{
							TcpHandler handler;
							if (handlers.TryGetValue(pack.CmdID, out handler)) handler(conn, pack);
							else Console.WriteLine("GameServer: no handler for tcp cmd " + pack.CmdID);
						}
					}
					Buffer.BlockCopy(buffer, offset, buffer, 0, count - offset);
					count -= offset;
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			catch (Exception e) { Console.WriteLine("GameServer: " + e); }
			lock (Sync)
			{
				conns.Remove(conn);
				if (conns == RoomConns) LeaveRoom(conn);
			}
			conn.Client.Close();
		}
	}
}
