// The server stand-in's end of a battle room: at the room's end time each player in it gets
// MsgEndRoom, computed from the room (score: how far the ball travelled; rank by score; fruit by
// rank within the day's cap), the players' state follows (fruit, best score, stars, a team match's
// wins) and the room closes. See Server.cs and BattleHandlers.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using usercmd;

namespace GameServer
{
	public partial class Player
	{
		public DateTime RewardDay;	// the day RewardLeft was last filled to DailyReward
	}

	public partial class Room
	{
		public DateTime End;	// when the match ends
	}

	public partial class Ball
	{
		public float Distance;	// how far the ball travelled, in map units
	}

	public partial class Server
	{
		public int RoomSeconds = 180;	// how long a match lasts that is not a team match
		public uint DailyReward = 100;	// the fruit a player can earn from matches in a day
		public const uint TeamMatchesWon = 1;	// ActivityDef.type of the team matches won

		/// <summary>When a new room's match ends: a team match's at its members' TeamRoomEnd, any other RoomSeconds from now.</summary>
		DateTime RoomEnd(uint teamRoomId)
		{
			foreach (Player p in Accounts.Values)
			{
				if (teamRoomId != 0 && p.TeamRoomId == teamRoomId) return p.TeamRoomEnd;
			}
			return DateTime.Now.AddSeconds(RoomSeconds);
		}

		/// <summary>Ends every room whose end time has passed (each tick).</summary>
		void EndRooms()
		{
			foreach (Room room in Rooms.ToArray())
			{
				if (room.End <= DateTime.Now) EndRoom(room);
			}
		}

		static uint Score(Ball b)
		{
			return (uint)b.Distance;
		}

		public void EndRoom(Room room)
		{
			List<Ball> ranked = room.Balls.OrderByDescending(Score).ToList();
			List<EndPlayer> results = new List<EndPlayer>();
			for (int i = 0; i < ranked.Count; i++)
			{
				Ball b = ranked[i];
				Player p = b.Player;
				EndPlayer e = new EndPlayer();
				e.Id = p.Id;
				e.Name = p.Name;
				e.UName = p.Account;
				e.Icon = p.Icon;
				e.AnimalId = b.Animal;
				e.Score = Score(b);
				e.Rank = (uint)i + 1;
				e.AddMoney = Reward(p, (uint)(ranked.Count - i));
				results.Add(e);
				if (e.Score > Top(p, (int)room.MapId)) p.TopScores[(int)room.MapId] = e.Score;
				if (i == 0 && ranked.Count > 1) AddStar(p);
			}
			if (room.TeamRoomId != 0) EndTeamMatch(room);
			Rooms.Remove(room);
			for (int i = 0; i < ranked.Count; i++)
			{
				Ball b = ranked[i];
				b.Player.Room = null;
				if (b.Conn == null) continue;
				MsgEndRoom msg = new MsgEndRoom();
				foreach (EndPlayer e in results) e.IsFollow = b.Player.Follows.Contains(e.Id);
				msg.UserSelf = results[i];
				msg.players.AddRange(results);
				b.Conn.Send((int)MsgTypeCmd.EndRoom, msg);
			}
		}

		/// <summary>10 fruit a place from the bottom (the last gets 10), at most what is left of the day's cap; -1 once it is spent.</summary>
		int Reward(Player p, uint places)
		{
			if (p.RewardDay != Now.Date)
			{
				p.RewardDay = Now.Date;
				p.RewardLeft = DailyReward;
			}
			if (p.RewardLeft == 0) return -1;
			uint money = Math.Min(10 * places, p.RewardLeft);
			p.RewardLeft -= money;
			p.JiangGuo += money;
			return (int)money;
		}

		/// <summary>A star; with the level's stars all held, the next level with one star instead (the top level only gathers stars).</summary>
		static void AddStar(Player p)
		{
			if (RankConf.GetRankConf(1) == null) RankConf.Parse(File.ReadAllBytes(DataFile("RankStar.bytes")));
			RankStarDef def = RankConf.GetRankConf((int)p.Level);
			if (def != null && p.Scores >= def.Star && RankConf.GetRankConf((int)p.Level + 1) != null)
			{
				p.Level++;
				p.Scores = 1;
			}
			else
			{
				p.Scores++;
			}
			p.MaxLevel = Math.Max(p.MaxLevel, p.Level);
		}

		/// <summary>
		/// The team match is over: each member of the team with the larger total counts a team match
		/// won, and no one is in that team match any more.
		/// </summary>
		void EndTeamMatch(Room room)
		{
			long all = room.Balls.Sum(b => (long)Score(b));
			foreach (Ball b in room.Balls)
			{
				long team = room.Balls.Where(m => m.Team == b.Team).Sum(m => (long)Score(m));
				if (team > all - team) CountTeamWin(b.Player);
			}
			foreach (Player p in Accounts.Values)
			{
				if (p.TeamRoomId == room.TeamRoomId) p.TeamRoomId = 0;
			}
		}

		/// <summary>A team match won: the player's team wins records go up by one (the records come with the match's start, CountTeamMatch).</summary>
		void CountTeamWin(Player p)
		{
			foreach (RetActivityInfos.ActiviInfo a in p.Activities)
			{
				ActivityDef def = ActivityDefs().Find(d => d.id == a.Id);
				if (def != null && def.type == TeamMatchesWon) a.Progress++;
			}
			PushRedPoints(p);
		}
	}
}
