using System.Collections.Generic;
using usercmd;

/// <summary>Battle modes (RetIntoFRoom.Model, the "model" field of the into-room request).</summary>
public class BattleModeType
{
	public const int UNLIMIT_TIME = 1;
	public const int LIMIT_TIME = 2;
	public const int TEAM = 3;
}

/// <summary>The battle the player is going into or is in, and the scores kept for the map views.</summary>
public class BattleModel : SingletonBase<BattleModel>
{
	public int battleMode = BattleModeType.UNLIMIT_TIME;
	public uint mapID;
	public uint mapType;
	public uint myTicket;
	public ulong myID;
	public uint leftRewardMoney;
	public Dictionary<int, uint> highestScores = new Dictionary<int, uint>();
	public MsgPlayer MyInfo;	// the room's player whose Id is myID
	public List<MsgPlayer> players = new List<MsgPlayer>();	// the room's players, from its last scene

	public bool IsMyBall(uint ballId)
	{
		return MyInfo != null && MyInfo.ballId == ballId;
	}

	/// <summary>The ball of the room's player with that Id, 0 if none.</summary>
	public uint GetBallID(ulong playerId)
	{
		MsgPlayer player = players.Find(p => p.Id == playerId);
		return player != null ? player.ballId : 0;
	}

	public void SetHighestScore(int mapId, uint score)
	{
		highestScores[mapId] = score;
	}
}
