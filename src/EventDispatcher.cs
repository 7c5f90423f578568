using System;
using System.Collections.Generic;

/// <summary>
/// Listeners by event type. A listener is added once per type; dispatching calls the listeners of
/// that type in the order they were added, on a copy of the list, so a listener may add or remove
/// listeners while it runs.
/// </summary>
public class EventDispatcher
{
    private readonly Dictionary<string, List<Action<BaseEvent>>> _listeners = new Dictionary<string, List<Action<BaseEvent>>>();

    public void AddEventListener(string type, Action<BaseEvent> listener)
    {
        List<Action<BaseEvent>> list;
        if (!_listeners.TryGetValue(type, out list))
        {
            list = new List<Action<BaseEvent>>();
            _listeners[type] = list;
        }
        if (!list.Contains(listener))
        {
            list.Add(listener);
        }
    }

    public void RemoveEventListener(string type, Action<BaseEvent> listener)
    {
        List<Action<BaseEvent>> list;
        if (_listeners.TryGetValue(type, out list))
        {
            list.Remove(listener);
        }
    }

    public bool HasEventListener(string type)
    {
        List<Action<BaseEvent>> list;
        return _listeners.TryGetValue(type, out list) && list.Count > 0;
    }

    public void RemoveAllEventListener()
    {
        _listeners.Clear();
    }

    public void DispatchEvent(string type, object eventObj = null)
    {
        DispatchEventInstance(new BaseEvent(type, eventObj));
    }

    public void DispatchEventInstance(BaseEvent evt)
    {
        List<Action<BaseEvent>> list;
        if (!_listeners.TryGetValue(evt.Type, out list))
        {
            return;
        }
        foreach (Action<BaseEvent> listener in list.ToArray())
        {
            if (list.Contains(listener))
            {
                listener(evt);
            }
        }
    }
}
