using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Makes its object follow the pointer while dragged. On release it can go back to where the drag
/// began, or be destroyed.
/// </summary>
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>Point: the pointer decides what the object is over (CollisionTriggerTool).</summary>
    public enum TriggerType { Point, Rect }

    public enum DragBackEffect { Back, Destroy }

    public TriggerType triggerType = TriggerType.Point;
    public bool releaseAutoBack;
    public DragBackEffect backEffect = DragBackEffect.Back;

    public event Action<UGUIDrag, PointerEventData> OnBeginDragAction;
    public event Action<UGUIDrag, PointerEventData> OnDragAction;
    public event Action<UGUIDrag, PointerEventData> OnEndDragAction;

    private Vector3 startPosition;
    private Vector3 offset;

    public void OnBeginDrag(PointerEventData eventData) {
        startPosition = transform.position;
        offset = transform.position - pointer(eventData);
        if (OnBeginDragAction != null) {
            OnBeginDragAction(this, eventData);
        }
    }

    public void OnDrag(PointerEventData eventData) {
        transform.position = pointer(eventData) + offset;
        if (OnDragAction != null) {
            OnDragAction(this, eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData) {
        if (OnEndDragAction != null) {
            OnEndDragAction(this, eventData);
        }
        if (releaseAutoBack) {
            if (backEffect == DragBackEffect.Back) {
                transform.DOMove(startPosition, 0.2f);
            } else {
                Destroy(gameObject);
            }
        }
    }

    // The pointer in world space, at the object's depth.
    private Vector3 pointer(PointerEventData eventData) {
        Vector3 p = Camera.main.ScreenToWorldPoint(eventData.position);
        return new Vector3(p.x, p.y, transform.position.z);
    }
}
