/*
 * Keeps one combined delegate per event name: AddListener adds a handler, RemoveListener subtracts
 * one, and DispatchEvent calls what remains.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Static named events without arguments.
/// </summary>
public static class Messenger
{
    private static Dictionary<string, Action> events = new Dictionary<string, Action>();

    public static void AddListener(string name, Action handler) {
        Action current;
        events.TryGetValue(name, out current);
        events[name] = current + handler;
    }

    public static void RemoveListener(string name, Action handler) {
        Action current;
        if (events.TryGetValue(name, out current)) {
            events[name] = current - handler;
        }
    }

    public static void DispatchEvent(string name) {
        Action current;
        // A name whose handlers were all removed stays in the map with a null delegate, hence the
        // null check.
        if (events.TryGetValue(name, out current) && current != null) {
            current();
        }
    }
}
