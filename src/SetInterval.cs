using System;

/// <summary>
/// Calls an action every interval seconds of game time (of real time when ignoreTimeScale is
/// set), counted by MainEntry's frames, until Clear. An action runs on one interval at most:
/// starting it again restarts it.
/// </summary>
public static class SetInterval
{
    private static readonly GameTimers _timers = new GameTimers(true);

    public static void Start(Action action, float interval, bool ignoreTimeScale = false)
    {
        _timers.Start(action, interval, ignoreTimeScale);
    }

    public static void Clear(Action action)
    {
        _timers.Clear(action);
    }
}
