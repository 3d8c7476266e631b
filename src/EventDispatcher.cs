/*
 * Keeps each event name's listeners in the order they were added, each paired with a wrapper that
 * calls it only when the event is of the listener's type. Removal compares the original delegate,
 * and dispatching walks a copy of the list, so listeners may add or remove listeners during a
 * dispatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Listeners by event name; a listener gets the events of its own event type.
/// </summary>
public class EventDispatcher
{
    private readonly Dictionary<string, List<KeyValuePair<Delegate, Action<AppEvent>>>> listeners =
        new Dictionary<string, List<KeyValuePair<Delegate, Action<AppEvent>>>>();

    public void AddEventListener<T>(string name, Action<T> listener) where T : AppEvent
    {
        if (!listeners.TryGetValue(name, out var list))
        {
            list = new List<KeyValuePair<Delegate, Action<AppEvent>>>();
            listeners[name] = list;
        }
        // The original delegate is the key, so removal can find it; adding one listener twice
        // makes two entries, and both are called.
        list.Add(new KeyValuePair<Delegate, Action<AppEvent>>(listener, evt =>
        {
            // An event of another runtime type is skipped silently, for example a plain AppEvent
            // from the by-name overload when T is a subclass.
            if (evt is T typed)
            {
                listener(typed);
            }
        }));
    }

    public void RemoveEventListener<T>(string name, Action<T> listener) where T : AppEvent
    {
        if (listeners.TryGetValue(name, out var list))
        {
            // Drops every entry with an equal delegate, duplicates included; an unknown name does
            // nothing.
            list.RemoveAll(pair => pair.Key.Equals(listener));
        }
    }

    public void DispatchEvent(AppEvent evt)
    {
        if (listeners.TryGetValue(evt.Name, out var list))
        {
            foreach (var pair in list.ToList())
            {
                pair.Value(evt);
            }
        }
    }

    public void DispatchEvent(string name)
    {
        DispatchEvent(new AppEvent(name));
    }
}
