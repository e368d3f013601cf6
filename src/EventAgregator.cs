using System;
using System.Collections.Generic;

/// <summary>
/// Named events with no arguments. Scripts announce things by name ("OpenDoors", "StartTrain",
/// "StationControllerInstance"...) and others listen without holding references to each other.
/// </summary>
public static class EventAgregator
{
    static readonly Dictionary<string, List<Action>> listeners = new Dictionary<string, List<Action>>();

    /// <summary>
    /// Adding the same method twice makes it run twice, as with a multicast delegate.
    /// </summary>
    public static void AddListener(string name, Action listener)
    {
        if (listener == null)
        {
            return;
        }
        List<Action> list;
        if (!listeners.TryGetValue(name, out list))
        {
            list = new List<Action>();
            listeners.Add(name, list);
        }
        list.Add(listener);
    }

    /// <summary>
    /// Removing a listener that was never added does nothing.
    /// </summary>
    public static void RemoveListener(string name, Action listener)
    {
        List<Action> list;
        if (listener != null && listeners.TryGetValue(name, out list))
        {
            list.Remove(listener);
        }
    }

    /// <summary>
    /// Runs the listeners of name in the order they were added; with none it does nothing.
    /// It walks a copy, so a listener may add or remove listeners (itself too) while it runs.
    /// A listener removed during the run, or whose object has been destroyed, is skipped.
    /// </summary>
    public static void Invoke(string name)
    {
        List<Action> list;
        if (!listeners.TryGetValue(name, out list) || list.Count == 0)
        {
            return;
        }
        Action[] copy = list.ToArray();
        for (int i = 0; i < copy.Length; i++)
        {
            Action listener = copy[i];
            if (!list.Contains(listener))
            {
                continue;
            }
            if (IsDestroyed(listener))
            {
                list.Remove(listener);
                continue;
            }
            listener();
        }
    }

    /// <summary>
    /// True when the listener is a method of an engine object that has been destroyed.
    /// </summary>
    internal static bool IsDestroyed(Delegate listener)
    {
        UnityEngine.Object target = listener.Target as UnityEngine.Object;
        return !ReferenceEquals(target, null) && target == null;
    }
}
