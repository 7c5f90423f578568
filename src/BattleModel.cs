using System.Collections.Generic;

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

	public void SetHighestScore(int mapId, uint score)
	{
		highestScores[mapId] = score;
	}
}
