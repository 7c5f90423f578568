// The server stand-in's team activities: claiming a reached activity's award (GetActivityAward), and
// the progress a team match start gives each member (CountTeamMatch, from StartGame). The records
// are the player's Activities (LobbyHandlers.cs), the goals and rewards the Activity table's. See Server.cs.
using Protocol.Bussiness;
using usercmd;

namespace GameServer
{
	public partial class Server
	{
		public const uint ErrActivityAward = 185;	// GetActivityAward refused: unknown, not reached or already claimed
		public const uint TeamMatchesPlayed = 2;	// ActivityDef.type of the team matches played

		/// <summary>A reached, unclaimed activity becomes claimed and pays its reward item; the red points follow.</summary>
		[Http(MsgType.GetActivityAward)]
		byte[] GetActivityAward(HttpCall call)
		{
			Player p = call.Player;
			if (p == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			uint id;
			uint.TryParse(call.Form["id"], out id);
			RetActivityInfos.ActiviInfo a = p.Activities.Find(x => x.Id == id);
			ActivityDef def = ActivityDefs().Find(d => d.id == id);
			if (a == null || def == null || a.Reward || a.Progress < def.typeValue) return Error(ErrActivityAward);
			a.Reward = true;
			if (def.reward == 2001) p.MushRoom += def.rewardCount;
			else if (def.reward == 2002) p.JiangGuo += def.rewardCount;
			PushRedPoints(p);
			return Reply(call, null);
		}

		/// <summary>
		/// A team match started with the player in it: a player with no records gets one per activity,
		/// and the team matches played go up by one. Team wins are counted where the match ends.
		/// </summary>
		public void CountTeamMatch(Player p)
		{
			if (p.Activities.Count == 0)
			{
				foreach (ActivityDef def in ActivityDefs()) p.Activities.Add(new RetActivityInfos.ActiviInfo { Id = def.id });
			}
			foreach (RetActivityInfos.ActiviInfo a in p.Activities)
			{
				ActivityDef def = ActivityDefs().Find(d => d.id == a.Id);
				if (def != null && def.type == TeamMatchesPlayed) a.Progress++;
			}
			PushRedPoints(p);
		}
	}
}
