using System;
using System.Collections.Generic;

/// <summary>
/// Named events with a Notification argument; handlers run in the order they were added.
/// </summary>
public class NotificationCenter : SingleTon<NotificationCenter>
{
    private Dictionary<string, List<Action<Notification>>> events = new Dictionary<string, List<Action<Notification>>>();

    public void AddNotificationEvent(string name, Action<Notification> handler) {
        if (!events.ContainsKey(name)) {
            events[name] = new List<Action<Notification>>();
        }
        events[name].Add(handler);
    }

    public void RemoveNotificationEvent(string name, Action<Notification> handler) {
        if (events.ContainsKey(name)) {
            events[name].Remove(handler);
        }
    }

    public void postNotificationEvent(string name, Notification notification = null) {
        if (!events.ContainsKey(name)) {
            return;
        }
        // A copy, since handlers often remove themselves (or others) while the post runs.
        foreach (Action<Notification> handler in events[name].ToArray()) {
            handler(notification);
        }
    }
}
