/// <summary>
/// A player's state as the server sends it (State of RelationUser, FanUser and the others):
/// offline, online, in a match, in a team match.
/// </summary>
public enum PlayerStatus
{
    offline = 0,
    online = 1,
    GAMEING = 2,
    GAMEING_CAMP = 3,
    /// <summary>The team invite rows' names: busy in a match, playing a team match.</summary>
    Busy = GAMEING,
    Playing = GAMEING_CAMP,
}
