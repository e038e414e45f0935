using System;
using System.Collections.Generic;

/// <summary>
/// String-keyed events. Listeners are typed; Dispatch hands each listener of the key the object,
/// cast to the listener's type.
/// </summary>
public class EventDispatcher
{
    public static EventDispatcher global = new EventDispatcher();

    private Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();

    public void AddListener<T>(string eventname, Action<T> listener)
    {
        if (!listeners.ContainsKey(eventname))
        {
            listeners.Add(eventname, new List<Action<object>>());
        }
        listeners[eventname].Add(o => listener((T)o));
    }

    public void Dispatch(string eventname, object param)
    {
        if (!listeners.ContainsKey(eventname))
        {
            return;
        }
        // A copy, so a listener that adds listeners does not change the list being walked.
        foreach (Action<object> listener in listeners[eventname].ToArray())
        {
            listener(param);
        }
    }
}
