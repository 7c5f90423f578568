/// <summary>
/// The sign-in reward items, cast from a reward id; the value is the item's `Items/` sprite id.
/// </summary>
public enum DayRewardMoneyEnum
{
    moguicon = 2001,
    jiangguoicon = 2002,
}
