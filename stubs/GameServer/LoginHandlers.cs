// The server stand-in's login: c=1 login (a guest account for an empty account), c=2 the team
// server's address and key, and the team server's Login that checks that key. See Server.cs.
using System;
using ProtoBuf;
using Protocol.Bussiness;
using usercmd;

namespace GameServer
{
	public partial class Server
	{
		[Http(1)]
		byte[] Login(HttpCall call)
		{
			string account = call.Form["a"] ?? "";
			if (Maintenance && !WhiteList.Contains(account))
			{
				return Error(LoginServerErrorCode.ErrorCodeWhiteList);
			}
			Player p;
			if (account == "")
			{
				p = NewPlayer(null, GeneralUtils.ToMd5(NewToken()));
			}
			else
			{
				if (!Accounts.TryGetValue(account, out p))
				{
					return Error(LoginServerErrorCode.ErrorCodeNotExist);
				}
				if (p.FailDay != DateTime.Today)
				{
					p.FailCount = 0;
				}
				if (p.FailCount >= MaxPasswordErrors)
				{
					return Error(LoginServerErrorCode.ErrorCodeMaxErr);
				}
				if (call.Text("p") != p.PasswordMd5)
				{
					p.FailCount++;
					p.FailDay = DateTime.Today;
					return Error(LoginServerErrorCode.ErrorCodePass, (ulong)(MaxPasswordErrors - p.FailCount));
				}
				p.FailCount = 0;
			}
			string name = call.Text("n").Trim();
			if (name != "")
			{
				p.Name = name;
			}
			string sid = NewToken();
			Sessions[sid] = p;
			call.SetCookie = "sid=" + sid + "; Path=/";

			RetLoginMsg msg = new RetLoginMsg();
			msg.Account = p.Account;
			msg.Id = p.Id;
			msg.IsNewbie = p.Logins == 0;
			msg.Password = p.PasswordMd5;
			msg.TimeNow = (new DateTimeOffset(Now).ToUnixTimeMilliseconds()) * 1000000;
			msg.sex = p.Sex;
			msg.age = p.Age;
			msg.tel = p.Tel;
			msg.icon = p.Icon;
			msg.nick = p.Name;
			msg.isregist = p.Guest ? 0u : 1u;
			msg.PassIcon = p.PassIcon;
			msg.MaxLevel = p.MaxLevel;
			p.Logins++;
			return Reply(call, msg);
		}

		[Http(2)]
		byte[] GateAddress(HttpCall call)
		{
			if (call.Player == null)
			{
				return Error(LoginServerErrorCode.ErrorCodeNotExist);
			}
			string key = NewToken();
			GateKeys[key] = call.Player;
			RetGateAddr msg = new RetGateAddr();
			msg.Address = "127.0.0.1:" + TeamPort;
			msg.Key = key;
			return Reply(call, msg);
		}

		[Team(TeamCmd.Login)]
		void TeamLogin(Conn conn, ReceivePackage pack)
		{
			ReqTeamLogin req = Serializer.Deserialize<ReqTeamLogin>(pack.BodyStream);
			Player p;
			if (!GateKeys.TryGetValue(req.Key ?? "", out p))
			{
				Console.WriteLine("GameServer: team login with an unknown key");
				conn.Close();
				return;
			}
			GateKeys.Remove(req.Key);
			Conn old = TeamConns.Find(c => c.Player == p);
			if (old != null)
			{
				old.Close();
			}
			if (!string.IsNullOrEmpty(req.Name))
			{
				p.Name = req.Name;
			}
			conn.Player = p;
			conn.Send(TeamCmd.Login, null);
		}
	}
}
