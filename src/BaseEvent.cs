/// <summary>
/// An event sent through an EventDispatcher: its type and the object that goes with it.
/// </summary>
public class BaseEvent
{
    public const string COMPLETE = "complete";

    public string Type;
    public object EventObj;

    public BaseEvent(string type, object eventObj = null)
    {
        Type = type;
        EventObj = eventObj;
    }
}
