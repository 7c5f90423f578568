// The server stand-in's answer to the share screen (ShareGamePanel): the invite rewards of a player,
// computed from the state below. See Server.cs.
using System;
using Protocol.Bussiness;
using usercmd;

namespace GameServer
{
	public partial class Player
	{
		public DateTime ShareDay;	// the day of the last invite reward
		public uint ShareDayNum, ShareTotal;	// the rewards of that day; all of them
	}

	public partial class Server
	{
		/// <summary>The invite rewards of the player the form's id names: today's count is 0 once the day of the last reward has passed.</summary>
		[Http(MsgType.ShareData)]
		byte[] ShareData(HttpCall call)
		{
			ulong id;
			ulong.TryParse(call.Form["id"], out id);
			Player p = PlayerById(id);
			if (p == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			RetShareObject msg = new RetShareObject();
			msg.daynum = p.ShareDay.Date == Now.Date ? p.ShareDayNum : 0;
			msg.totalnum = p.ShareTotal;
			return Reply(call, msg);
		}
	}
}
