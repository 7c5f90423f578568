/// <summary>
/// The continuous sign-in bonuses; each value is its number of signed days, in ascending order
/// (SignPanel takes them by index).
/// </summary>
public enum ContinueDaysRewardEnum
{
    Day7 = 7,
    Day14 = 14,
    Day28 = 28,
}
