/// <summary>
/// Switches shared by the whole game.
/// </summary>
public static class Global
{
    /// <summary>True until the first login of this run has reached the team server.</summary>
    public static bool isFirstLogin = true;
    /// <summary>Configs come from asset bundles (false here: they are read from Resources).</summary>
    public static bool IsUseAB = false;
    /// <summary>Debug builds use test pictures instead of the CDN's.</summary>
    public static bool IsDebug = false;
}
