/// <summary>
/// Where a player is (RetSnsDetailInfo.State): offline, in the lobby (on the team server), or in a
/// match.
/// </summary>
public enum UserState
{
    offline = 0,
    libing = 1,
    play = 2,
}
