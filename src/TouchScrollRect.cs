using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A list of item Images (the children of sContent). A touch on an item is reported with its
/// index: a click, or a drag when canDrag; otherwise a drag scrolls the list when canScroll.
/// Disabled items report touchLocked instead.
/// </summary>
public class TouchScrollRect : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public RectTransform sContent;
    public Action<int, PointerEventData> clickEvent;
    public Action<int, PointerEventData> dragBeginEvent;
    public Action<int, PointerEventData> dragEvent;
    public Action<int, PointerEventData> dragEndEvent;
    public Action<int, PointerEventData> touchLocked;
    public bool canClick = true;
    public bool canDrag;
    public bool canScroll = true;
    /// <summary>Prefab path of the marker setTip puts on the chosen item.</summary>
    public string tipName;

    private List<Image> items;
    private HashSet<string> disabled = new HashSet<string>();
    private GameObject tip;
    private int dragIndex = -1;
    private bool scrolling;
    private float lastY;

    public List<Image> getItems() {
        if (items == null) {
            refreshData();
        }
        return items;
    }

    /// <summary>
    /// Reads the items again after sContent's children changed.
    /// </summary>
    public void refreshData() {
        items = new List<Image>();
        for (int i = 0; i < sContent.childCount; i++) {
            Image image = sContent.GetChild(i).GetComponent<Image>();
            if (image != null) {
                items.Add(image);
            }
        }
    }

    /// <summary>
    /// Destroys every item (detached at once, since Destroy waits for the end of the frame).
    /// </summary>
    public void clearData() {
        foreach (Image image in getItems()) {
            image.transform.SetParent(null);
            Destroy(image.gameObject);
        }
        items = new List<Image>();
        disabled.Clear();
    }

    public void setSpacing(float spacing) {
        VerticalLayoutGroup layout = sContent.GetComponent<VerticalLayoutGroup>();
        if (layout != null) {
            layout.spacing = spacing;
        }
    }

    public void setItemEnabled(string name, bool enabled) {
        foreach (Image image in getItems()) {
            if (image.name == name) {
                image.color = enabled ? Color.white : Color.gray;
                if (enabled) {
                    disabled.Remove(name);
                } else {
                    disabled.Add(name);
                }
            }
        }
    }

    public void setTip(int index) {
        if (string.IsNullOrEmpty(tipName) || index >= getItems().Count) {
            return;
        }
        if (tip == null) {
            tip = Instantiate(Resources.Load<GameObject>(tipName));
        }
        tip.transform.SetParent(items[index].transform);
        tip.transform.localScale = Vector3.one;
        tip.transform.localPosition = Vector3.zero;
    }

    // Index of the item holding the object under the pointer, or -1.
    private int itemIndex(PointerEventData eventData) {
        Transform t = eventData.pointerEnter != null ? eventData.pointerEnter.transform : null;
        while (t != null && t.parent != sContent) {
            t = t.parent;
        }
        return t == null ? -1 : getItems().FindIndex(image => image.transform == t);
    }

    // True (after reporting it) when the touched item is disabled.
    private bool locked(int index, PointerEventData eventData) {
        if (!disabled.Contains(items[index].name)) {
            return false;
        }
        if (touchLocked != null) {
            touchLocked(index, eventData);
        }
        return true;
    }

    public void OnPointerClick(PointerEventData eventData) {
        int index = itemIndex(eventData);
        if (index < 0 || locked(index, eventData) || !canClick) {
            return;
        }
        if (clickEvent != null) {
            clickEvent(index, eventData);
        }
    }

    public void OnBeginDrag(PointerEventData eventData) {
        int index = itemIndex(eventData);
        if (canDrag && index >= 0) {
            if (!locked(index, eventData)) {
                dragIndex = index;
                if (dragBeginEvent != null) {
                    dragBeginEvent(index, eventData);
                }
            }
        } else if (canScroll) {
            scrolling = true;
            lastY = Camera.main.ScreenToWorldPoint(eventData.position).y;
        }
    }

    public void OnDrag(PointerEventData eventData) {
        if (dragIndex >= 0) {
            if (dragEvent != null) {
                dragEvent(dragIndex, eventData);
            }
        } else if (scrolling) {
            float y = Camera.main.ScreenToWorldPoint(eventData.position).y;
            sContent.position += new Vector3(0, y - lastY, 0);
            lastY = y;
        }
    }

    public void OnEndDrag(PointerEventData eventData) {
        if (dragIndex >= 0 && dragEndEvent != null) {
            dragEndEvent(dragIndex, eventData);
        }
        dragIndex = -1;
        scrolling = false;
    }
}
