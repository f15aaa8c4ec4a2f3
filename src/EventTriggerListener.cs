/*
 * Gives any GameObject click and press callbacks: the event system calls the two handlers, which
 * pass the object and the event data to OnClick or OnDown when either is set.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Click and press callbacks for any object: EventTriggerListener.Get(go).OnClick += ...
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
{
    public Action<GameObject, PointerEventData> OnClick;
    public Action<GameObject, PointerEventData> OnDown;

    /// <summary>
    /// Reusing the existing component means repeated Get calls share one set of delegates.
    /// </summary>
    public static EventTriggerListener Get(GameObject go) {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData) {
        if (OnClick != null) {
            OnClick(gameObject, eventData);
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        if (OnDown != null) {
            OnDown(gameObject, eventData);
        }
    }
}
