using System;
using System.Collections.Generic;

/// <summary>
/// Named events with one argument. A method is registered once per event: registering it again,
/// from a new instance of a reloaded scene, takes the earlier registration's place.
/// </summary>
public static class EventManager
{
    private static readonly Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();

    public static void registerIfNotRegister(string eventName, Action<object> listener)
    {
        if (!listeners.TryGetValue(eventName, out List<Action<object>> list))
        {
            list = new List<Action<object>>();
            listeners[eventName] = list;
        }
        list.RemoveAll(l => l.Method == listener.Method);
        list.Add(listener);
    }

    public static void removeListener(string eventName, Action<object> listener)
    {
        if (listeners.TryGetValue(eventName, out List<Action<object>> list))
        {
            list.Remove(listener);
        }
    }

    public static void fire(string eventName, object data = null, object extra = null)
    {
        if (listeners.TryGetValue(eventName, out List<Action<object>> list))
        {
            foreach (Action<object> listener in list.ToArray())
            {
                listener(data);
            }
        }
    }
}
