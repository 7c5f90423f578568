using System;
using UnityEngine;

/// <summary>
/// The server's clock: set from the login reply (seconds since 1970), then running on with the
/// time the game has run since. Until it is set, the machine's clock.
/// </summary>
public static class TimeManager
{
    private static long _serverTime = -1;
    private static float _setAt;

    public static void SetTime(long serverTime)
    {
        _serverTime = serverTime;
        _setAt = Time.realtimeSinceStartup;
    }

    /// <summary>The server's time now as a local date.</summary>
    public static DateTime ServerDate
    {
        get
        {
            if (_serverTime < 0)
            {
                return DateTime.Now;
            }
            long now = _serverTime + (long)(Time.realtimeSinceStartup - _setAt);
            return DateTimeOffset.FromUnixTimeSeconds(now).LocalDateTime;
        }
    }
}
