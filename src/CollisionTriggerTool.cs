using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// While its object is dragged (by the UGUIDrag beside it), finds the collider under layerPath
/// whose name contains the object's name and holds the pointer, keeps it in currentCollider and
/// fires onHoverCollisionsEvt.
/// </summary>
public class CollisionTriggerTool : MonoBehaviour
{
    public string layerPath;
    public bool sendHoverEvtOnce;
    public UnityEvent onHoverCollisionsEvt = new UnityEvent();
    public Collider2D currentCollider;

    private bool registered;
    private bool sent;

    void Awake() {
        UGUIDrag drag = GetComponent<UGUIDrag>();
        drag.OnDragAction += onDrag;
        drag.OnEndDragAction += (d, data) => registered = false;
    }

    /// <summary>
    /// The colliders are registered at the first move of each drag, so the collision manager holds
    /// this layer's live colliders (layerPath is set after the object is made).
    /// </summary>
    private void register() {
        GameObject layer = GameObject.Find(layerPath);
        SingleTon<CollisionManager>.Instance.setData(layer ? layer.GetComponentsInChildren<Collider2D>() : null);
        registered = true;
    }

    private void onDrag(UGUIDrag drag, PointerEventData data) {
        if (!registered) {
            register();
        }
        if (sendHoverEvtOnce && sent) {
            return;
        }
        Collider2D[] colliders = SingleTon<CollisionManager>.Instance.getCollidersByName(gameObject.name);
        if (colliders == null) {
            return;
        }
        foreach (Collider2D collider in colliders) {
            if (SingleTon<GameHelper>.Instance.isPointInRect(data.position, collider)) {
                currentCollider = collider;
                sent = true;
                onHoverCollisionsEvt.Invoke();
                return;
            }
        }
    }
}
