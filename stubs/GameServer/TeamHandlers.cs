// The server stand-in's team commands from the team panel: create, dissolve, leave, kick, open to
// joining, the waiting teams, rename and the friends online to invite (Follows, ProfileHandlers.cs). Everything is computed from
// the players' teams and the request. See Server.cs and LobbyHandlers.cs (join, invite, start).
using System;
using System.Collections.Generic;
using ProtoBuf;
using Protocol.Bussiness;
using usercmd;

namespace GameServer
{
	public partial class Team
	{
		public bool Open;	// listed in the waiting teams (ChooseSyncTeam), closed until chosen
	}

	public partial class Server
	{
		static bool Leads(Player p)
		{
			return p != null && p.Team != null && p.Team.Leader == p;
		}

		/// <summary>The player's team: a player in no team leads a new one; one in a team keeps it.</summary>
		static Team OwnTeam(Player p)
		{
			if (p.Team == null)
			{
				p.Team = new Team();
				p.Team.Leader = p;
				p.Team.Members.Add(p);
			}
			return p.Team;
		}

		/// <summary>The player's own team (OwnTeam); the member list follows.</summary>
		[Team(TeamCmd.CreateTeam)]
		void CreateTeam(Conn conn, ReceivePackage pack)
		{
			Player p = conn.Player;
			if (p == null) return;
			Team team = OwnTeam(p);
			conn.Send(TeamCmd.CreateTeam, new RetCreateTeam());
			conn.Send(TeamCmd.InviteList, TeamList(team));
		}

		[Team(TeamCmd.LeaveTeam)]
		void LeaveTeam(Conn conn, ReceivePackage pack)
		{
			if (conn.Player != null) LeaveTeam(conn.Player);
		}

		/// <summary>The leader ends the team: each member is out of it and told.</summary>
		[Team(TeamCmd.DissTeam)]
		void DissTeam(Conn conn, ReceivePackage pack)
		{
			if (!Leads(conn.Player)) return;
			foreach (Player m in conn.Player.Team.Members)
			{
				m.Team = null;
				Conn c = TeamConnOf(m);
				if (c != null) c.Send(TeamCmd.DissTeam, new RetDissolveTeam());
			}
		}

		/// <summary>The leader puts a member out: the kicked player is told, the rest get the list.</summary>
		[Team(TeamCmd.TeamKickUser)]
		void TeamKickUser(Conn conn, ReceivePackage pack)
		{
			ReqTeamKickUser req = Serializer.Deserialize<ReqTeamKickUser>(pack.BodyStream);
			Player kicked = PlayerById(req.Id);
			if (!Leads(conn.Player) || kicked == null || kicked == conn.Player || kicked.Team != conn.Player.Team) return;
			LeaveTeam(kicked);
			Conn c = TeamConnOf(kicked);
			if (c != null) c.Send(TeamCmd.TeamKickUser, new RetTeamKickUser { Id = kicked.Id });
		}

		[Team(TeamCmd.ChooseSyncTeam)]
		void ChooseSyncTeam(Conn conn, ReceivePackage pack)
		{
			if (!Leads(conn.Player)) return;
			conn.Player.Team.Open = Serializer.Deserialize<ReqChooseSyncTeam>(pack.BodyStream).ChooseType;
			conn.Send(TeamCmd.ChooseSyncTeam, new RetChooseSyncTeam { ChooseType = conn.Player.Team.Open });
		}

		[Team(TeamCmd.WaitTeamList)]
		void WaitTeamList(Conn conn, ReceivePackage pack)
		{
			if (conn.Player != null) conn.Send(TeamCmd.WaitTeamList, OpenTeams(conn.Player));
		}

		[Team(TeamCmd.RefreshWaitTeamList)]
		void RefreshWaitTeamList(Conn conn, ReceivePackage pack)
		{
			if (conn.Player != null) conn.Send(TeamCmd.RefreshWaitTeamList, OpenTeams(conn.Player));
		}

		/// <summary>The open teams but the player's own, each by its leader.</summary>
		RetWaitTeamList OpenTeams(Player p)
		{
			RetWaitTeamList msg = new RetWaitTeamList();
			foreach (Player leader in Accounts.Values)
			{
				if (!Leads(leader) || !leader.Team.Open || leader.Team == p.Team) continue;
				RetWaitTeamList.TeamData d = new RetWaitTeamList.TeamData();
				d.TId = leader.Id;
				d.Account = leader.Account;
				d.MemNum = (uint)leader.Team.Members.Count;
				d.Sex = leader.Sex;
				d.Level = leader.Level;
				d.Scores = leader.Scores;
				d.Icon = leader.Icon;
				msg.Waitlist.Add(d);
			}
			return msg;
		}

		/// <summary>A non-empty name is kept; the team gets its new list.</summary>
		[Team(TeamCmd.ChangeName)]
		void ChangeName(Conn conn, ReceivePackage pack)
		{
			string name = (Serializer.Deserialize<ReqChangeName>(pack.BodyStream).Name ?? "").Trim();
			if (conn.Player == null || name == "") return;
			conn.Player.Name = name;
			conn.Send(TeamCmd.ChangeName, new RetChangeName());
			if (conn.Player.Team != null) SendTeam(conn.Player.Team);
		}

		/// <summary>The followed players on the team server and not in the player's team; Playing during their team match.</summary>
		[Team(TeamCmd.OnlineFriendList)]
		void OnlineFriendList(Conn conn, ReceivePackage pack)
		{
			Player p = conn.Player;
			if (p == null) return;
			RetOnlineFriendList msg = new RetOnlineFriendList();
			foreach (ulong id in p.Follows)
			{
				Player f = PlayerById(id);
				if (f == null || TeamConnOf(f) == null || (f.Team != null && f.Team == p.Team)) continue;
				RetOnlineFriendList.FriendData d = new RetOnlineFriendList.FriendData();
				d.Id = f.Id;
				d.Account = f.Account;
				d.Icon = f.Icon;
				d.Sex = f.Sex;
				d.Level = f.Level;
				d.Scores = f.Scores;
				d.State = (uint)(f.TeamRoomId != 0 && f.TeamRoomEnd > DateTime.Now ? PlayerStatus.Playing : PlayerStatus.online);
				msg.Players.Add(d);
			}
			conn.Send(TeamCmd.OnlineFriendList, msg);
		}
	}
}
