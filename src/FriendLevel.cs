/// <summary>
/// The relation to another player as the server sends it (RelType): Follow, I follow them; Fans,
/// they follow me; Friend, both.
/// </summary>
public enum FriendLevel
{
    Stranger = 0,
    Follow = 1,
    Fans = 2,
    Friend = 3,
}
