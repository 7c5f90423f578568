/// <summary>
/// One day of the sign-in calendar (or a continuous sign-in bonus): its date, the current date it
/// is judged against, its reward and whether it is signed (a bonus: reached) and got (claimed).
/// </summary>
public class SignDayData
{
    public int year;
    public int month;
    public int day;
    public int currentYear;
    public int currentMonth;
    public int currentDay;
    public DayRewardConf dayRewardConf;

    public bool IsSign { get; set; }
    public bool IsGetted { get; set; }

    public SignStatus signStatus
    {
        get
        {
            if (IsSign)
            {
                return SignStatus.alreadySign;
            }
            int date = (year * 12 + month) * 32 + day;
            int currentDate = (currentYear * 12 + currentMonth) * 32 + currentDay;
            if (date == currentDate)
            {
                return SignStatus.signable;
            }
            return date > currentDate ? SignStatus.noMatchDate : SignStatus.OutOfDate;
        }
    }
}
