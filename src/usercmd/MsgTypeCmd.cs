namespace usercmd
{
	/// <summary>Commands of the room (battle) server's TCP frames (SocketManager).</summary>
	public enum MsgTypeCmd
	{
		UnderWater = 1,
	}
}
