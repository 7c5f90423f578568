// The server stand-in's daily sign-in: a month's signed days (GetSignin), signing today
// (AddSignin) and claiming the 7, 14 and 28-day bonuses (RecvSReward), with the rewards of
// sign.xml. The date is the server's Clock. See Server.cs.
using System;
using System.Collections.Generic;
using System.IO;
using Protocol.Bussiness;
using usercmd;

namespace GameServer
{
	public partial class Player
	{
		public HashSet<DateTime> SignDates = new HashSet<DateTime>();	// the days signed
		public HashSet<DateTime> SignBonuses = new HashSet<DateTime>();	// the bonuses claimed, as the dates of days 7, 14 and 28
	}

	public partial class Server
	{
		public const uint ErrSignDay = 175, ErrSignBonus = 176;	// AddSignin and RecvSReward refused

		static SignConfig SignTable()
		{
			if (SignConfig.Instance.GetDayRewardConf(0, 0, 1) == null) SignConfig.Instance.Setup(File.ReadAllText(DataFile("sign.xml")));
			return SignConfig.Instance;
		}

		static int SignArg(HttpCall call, string name)
		{
			int value;
			int.TryParse(call.Form[name], out value);
			return value;
		}

		static void SignPay(Player p, int itemId, int count)
		{
			if (itemId == 2001) p.MushRoom += (uint)count;
			else if (itemId == 2002) p.JiangGuo += (uint)count;
		}

		static SigninInfo SignInfo(Player p, int year, int month)
		{
			SigninInfo msg = new SigninInfo();
			if (month < 1 || month > 12 || year < 1 || year > 9999) return msg;
			for (int day = 1; day <= DateTime.DaysInMonth(year, month); day++)
			{
				bool signed = p.SignDates.Contains(new DateTime(year, month, day));
				msg.CurDays.Add(signed ? (uint)day : 0);
				if (signed) msg.SigninNum++;
			}
			msg.Day7Award = p.SignBonuses.Contains(new DateTime(year, month, 7));
			msg.Day14Award = p.SignBonuses.Contains(new DateTime(year, month, 14));
			msg.Day28Award = p.SignBonuses.Contains(new DateTime(year, month, 28));
			return msg;
		}

		[Http(MsgType.GetSignin)]
		byte[] GetSignin(HttpCall call)
		{
			if (call.Player == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			return Reply(call, SignInfo(call.Player, SignArg(call, "year"), SignArg(call, "month")));
		}

		/// <summary>Today only, once: the day's reward is paid and the sign red point goes.</summary>
		[Http(MsgType.AddSignin)]
		byte[] AddSignin(HttpCall call)
		{
			Player p = call.Player;
			if (p == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			DateTime today = Now.Date;
			if (SignArg(call, "month") != today.Month || SignArg(call, "day") != today.Day || !p.SignDates.Add(today)) return Error(ErrSignDay);
			DayRewardConf conf = SignTable().GetDayRewardConf(today.Year, today.Month, today.Day);
			SignPay(p, conf.rewardId, conf.rewardCount);
			PushRedPoints(p);
			return Reply(call, SignInfo(p, today.Year, today.Month));
		}

		/// <summary>A bonus of this year's month: once, when at least its number of days are signed in that month.</summary>
		[Http(MsgType.RecvSReward)]
		byte[] RecvSReward(HttpCall call)
		{
			Player p = call.Player;
			if (p == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			int year = Now.Year, month = SignArg(call, "month"), day = SignArg(call, "day");
			if (day != 7 && day != 14 && day != 28 || month < 1 || month > 12) return Error(ErrSignBonus);
			DateTime bonus = new DateTime(year, month, day);
			if (SignInfo(p, year, month).SigninNum < day || !p.SignBonuses.Add(bonus)) return Error(ErrSignBonus);
			DayRewardConf conf = SignTable().GetDayRewardConf(year, month, day);
			for (int i = 0; i < conf.rewardIdList.Count; i++) SignPay(p, conf.rewardIdList[i], conf.rewardCountList[i]);
			return Reply(call, SignInfo(p, year, month));
		}
	}
}
