// The server stand-in's answers to the profile (ProfileManager, HomePanel, LoadHeadIcon) and to
// FriendsManager: a player's details as the asker sees them, sign, location, photos and their
// praise, the head icon, follows, blacklist and joining a friend's running match. See Server.cs.
using System;
using System.Collections.Generic;
using Protocol.Bussiness;
using usercmd;

namespace GameServer
{
	public partial class Player
	{
		public string Sign = "", Location = "";
		public HashSet<ulong> Follows = new HashSet<ulong>();	// ids of the players this one follows
		public HashSet<ulong> BlackList = new HashSet<ulong>();	// ids of the players this one blacklisted
		public List<string> Photos = new List<string>();	// the player's photos: names in the CDN store (Server.Photos)
		public Dictionary<string, HashSet<ulong>> Praisers = new Dictionary<string, HashSet<ulong>>();	// by photo: who praised it
	}

	public partial class Server
	{
		public Dictionary<string, Player> SurvivalRoomKeys = new Dictionary<string, Player>();	// keys of survival match rooms joined by a friend

		/// <summary>The players who follow p.</summary>
		public List<Player> Fans(Player p)
		{
			List<Player> fans = new List<Player>();
			foreach (Player q in Accounts.Values)
			{
				if (q.Follows.Contains(p.Id)) fans.Add(q);
			}
			return fans;
		}

		public UserState StateOf(Player p)
		{
			uint state = FriendState(p);
			return state >= 2 ? UserState.play : (UserState)state;
		}

		Player Target(HttpCall call, string field)
		{
			ulong id;
			ulong.TryParse(call.Form[field], out id);
			return call.Player != null ? PlayerById(id) : null;
		}

		/// <summary>The player whose photo that is (null: no such photo).</summary>
		Player PhotoOwner(string name)
		{
			foreach (Player p in Accounts.Values)
			{
				if (p.Photos.Contains(name)) return p;
			}
			return null;
		}

		[Http(MsgType.SnsDetailInfo)]
		byte[] SnsDetailInfo(HttpCall call)
		{
			Player p = Target(call, "u");
			if (p == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			List<Player> fans = Fans(p);
			RetSnsDetailInfo msg = new RetSnsDetailInfo();
			msg.Icon = p.Icon;
			msg.PassIcon = p.PassIcon;
			msg.NickName = p.Name;
			msg.Account = p.Account;
			msg.FollowNum = (uint)p.Follows.Count;
			msg.FansNum = (uint)fans.Count;
			msg.FriendNum = (uint)fans.FindAll(f => p.Follows.Contains(f.Id)).Count;
			msg.Age = p.Age;
			msg.Sex = p.Sex;
			msg.Sign = p.Sign;
			msg.Level = p.Level;
			msg.Scores = p.Scores;
			msg.IsFollow = call.Player.Follows.Contains(p.Id);
			msg.IsBanList = call.Player.BlackList.Contains(p.Id);
			msg.State = (uint)StateOf(p);
			return Reply(call, msg);
		}

		[Http(MsgType.HonorList)]
		byte[] HonorList(HttpCall call)
		{
			if (Target(call, "u") == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			return Reply(call, new RetHonorList());
		}

		/// <summary>A player who has a best score on some map has played.</summary>
		[Http(MsgType.MatchList)]
		byte[] MatchList(HttpCall call)
		{
			Player p = Target(call, "u");
			if (p == null || !new List<uint>(p.TopScores.Values).Exists(s => s > 0)) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			return Reply(call, new RetMatchList());
		}

		[Http(MsgType.GetPhotoList)]
		byte[] GetPhotoList(HttpCall call)
		{
			Player p = Target(call, "t");
			if (p == null || p.Photos.Count == 0) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			return Reply(call, new RetPhotoList());
		}

		[Http(MsgType.SetUserSign)]
		byte[] SetUserSign(HttpCall call)
		{
			if (call.Player == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			call.Player.Sign = call.Form["s"] ?? "";
			return Reply(call, null);
		}

		[Http(MsgType.UpdateLocalDesc)]
		byte[] UpdateLocalDesc(HttpCall call)
		{
			if (call.Player == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			call.Player.Location = call.Form["desc"] ?? "";
			return Reply(call, null);
		}

		[Http(MsgType.ShowPhoto)]
		byte[] ShowPhoto(HttpCall call)
		{
			if (call.Player == null || PhotoOwner(call.Form["t"] ?? "") == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			return Reply(call, null);
		}

		[Http(MsgType.Praise)]
		byte[] Praise(HttpCall call)
		{
			return Praising(call, true);
		}

		[Http(MsgType.DelPraise)]
		byte[] DelPraise(HttpCall call)
		{
			return Praising(call, false);
		}

		byte[] Praising(HttpCall call, bool praise)
		{
			string name = call.Form["t"] ?? "";
			Player owner = PhotoOwner(name);
			if (call.Player == null || owner == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			HashSet<ulong> praisers;
			if (!owner.Praisers.TryGetValue(name, out praisers)) owner.Praisers[name] = praisers = new HashSet<ulong>();
			if (praise) praisers.Add(call.Player.Id);
			else praisers.Remove(call.Player.Id);
			return Reply(call, null);
		}

		[Http(MsgType.DelPhoto)]
		byte[] DelPhoto(HttpCall call)
		{
			string name = call.Form["t"] ?? "";
			if (call.Player == null || !call.Player.Photos.Remove(name)) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			call.Player.Praisers.Remove(name);
			Photos.Remove(name);
			return Reply(call, null);
		}

		/// <summary>Head icon i; the pass icon p when p is one of the player's photos, else none.</summary>
		[Http(MsgType.SetIcon)]
		byte[] SetIcon(HttpCall call)
		{
			Player p = Target(call, "u");
			uint icon;
			if (p == null || p != call.Player || !uint.TryParse(call.Form["i"], out icon)) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			string pass = call.Form["p"] ?? "";
			p.Icon = icon;
			p.PassIcon = p.Photos.Contains(pass) ? pass : "";
			return Reply(call, null);
		}

		[Http(MsgType.AddFollow)]
		byte[] AddFollow(HttpCall call)
		{
			RetAddFollow msg = new RetAddFollow();
			msg.Ret = Relate(call, call.Player != null ? call.Player.Follows : null, true);
			msg.Uid = call.Player != null ? call.Player.Id : 0;
			return Reply(call, msg);
		}

		[Http(MsgType.UnFollow)]
		byte[] UnFollow(HttpCall call)
		{
			RetUnFollow msg = new RetUnFollow();
			msg.Ret = Relate(call, call.Player != null ? call.Player.Follows : null, false);
			msg.Uid = call.Player != null ? call.Player.Id : 0;
			return Reply(call, msg);
		}

		[Http(MsgType.AddBanList)]
		byte[] AddBanList(HttpCall call)
		{
			RetBanList msg = new RetBanList();
			msg.Ret = Relate(call, call.Player != null ? call.Player.BlackList : null, true);
			msg.Uid = call.Player != null ? call.Player.Id : 0;
			return Reply(call, msg);
		}

		[Http(MsgType.DelBanList)]
		byte[] DelBanList(HttpCall call)
		{
			RetDelBanList msg = new RetDelBanList();
			msg.Ret = Relate(call, call.Player != null ? call.Player.BlackList : null, false);
			msg.Uid = call.Player != null ? call.Player.Id : 0;
			return Reply(call, msg);
		}

		/// <summary>Adds or removes player u in the asker's set: Ret 0, or ErrorCodeNotExist for an unknown player.</summary>
		uint Relate(HttpCall call, HashSet<ulong> set, bool add)
		{
			Player p = Target(call, "u");
			if (p == null) return LoginServerErrorCode.ErrorCodeNotExist;
			if (add) set.Add(p.Id);
			else set.Remove(p.Id);
			return 0;
		}

		/// <summary>Into the friend's running team or survival match, with a new room key.</summary>
		[Http(MsgType.JoinFriendGame)]
		byte[] JoinFriendGame(HttpCall call)
		{
			Player friend = Target(call, "u");
			if (friend == null || StateOf(friend) != UserState.play) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			Player p = call.Player;
			RetIntoFRoom msg = new RetIntoFRoom();
			msg.Addr = "127.0.0.1:" + RoomPort;
			msg.Key = NewToken();
			msg.UId = p.Id;
			if (friend.Room != null)
			{
				msg.Key = RoomKey(p, friend.Room);
				msg.Model = (uint)friend.Room.Mode;
				msg.SceneId = friend.Room.MapId;
			}
			else if (friend.TeamRoomId != 0 && friend.TeamRoomEnd > DateTime.Now)
			{
				p.TeamRoomId = msg.RoomId = friend.TeamRoomId;
				p.TeamRoomEnd = friend.TeamRoomEnd;
				TeamRoomKeys[msg.Key] = p;
				msg.Model = BattleModeType.TEAM;
				msg.SceneId = LoginManager.defaultTeamBattleMapId;
			}
			else
			{
				p.SurvivalScene = msg.SceneId = friend.SurvivalScene;
				p.SurvivalEnd = friend.SurvivalEnd;
				SurvivalRoomKeys[msg.Key] = p;
				if (GameConfig.GetBattleDef(msg.SceneId) == null) GameConfig.Parse(ConfigNode("game.xml"));
				msg.Model = (uint)GameConfig.GetBattleDef(msg.SceneId).battleMode;
			}
			return Reply(call, msg);
		}
	}
}
