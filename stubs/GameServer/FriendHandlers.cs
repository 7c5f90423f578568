// The server stand-in's answers to the friend screen: relation counts, search by account, the
// follow and fan lists (p=start,end), the blacklist, the players nearby and the level rank, all
// from the players' state (follows and blacklists are the profile's). See Server.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol.Bussiness;
using usercmd;

namespace GameServer
{
	public partial class Player
	{
		public HashSet<Player> FansListed = new HashSet<Player>();	// fans shown once: no longer new
		public double Longitude = double.NaN, Latitude;	// the position the server gives the player
	}

	public partial class Server
	{
		public const int LevelRankSize = 100;

		/// <summary>The players of those ids, the latest added first (the stand-in keeps no times: a set's order).</summary>
		List<Player> Latest(IEnumerable<ulong> ids)
		{
			List<Player> list = ids.Select(PlayerById).Where(p => p != null).ToList();
			list.Reverse();
			return list;
		}

		/// <summary>The players who follow p, the newest players first.</summary>
		List<Player> FansOf(Player p)
		{
			List<Player> fans = Fans(p);
			fans.Reverse();
			return fans;
		}

		static bool Follows(Player a, Player b)
		{
			return a.Follows.Contains(b.Id);
		}

		/// <summary>The PlayerStatus number: offline without a team connection, GAMEING_CAMP in a team match, GAMEING in a match (a room or a survival match to rejoin).</summary>
		public uint FriendState(Player p)
		{
			if (p.TeamRoomId != 0 && p.TeamRoomEnd > DateTime.Now) return (uint)PlayerStatus.GAMEING_CAMP;
			if (p.Room != null || (p.SurvivalScene != 0 && p.SurvivalEnd > DateTime.Now)) return (uint)PlayerStatus.GAMEING;
			return (uint)(TeamConnOf(p) != null ? PlayerStatus.online : PlayerStatus.offline);
		}

		/// <summary>FriendLevel of b for a: 1 a follows b, 2 b follows a, 3 both.</summary>
		uint RelType(Player a, Player b)
		{
			return (Follows(a, b) ? 1u : 0u) | (Follows(b, a) ? 2u : 0u);
		}

		/// <summary>The items start..end (from 0, both in) of the form's p=start,end.</summary>
		static List<Player> Range(HttpCall call, List<Player> list)
		{
			string[] p = (call.Form["p"] ?? "").Split(',');
			int start, end;
			if (p.Length != 2 || !int.TryParse(p[0], out start) || !int.TryParse(p[1], out end)) return new List<Player>();
			start = Math.Max(start, 0);
			end = Math.Min(end, list.Count - 1);
			return end < start ? new List<Player>() : list.GetRange(start, end - start + 1);
		}

		[Http(MsgType.RelationStat)]
		byte[] RelationStat(HttpCall call)
		{
			Player p = call.Player;
			if (p == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			RetRelationStat msg = new RetRelationStat();
			List<Player> fans = FansOf(p);
			msg.FollowNum = (uint)p.Follows.Count;
			msg.FansNum = (uint)fans.Count;
			msg.FansAddNum = (uint)fans.Count(f => !p.FansListed.Contains(f));
			msg.BlackNum = (uint)p.BlackList.Count;
			msg.FriendNum = (uint)fans.Count(f => Follows(p, f));
			return Reply(call, msg);
		}

		[Http(MsgType.SearchUsers)]
		byte[] SearchUsers(HttpCall call)
		{
			if (call.Player == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			string account = call.Form["a"] ?? "";
			RetSearchUsers msg = new RetSearchUsers();
			foreach (Player p in Accounts.Values)
			{
				if (!string.Equals(p.Account, account, StringComparison.OrdinalIgnoreCase)) continue;
				RetSearchUser u = new RetSearchUser();
				u.Id = p.Id;
				u.Account = p.Account;
				u.Sex = p.Sex;
				u.Age = p.Age;
				u.Icon = p.Icon;
				u.IsFriend = Follows(call.Player, p);
				msg.Players.Add(u);
			}
			return Reply(call, msg);
		}

		RelationUser Relation(Player me, Player p)
		{
			RelationUser u = new RelationUser();
			u.Id = p.Id;
			u.Account = p.Account;
			u.Icon = p.Icon;
			u.Sex = p.Sex;
			u.Msg = "";
			u.State = FriendState(p);
			u.Level = p.Level;
			u.Scores = p.Scores;
			u.Age = p.Age;
			u.Follows = (uint)p.Follows.Count;
			u.Fans = (uint)FansOf(p).Count;
			u.RelType = RelType(me, p);
			return u;
		}

		[Http(MsgType.FollowList)]
		byte[] FollowList(HttpCall call)
		{
			Player me = call.Player;
			if (me == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			RetFollowList msg = new RetFollowList();
			foreach (Player p in Range(call, Latest(me.Follows)))
			{
				msg.Players.Add(Relation(me, p));
			}
			return Reply(call, msg);
		}

		/// <summary>A fan is new until listed once.</summary>
		[Http(MsgType.FansList)]
		byte[] FansList(HttpCall call)
		{
			Player me = call.Player;
			if (me == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			RetFansList msg = new RetFansList();
			foreach (Player p in Range(call, FansOf(me)))
			{
				RelationUser r = Relation(me, p);
				RetFansList.FanUser u = new RetFansList.FanUser();
				u.Id = r.Id;
				u.Account = r.Account;
				u.Icon = r.Icon;
				u.State = r.State;
				u.Follows = r.Follows;
				u.Fans = r.Fans;
				u.RelType = r.RelType;
				u.IsNew = me.FansListed.Add(p) ? 1u : 0u;
				msg.Players.Add(u);
			}
			return Reply(call, msg);
		}

		[Http(MsgType.BanInfoList)]
		byte[] BanInfoList(HttpCall call)
		{
			Player me = call.Player;
			if (me == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			RetBanInfoList msg = new RetBanInfoList();
			foreach (Player p in Latest(me.BlackList))
			{
				RetBanInfoList.BanInfoMsg b = new RetBanInfoList.BanInfoMsg();
				b.Id = me.Id + ":" + p.Id;
				b.ToId = p.Id;
				b.Account = p.Account;
				b.Sex = p.Sex;
				b.State = FriendState(p);
				b.Icon = p.Icon;
				b.PassIcon = p.PassIcon;
				msg.Data.Add(b);
			}
			return Reply(call, msg);
		}

		/// <summary>The position given to the player: a point near the city centre, kept once given.</summary>
		void Locate(Player p)
		{
			if (!double.IsNaN(p.Longitude)) return;
			Random r = new Random();
			p.Longitude = 121.47 + r.NextDouble() * 0.02;
			p.Latitude = 31.23 + r.NextDouble() * 0.02;
		}

		/// <summary>Metres between two positions (an equirectangular approximation, good at city scale).</summary>
		static uint Distance(Player a, Player b)
		{
			const double R = 6371000, Rad = Math.PI / 180;
			double x = (b.Longitude - a.Longitude) * Rad * Math.Cos((a.Latitude + b.Latitude) / 2 * Rad);
			double y = (b.Latitude - a.Latitude) * Rad;
			return (uint)Math.Round(R * Math.Sqrt(x * x + y * y));
		}

		/// <summary>The other online players neither has blacklisted, the nearest first.</summary>
		[Http(MsgType.UsersNearby)]
		byte[] UsersNearby(HttpCall call)
		{
			Player me = call.Player;
			if (me == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			Locate(me);
			UsersNearby msg = new UsersNearby();
			msg.MyLongi = me.Longitude;
			msg.MyLati = me.Latitude;
			foreach (Player p in Accounts.Values)
			{
				if (p == me || FriendState(p) == 0 || me.BlackList.Contains(p.Id) || p.BlackList.Contains(me.Id)) continue;
				Locate(p);
				RetUser u = new RetUser();
				u.Id = p.Id;
				u.Account = p.Account;
				u.Name = p.Name;
				u.Icon = p.Icon;
				u.Sex = p.Sex;
				u.State = FriendState(p);
				u.Longitude = p.Longitude;
				u.Latitude = p.Latitude;
				u.Distance = Distance(me, p);
				u.IsFriend = Follows(me, p);
				msg.Users.Add(u);
			}
			msg.Users.Sort((a, b) => a.Distance.CompareTo(b.Distance));
			return Reply(call, msg);
		}

		/// <summary>The top 100 by level, then stars (then the older account), and the asker's own line.</summary>
		[Http(MsgType.GLevelRankList)]
		byte[] GLevelRankList(HttpCall call)
		{
			Player me = call.Player;
			if (me == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			List<Player> all = Accounts.Values.OrderByDescending(p => p.Level).ThenByDescending(p => p.Scores).ThenBy(p => p.Id).ToList();
			RetGLevelRankList msg = new RetGLevelRankList();
			for (int i = 0; i < all.Count && i < LevelRankSize; i++)
			{
				msg.Players.Add(LevelUser(me, all[i], i + 1));
			}
			msg.SelfInfo = LevelUser(me, me, all.IndexOf(me) + 1);
			return Reply(call, msg);
		}

		RetGLevelRankList.LevelUser LevelUser(Player me, Player p, int rank)
		{
			RetGLevelRankList.LevelUser u = new RetGLevelRankList.LevelUser();
			u.Id = p.Id;
			u.Account = p.Account;
			u.Icon = p.Icon;
			u.Sex = p.Sex;
			u.Level = p.Level;
			u.Stars = p.Scores;
			u.Rank = (uint)rank;
			u.PassIcon = p.PassIcon;
			u.MaxLevel = Math.Max(p.MaxLevel, p.Level);
			u.MaxStars = u.MaxLevel == p.Level ? p.Scores : 0;
			u.IsFollow = Follows(me, p);
			return u;
		}
	}
}
