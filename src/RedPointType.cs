/// <summary>
/// What a red-point push (RetPushMsgCmd's RedPointData.RedType) badges in the lobby.
/// </summary>
public enum RedPointType
{
    sign = 1,
    foot = 2,
    activity = 3,
    ticket = 4,
}
