// The server stand-in's room (battle) server: c=3 gives a key to a room of the map and mode, the
// room's Login takes that key (or a team match's, from StartGame/JoinTeam), and a tick moves each
// ball along its last MsgMove and sends the room's scene to its players. Dives are told to the
// room. There is no eating, no skill and no death here; a room ends at its end time
// (BattleEndHandlers.cs). See Server.cs.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using ProtoBuf;
using Protocol.Bussiness;
using usercmd;

namespace GameServer
{
	public partial class Player
	{
		public Room Room;	// the room the player is in (in a match), or null
	}

	/// <summary>One battle room: its map and mode, the map's size and the balls in it.</summary>
	public partial class Room
	{
		public uint MapId, MapType, TeamRoomId;	// TeamRoomId: the team match it plays, 0 for none
		public int Mode;
		public float Width, Height;
		public int Joins;	// c=3 players let in, whose team ids alternate
		public List<Ball> Balls = new List<Ball>();
	}

	/// <summary>A player's ball: where it is (y down), where it heads, its looks and state.</summary>
	public partial class Ball
	{
		public Player Player;
		public Conn Conn;
		public uint Id, Animal = 1, Team, Hp, Water = 100;
		public float X, Y, Angle;
		public bool Moving, Under;
		public int Lives;
		public List<uint> Skins = new List<uint>();
		public uint Vehicle, VehicleLevel;
	}

	public partial class Server
	{
		public const int RoomSize = 10;
		public float BallSpeed = 300f;	// map units a second
		public int TickMs = 100;
		public List<Room> Rooms = new List<Room>();
		public Dictionary<string, KeyValuePair<Player, Room>> RoomKeys = new Dictionary<string, KeyValuePair<Player, Room>>();	// keys from c=3 and joins
		private Timer _tick;
		private uint _nextBallId = 1;
		private Dictionary<uint, float[]> _mapSizes = new Dictionary<uint, float[]>();

		/// <summary>A key that lets the player into that room.</summary>
		public string RoomKey(Player p, Room room)
		{
			string key = NewToken();
			RoomKeys[key] = new KeyValuePair<Player, Room>(p, room);
			return key;
		}

		public Room NewRoom(uint mapId, int mode, uint teamRoomId)
		{
			if (GameConfig.GetBattleDef(mapId) == null) GameConfig.Parse(ConfigNode("game.xml"));
			BattleDef def = GameConfig.GetBattleDef(mapId);
			float[] size;
			if (!_mapSizes.TryGetValue(mapId, out size))
			{
				XmlNode map = ConfigNode(mapId + ".xml", "map");
				size = new float[] { float.Parse(map.Attributes["width"].Value), float.Parse(map.Attributes["height"].Value) };
				_mapSizes[mapId] = size;
			}
			Room room = new Room();
			room.MapId = mapId;
			room.MapType = def != null ? def.mapType : 0;
			room.Mode = mode;
			room.TeamRoomId = teamRoomId;
			room.End = RoomEnd(teamRoomId);
			room.Width = size[0];
			room.Height = size[1];
			Rooms.Add(room);
			if (_tick == null) _tick = new Timer(Tick, null, TickMs, TickMs);
			return room;
		}

		static XmlNode ConfigNode(string file, string root = "config")
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(DataFile(file));
			return doc.SelectSingleNode(root);
		}

		static int Survive(string name)
		{
			if (!SurviveConfig.paramDic.ContainsKey(name)) SurviveConfig.Parse(ConfigNode("survive.xml"));
			return int.Parse(SurviveConfig.paramDic[name]);
		}

		/// <summary>Into a room (c=3): a survival map needs survive.xml's rank; else a key to an open room of that map and mode, or a new one.</summary>
		[Http(3)]
		byte[] IntoRoom(HttpCall call)
		{
			Player p = call.Player;
			uint scene;
			int model;
			uint.TryParse(call.Form["scene"], out scene);
			int.TryParse(call.Form["model"], out model);
			if (GameConfig.GetBattleDef(scene) == null) GameConfig.Parse(ConfigNode("game.xml"));
			BattleDef def = GameConfig.GetBattleDef(scene);
			if (p == null || def == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			if (def.mapType == MapType.SPACE_SURVIVAL && p.Level < Survive("minRankLevel"))
			{
				return Error(LoginServerErrorCode.ErrorCodeSurvivalBattleRankError, p.Level);
			}
			Room room = Rooms.Find(r => r.MapId == scene && r.Mode == model && r.Balls.Count < RoomSize) ?? NewRoom(scene, model, 0);
			RetIntoFRoom msg = new RetIntoFRoom();
			msg.Addr = "127.0.0.1:" + RoomPort;
			msg.Key = RoomKey(p, room);
			msg.Model = (uint)model;
			msg.SceneId = scene;
			msg.ticketnum = p.Tickets;
			return Reply(call, msg);
		}

		/// <summary>The room's Login: a key from c=3 or a join (its room), from StartGame/JoinTeam or a join (the team match's room), or from a survival match's join; an unknown key closes.</summary>
		[Room(MsgTypeCmd.Login)]
		void RoomLogin(Conn conn, ReceivePackage pack)
		{
			ReqTeamLogin req = Serializer.Deserialize<ReqTeamLogin>(pack.BodyStream);
			string key = req.Key ?? "";
			KeyValuePair<Player, Room> entry;
			Player p;
			Room room;
			uint team = 0;
			if (RoomKeys.TryGetValue(key, out entry))
			{
				RoomKeys.Remove(key);
				p = entry.Key;
				room = entry.Value;
			}
			else if (TeamRoomKeys.TryGetValue(key, out p))
			{
				TeamRoomKeys.Remove(key);
				room = Rooms.Find(r => r.TeamRoomId == p.TeamRoomId) ?? NewRoom(LoginManager.defaultTeamBattleMapId, BattleModeType.TEAM, p.TeamRoomId);
				team = 1;
			}
			else if (SurvivalRoomKeys.TryGetValue(key, out p))
			{
				SurvivalRoomKeys.Remove(key);
				room = Rooms.Find(r => r.MapId == p.SurvivalScene) ?? NewRoom(p.SurvivalScene, GameConfig.GetBattleDef(p.SurvivalScene).battleMode, 0);
			}
			else
			{
				Console.WriteLine("GameServer: room login with an unknown key");
				conn.Close();
				return;
			}
			if (!Rooms.Contains(room)) Rooms.Add(room);
			Ball ball = room.Balls.Find(b => b.Player == p);
			if (ball == null)
			{
				LeaveRoom(p);
				ball = new Ball();
				ball.Player = p;
				ball.Id = _nextBallId++;
				ball.X = (float)(Random.Shared.NextDouble() * room.Width);
				ball.Y = (float)(Random.Shared.NextDouble() * room.Height);
				ball.Hp = uint.Parse(ConfigNode("level.xml").SelectSingleNode("level[@id='" + ball.Animal + "']").Attributes["hp"].Value);
				ball.Lives = room.MapType == MapType.SPACE_SURVIVAL ? Survive("lives") : 0;
				foreach (KeyValuePair<uint, bool> skin in p.Skins)
				{
					if (skin.Value) ball.Skins.Add(skin.Key);
				}
				ball.Vehicle = (uint)p.RiddenVehicle;
				p.VehicleLevels.TryGetValue(p.RiddenVehicle, out ball.VehicleLevel);
				if (room.Mode == BattleModeType.TEAM) ball.Team = team != 0 ? team : (uint)(room.Joins++ % 2 + 1);
				room.Balls.Add(ball);
			}
			else if (ball.Conn != null && ball.Conn != conn)
			{
				ball.Conn.Close();
			}
			if (!string.IsNullOrEmpty(req.Name)) p.Name = req.Name;
			ball.Conn = conn;
			conn.Player = p;
			p.Room = room;
			SendScene(room);
		}

		/// <summary>The ball of the player on this connection, or null.</summary>
		Ball BallOf(Conn conn)
		{
			Room room = conn.Player != null ? conn.Player.Room : null;
			return room != null ? room.Balls.Find(b => b.Conn == conn) : null;
		}

		[Room(MsgTypeCmd.Move)]
		void Move(Conn conn, ReceivePackage pack)
		{
			Ball ball = BallOf(conn);
			if (ball == null) return;
			ball.Angle = Serializer.Deserialize<MsgMove>(pack.BodyStream).angle;
			ball.Moving = true;
		}

		/// <summary>Dives a ball that is up, surfaces one that is down (told to the room); any other request changes nothing.</summary>
		[Room(MsgTypeCmd.UnderWater)]
		void UnderWater(Conn conn, ReceivePackage pack)
		{
			Ball ball = BallOf(conn);
			bool on = Serializer.Deserialize<MsgUnderWater>(pack.BodyStream).IsOn;
			if (ball == null || ball.Under == on) return;
			ball.Under = on;
			MsgS2CUnderWater msg = new MsgS2CUnderWater();
			msg.Id = ball.Player.Id;
			msg.IsOn = on;
			foreach (Ball b in ball.Player.Room.Balls) b.Conn.Send((int)MsgTypeCmd.UnderWater, msg);
		}

		/// <summary>A closed room connection leaves its room (Server.ReadFrames).</summary>
		void LeaveRoom(Conn conn)
		{
			Ball ball = BallOf(conn);
			if (ball != null) LeaveRoom(ball.Player);
		}

		public void LeaveRoom(Player p)
		{
			Room room = p.Room;
			if (room == null) return;
			p.Room = null;
			room.Balls.RemoveAll(b => b.Player == p);
			if (room.Balls.Count == 0) Rooms.Remove(room);
			else SendScene(room);
		}

		void Tick(object state)
		{
			lock (Sync)
			{
				float dt = TickMs / 1000f;
				foreach (Room room in Rooms.ToArray())
				{
					foreach (Ball b in room.Balls)
					{
						if (!b.Moving) continue;
						double a = b.Angle * Math.PI / 180;
						float x = b.X, y = b.Y;
						b.X = Math.Clamp(b.X + (float)Math.Cos(a) * BallSpeed * dt, 0, room.Width);
						b.Y = Math.Clamp(b.Y + (float)Math.Sin(a) * BallSpeed * dt, 0, room.Height);
						b.Distance += MathF.Sqrt((b.X - x) * (b.X - x) + (b.Y - y) * (b.Y - y));
					}
					SendScene(room);
				}
				EndRooms();
			}
		}

		public void SendScene(Room room)
		{
			MsgS2CScene msg = new MsgS2CScene();
			foreach (Ball b in room.Balls)
			{
				MsgPlayer player = new MsgPlayer();
				player.Id = b.Player.Id;
				player.ballId = b.Id;
				player.name = b.Player.Name;
				player.sex = b.Player.Sex;
				player.animalid = b.Animal;
				player.TeamName = b.Team;
				player.skins.AddRange(b.Skins);
				player.equipID = b.Vehicle;
				player.equipLevel = b.VehicleLevel;
				player.lives = b.Lives;
				msg.players.Add(player);
				MsgPlayerBall ball = new MsgPlayerBall();
				ball.id = b.Id;
				ball.x = b.X;
				ball.y = b.Y;
				ball.angle = b.Angle;
				ball.level = b.Animal;
				ball.hp = b.Hp;
				ball.water = b.Water;
				msg.balls.Add(ball);
			}
			foreach (Ball b in room.Balls)
			{
				if (b.Conn != null) b.Conn.Send((int)MsgTypeCmd.Scene, msg);
			}
		}
	}
}
