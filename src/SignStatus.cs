/// <summary>
/// What a day of the sign-in calendar allows (SignDayData.signStatus).
/// </summary>
public enum SignStatus
{
    signable,
    alreadySign,
    noMatchDate,
    OutOfDate,
}
