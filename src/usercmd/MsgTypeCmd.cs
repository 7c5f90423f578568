namespace usercmd
{
	/// <summary>Commands of the room (battle) server's TCP frames (SocketManager).</summary>
	public enum MsgTypeCmd
	{
		UnderWater = 1,
		Login = 2,	// ReqTeamLogin: the room key and the name
		Scene = 3,	// MsgS2CScene: the room's players and balls, each tick
		Move = 4,	// MsgMove: the heading of one's own ball
		EndRoom = 20,	// MsgEndRoom: the match is over, each player's result
	}
}
