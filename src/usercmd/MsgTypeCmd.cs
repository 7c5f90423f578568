namespace usercmd
{
	/// <summary>Commands of the room (battle) server's TCP frames (SocketManager).</summary>
	public enum MsgTypeCmd
	{
		UnderWater = 1,
		EndRoom = 20,	// MsgEndRoom: the match is over, each player's result
	}
}
