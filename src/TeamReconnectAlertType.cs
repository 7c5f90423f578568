/// <summary>
/// TeamReconnectAlert's layouts: a plain question, or one with the match's time left.
/// </summary>
public enum TeamReconnectAlertType
{
    normal = 0,
    withTime = 1,
}
