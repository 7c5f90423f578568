/// <summary>
/// A click in the sign-in calendar, with the SignDayData of the clicked cell.
/// </summary>
public class SignEvent : BaseEvent
{
    public const string ClickDayItem = "ClickDayItem";
    public const string ClickContinueDaysItem = "ClickContinueDaysItem";

    public SignEvent(string type, object obj) : base(type, obj)
    {
    }
}
