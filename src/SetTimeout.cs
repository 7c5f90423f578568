using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls an action once after a delay in seconds of game time (of real time when
/// ignoreTimeScale is set), counted by MainEntry's frames. An action is pending at most once:
/// starting it again restarts its delay; Clear cancels it.
/// </summary>
public static class SetTimeout
{
    private static readonly GameTimers _timers = new GameTimers(false);

    public static void Start(Action action, float delay, bool ignoreTimeScale = false)
    {
        _timers.Start(action, delay, ignoreTimeScale);
    }

    public static void Clear(Action action)
    {
        _timers.Clear(action);
    }
}

/// <summary>
/// The timers behind SetTimeout and SetInterval, run by a frame pump of MainEntry. A timer that
/// throws is logged and the others run on, as Unity does with a failing Update.
/// </summary>
internal class GameTimers
{
    private class Timer
    {
        public Action action;
        public float interval;
        public float left;
        public bool ignoreTimeScale;
    }

    private readonly bool _repeat;
    private readonly List<Timer> _timers = new List<Timer>();

    public GameTimers(bool repeat)
    {
        _repeat = repeat;
        MainEntry.AddUpdate(Tick);
    }

    public void Start(Action action, float interval, bool ignoreTimeScale)
    {
        Clear(action);
        Timer timer = new Timer();
        timer.action = action;
        timer.interval = interval;
        timer.left = interval;
        timer.ignoreTimeScale = ignoreTimeScale;
        _timers.Add(timer);
    }

    public void Clear(Action action)
    {
        _timers.RemoveAll(t => t.action == action);
    }

    private void Tick()
    {
        foreach (Timer timer in _timers.ToArray())
        {
            if (!_timers.Contains(timer))
            {
                continue;
            }
            timer.left -= timer.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (timer.left > 0)
            {
                continue;
            }
            if (_repeat)
            {
                timer.left += timer.interval;
            }
            else
            {
                _timers.Remove(timer);
            }
            try
            {
                timer.action();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
