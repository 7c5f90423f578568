// The server stand-in's answers to the lobby (LoginPanel): its HTTP data requests, the red points
// pushed to the team connection, and the team server's names, invites, team members, team match
// start and rejoin. Everything is computed from the player's state below and the request. See Server.cs.
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using Protocol.Bussiness;
using usercmd;

namespace GameServer
{
	public partial class Player
	{
		public uint Level = 1, Scores, HideScores;	// rank level, its stars, the hidden score
		public uint Season;	// the season the player last saw (0: none yet)
		public uint JiangGuo, MushRoom;
		public List<uint> Icons = new List<uint> { 1, 2, 3, 4, 5, 6, 7, 8 };
		public Dictionary<int, uint> TopScores = new Dictionary<int, uint>();	// best score by map id
		public uint RewardItems, RewardLeft;	// reward of an unfinished match, still to be told; what is left to earn
		public List<RetActivityInfos.ActiviInfo> Activities = new List<RetActivityInfos.ActiviInfo>();
		public uint NewTracks, Tickets;	// game track entries not seen yet; survival tickets
		public uint SurvivalScene;	// the survival match the player left, until SurvivalEnd
		public DateTime SurvivalEnd;
		public uint TeamRoomId;	// the team match the player is in, until TeamRoomEnd
		public DateTime TeamRoomEnd;
		public Team Team;
	}

	public partial class Team
	{
		public Player Leader;
		public List<Player> Members = new List<Player>();
	}

	public partial class Server
	{
		public const int TeamSize = 5;
		public const uint NoSeasonChange = 101;	// CheckSeason's error when the season is the player's
		public const int TeamMatchSeconds = 300;
		// The team server's error codes (RetErrorCmd), as LoginPanel tells them.
		public const uint ErrInTeam = 27, ErrTeamFull = 28, ErrNoTeam = 29, ErrNotLeader = 30;

		public uint Season = 1;
		public Dictionary<string, Player> TeamRoomKeys = new Dictionary<string, Player>();	// keys of team match rooms
		private uint _nextRoomId = 1;

		public Player PlayerById(ulong id)
		{
			foreach (Player p in Accounts.Values)
			{
				if (p.Id == id) return p;
			}
			return null;
		}

		/// <summary>Sends the player's red points (RedPointType) to their team connection.</summary>
		public void PushRedPoints(Player p)
		{
			Conn conn = TeamConnOf(p);
			if (conn == null) return;
			RetPushMsgCmd msg = new RetPushMsgCmd();
			Red(msg, RedPointType.sign, !p.SignDates.Contains(Now.Date));
			Red(msg, RedPointType.foot, p.NewTracks > 0);
			Red(msg, RedPointType.activity, p.Activities.Exists(a => !a.Reward && a.Progress >= ActivityGoal(a.Id)));
			Red(msg, RedPointType.ticket, p.Tickets > 0);
			conn.Send(TeamCmd.PushMsgCmd, msg);
		}

		static void Red(RetPushMsgCmd msg, RedPointType type, bool show)
		{
			RedPointData data = new RedPointData();
			data.RedType = (uint)type;
			data.IsShow = show;
			msg.Infos.Add(data);
		}

		static string DataFile(string name)
		{
			return Path.Combine(AppContext.BaseDirectory, "Resources", "Config", name);
		}

		/// <summary>The Activity table, read once from the data.</summary>
		static List<ActivityDef> ActivityDefs()
		{
			if (ActivityConfig.GetActivityList() == null) ActivityConfig.Parse(File.ReadAllBytes(DataFile("Activity.bytes")));
			return ActivityConfig.GetActivityList();
		}

		static uint ActivityGoal(uint id)
		{
			ActivityDef def = ActivityDefs().Find(d => d.id == id);
			return def != null ? def.typeValue : uint.MaxValue;
		}

		// ---------------- HTTP ----------------

		[Http(MsgType.GetIcons)]
		byte[] GetIcons(HttpCall call)
		{
			if (call.Player == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			RetGetIcons msg = new RetGetIcons();
			msg.icons.AddRange(call.Player.Icons);
			return Reply(call, msg);
		}

		/// <summary>The unfinished match's reward is told once; the red points go with this notice.</summary>
		[Http(MsgType.NotifyMoneyMessage)]
		byte[] NotifyMoneyMessage(HttpCall call)
		{
			Player p = call.Player;
			if (p == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			RetNotifyMoneyMessage msg = new RetNotifyMoneyMessage();
			msg.itemnum = p.RewardItems;
			msg.leftnum = p.RewardLeft;
			p.JiangGuo += p.RewardItems;
			p.RewardItems = 0;
			PushRedPoints(p);
			return Reply(call, msg);
		}

		/// <summary>A map's achievement is won once the player's best rank reached its unlock level.</summary>
		[Http(MsgType.AchievementList)]
		byte[] AchievementList(HttpCall call)
		{
			if (call.Player == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			if (MapUnlockConfig.mapUnlockDefList.Count == 0) MapUnlockConfig.Parse(ConfigNode("mapUnlock.xml"));
			RetAchievementList msg = new RetAchievementList();
			foreach (MapUnlockDef def in MapUnlockConfig.mapUnlockDefList)
			{
				if (def.unlockLevel > 0 && def.unlockLevel <= Math.Max(call.Player.MaxLevel, call.Player.Level)) msg.achlist.Add(def.mapId);
			}
			return Reply(call, msg);
		}

		[Http(MsgType.DetailInfo)]
		byte[] DetailInfo(HttpCall call)
		{
			Player p = Target(call, "u");
			if (p == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			RetDetailInfo msg = new RetDetailInfo();
			msg.Id = p.Id;
			msg.Account = p.Account;
			msg.Icon = p.Icon;
			msg.Sex = p.Sex;
			msg.free1001 = Top(p, 1001); msg.quick1002 = Top(p, 1002); msg.free1003 = Top(p, 1003); msg.quick1004 = Top(p, 1004);
			msg.sky1005 = Top(p, 1005); msg.sky1006 = Top(p, 1006); msg.cross1007 = Top(p, 1007); msg.cross1008 = Top(p, 1008);
			msg.insect1009 = Top(p, 1009); msg.insect1010 = Top(p, 1010); msg.live1201 = Top(p, 1201);
			msg.Level = p.Level;
			msg.Scores = p.Scores;
			msg.HideScores = p.HideScores;
			msg.JiangGuo = p.JiangGuo;
			msg.MushRoom = p.MushRoom;
			return Reply(call, msg);
		}

		static uint Top(Player p, int mapId)
		{
			uint score;
			p.TopScores.TryGetValue(mapId, out score);
			return score;
		}

		[Http(MsgType.GetTopScore)]
		byte[] GetTopScore(HttpCall call)
		{
			Player p = call.Player;
			if (p == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			RetTopScore msg = new RetTopScore();
			msg.ftype = Top(p, 1003) > Top(p, 1001) ? 1003u : 1001u;
			msg.fscore = Top(p, (int)msg.ftype);
			msg.qtype = Top(p, 1004) > Top(p, 1002) ? 1004u : 1002u;
			msg.qscore = Top(p, (int)msg.qtype);
			return Reply(call, msg);
		}

		/// <summary>
		/// A player first seen in an earlier season is reset: the level falls by two (not below 1),
		/// the stars go, and the old level is paid out in fruit (item 1).
		/// </summary>
		[Http(MsgType.CheckSeason)]
		byte[] CheckSeason(HttpCall call)
		{
			Player p = call.Player;
			if (p == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			if (p.Season == 0) p.Season = Season;
			if (p.Season >= Season) return Error(NoSeasonChange);
			RetCheckSeason msg = new RetCheckSeason();
			msg.OldSeason = p.Season;
			msg.OldLevel = p.Level;
			msg.OldScores = p.Scores;
			p.Level = p.Level > 3 ? p.Level - 2 : 1;
			p.Scores = 0;
			p.Season = Season;
			msg.NewLevel = p.Level;
			msg.NewScores = p.Scores;
			ObjNode reward = new ObjNode();
			reward.Id = 1;
			reward.Num = msg.OldLevel * 10;
			p.JiangGuo += reward.Num;
			msg.Objs.Add(reward);
			return Reply(call, msg);
		}

		[Http(MsgType.GetActivityInfos)]
		byte[] GetActivityInfos(HttpCall call)
		{
			if (call.Player == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			RetActivityInfos msg = new RetActivityInfos();
			msg.infos.AddRange(call.Player.Activities);
			return Reply(call, msg);
		}

		[Http(MsgType.CheckConnect)]
		byte[] CheckConnect(HttpCall call)
		{
			Player p = call.Player;
			if (p == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			RetCheckConnect msg = new RetCheckConnect();
			msg.NeedConn = p.SurvivalScene != 0 && p.SurvivalEnd > DateTime.Now;
			msg.Sceneid = msg.NeedConn ? p.SurvivalScene : 0;
			return Reply(call, msg);
		}

		// ---------------- team server ----------------

		static void TeamError(Conn conn, uint code)
		{
			RetErrorCmd msg = new RetErrorCmd();
			msg.RetCode = code;
			conn.Send(TeamCmd.ErrorCmd, msg);
		}

		[Team(TeamCmd.RefreshName)]
		void RefreshName(Conn conn, ReceivePackage pack)
		{
			string name = (Serializer.Deserialize<ReqRefreshName>(pack.BodyStream).Name ?? "").Trim();
			if (conn.Player != null && name != "") conn.Player.Name = name;
		}

		[Team(TeamCmd.BReConnect)]
		void BReConnect(Conn conn, ReceivePackage pack)
		{
			Player p = conn.Player;
			if (p == null) return;
			RetBReConnect msg = new RetBReConnect();
			double left = (p.TeamRoomEnd - DateTime.Now).TotalSeconds;
			msg.EndTime = p.TeamRoomId != 0 && left > 0 ? (uint)Math.Ceiling(left) : 0;
			msg.RoomId = msg.EndTime > 0 ? p.TeamRoomId : 0;
			conn.Send(TeamCmd.BReConnect, msg);
		}

		/// <summary>Back into the team match still running, with a new room key.</summary>
		[Team(TeamCmd.JoinTeam)]
		void JoinTeam(Conn conn, ReceivePackage pack)
		{
			Player p = conn.Player;
			if (p == null) return;
			ReqJoinTeamGame req = Serializer.Deserialize<ReqJoinTeamGame>(pack.BodyStream);
			if (req.RoomId == 0 || req.RoomId != p.TeamRoomId || p.TeamRoomEnd <= DateTime.Now)
			{
				TeamError(conn, ErrNoTeam);
				return;
			}
			SendRoom(conn, p);
		}

		void SendRoom(Conn conn, Player p)
		{
			string key = NewToken();
			TeamRoomKeys[key] = p;
			RetStartGame msg = new RetStartGame();
			msg.Address = "127.0.0.1:" + RoomPort;
			msg.Key = key;
			conn.Send(TeamCmd.StartGame, msg);
		}

		/// <summary>The inviter's team (made on the first invite) is offered to each invited player online.</summary>
		[Team(TeamCmd.TeamInvite)]
		void TeamInvite(Conn conn, ReceivePackage pack)
		{
			Player p = conn.Player;
			if (p == null) return;
			ReqTeamInvite req = Serializer.Deserialize<ReqTeamInvite>(pack.BodyStream);
			OwnTeam(p);
			foreach (ulong id in req.Ids)
			{
				Player invited = PlayerById(id);
				Conn to = invited != null ? TeamConnOf(invited) : null;
				if (to == null || invited == p) continue;
				RetTeamInvite msg = new RetTeamInvite();
				msg.LeaderId = p.Team.Leader.Id;
				msg.InvName = p.Name;
				to.Send(TeamCmd.TeamInvite, msg);
			}
		}

		/// <summary>Into the team the leader leads, out of the player's own; every member gets the new list.</summary>
		[Team(TeamCmd.JoinUserTeam)]
		void JoinUserTeam(Conn conn, ReceivePackage pack)
		{
			Player p = conn.Player;
			if (p == null) return;
			Player leader = PlayerById(Serializer.Deserialize<ReqJoinUserTeam>(pack.BodyStream).LeaderId);
			Team team = leader != null && leader.Team != null && leader.Team.Leader == leader ? leader.Team : null;
			if (team == null) TeamError(conn, ErrNoTeam);
			else if (p.Team == team) TeamError(conn, ErrInTeam);
			else if (team.Members.Count >= TeamSize) TeamError(conn, ErrTeamFull);
			else
			{
				LeaveTeam(p);
				team.Members.Add(p);
				p.Team = team;
				SendTeam(team);
			}
		}

		/// <summary>Out of the player's team; a leader hands the team to the next member.</summary>
		public void LeaveTeam(Player p)
		{
			Team team = p.Team;
			if (team == null) return;
			p.Team = null;
			team.Members.Remove(p);
			if (team.Members.Count == 0) return;
			if (team.Leader == p) team.Leader = team.Members[0];
			SendTeam(team);
		}

		RetTeamInviteList TeamList(Team team)
		{
			RetTeamInviteList msg = new RetTeamInviteList();
			foreach (Player m in team != null ? team.Members : new List<Player>())
			{
				RetTeamInviteList.MemberData d = new RetTeamInviteList.MemberData();
				d.Id = m.Id;
				d.IsLeader = team.Leader == m;
				d.Account = m.Account;
				d.Name = m.Name;
				d.Sex = m.Sex;
				d.Icon = m.Icon;
				d.Level = m.Level;
				d.Scores = m.Scores;
				msg.Players.Add(d);
			}
			return msg;
		}

		public void SendTeam(Team team)
		{
			RetTeamInviteList msg = TeamList(team);
			foreach (Player m in team.Members)
			{
				Conn c = TeamConnOf(m);
				if (c != null) c.Send(TeamCmd.InviteList, msg);
			}
		}

		/// <summary>Answered only to a player in a team: a list while the team panel is closed opens it.</summary>
		[Team(TeamCmd.InviteList)]
		void InviteList(Conn conn, ReceivePackage pack)
		{
			if (conn.Player != null && conn.Player.Team != null) conn.Send(TeamCmd.InviteList, TeamList(conn.Player.Team));
		}

		/// <summary>The leader starts the team match: a room for the team, a key for each member, who counts the match (CountTeamMatch).</summary>
		[Team(TeamCmd.StartGame)]
		void StartGame(Conn conn, ReceivePackage pack)
		{
			Player p = conn.Player;
			if (p == null) return;
			if (p.Team == null || p.Team.Leader != p)
			{
				TeamError(conn, ErrNotLeader);
				return;
			}
			uint roomId = _nextRoomId++;
			foreach (Player m in p.Team.Members)
			{
				m.TeamRoomId = roomId;
				m.TeamRoomEnd = DateTime.Now.AddSeconds(TeamMatchSeconds);
				CountTeamMatch(m);
				Conn c = TeamConnOf(m);
				if (c != null) SendRoom(c, m);
			}
		}
	}
}
