// Stand-in for the Unity engine (UnityEngine.UI: Graphic, Image, Text, Button, Toggle, layout): headless, plain; nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic {
        public Sprite sprite { get; set; }
        public void SetNativeSize() {
            if (sprite) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Graphic {
        public string text { get; set; } = "";
    }

    public class Selectable : MonoBehaviour {
        public bool interactable { get; set; } = true;
        public bool IsInteractable() { return interactable; }
    }

    // A click invokes onClick while the button is active, enabled and interactable.
    public class Button : Selectable, IPointerClickHandler {
        public UnityEvent onClick { get; set; } = new UnityEvent();
        public void OnPointerClick(PointerEventData eventData) {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable { }

    public class VerticalLayoutGroup : MonoBehaviour {
        public float spacing { get; set; }
    }
}
