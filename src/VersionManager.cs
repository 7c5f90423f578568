/// <summary>
/// The client's version, sent with each login and shown in the lobby.
/// </summary>
public static class VersionManager
{
    public static string localVersion = "1.0.0";
}
