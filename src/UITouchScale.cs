/*
 * Adds press feedback to a UI element. On pointer down it fires onTouchDown; on click it plays a
 * squash or scale tween on target and fires onTouchClick. The click sound plays on one of the two
 * events. Each handler first checks that this component, and any Button or Toggle on target, is
 * enabled and interactable.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

[DisallowMultipleComponent]
public class UITouchScale : MonoBehaviour, IPointerClickHandler, IPointerDownHandler {

    public Transform target;

    public bool onlyScale = false;

    public float changeScale = 0.14f;

    public float during = 0.5f;

    public bool animable = true;

    public Vector3 baseScale = Vector3.one;

    public bool downPlaySound;

    private Button m_btn;
    private Toggle m_Toggle;

    public string clickSound = "UI/button_common";


	/// <summary>
	/// The handlers check for null before Invoke, so these events may stay unset.
	/// </summary>
	public UITouchScale (){
        onTouchDown = null;
        onTouchClick = null;
	}


    public UnityEvent onTouchDown;

    public UnityEvent onTouchClick;

	void Start () {
		if (!target) {
            target = transform;
		}
        // Looked up on target, not on this object, so CheckEnable follows whichever control target
        // holds.
        m_btn = target.GetComponent<Button>();
        m_Toggle = target.GetComponent<Toggle>();
	}

    public void OnPointerDown(PointerEventData eventData)
    {
        if (CheckEnable())
        {
            if (onTouchDown != null)
            {
                onTouchDown.Invoke();
            }

            // downPlaySound picks when the sound plays: here on down, or else on click, so a tap
            // plays it once.
            if (downPlaySound)
            {
                if (!string.IsNullOrEmpty(clickSound))
                {
                    AudioManager.Instance.PlaySoundEffect(clickSound);
                }
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (CheckEnable())
        {
            if (animable)
                Anim();
            if (!string.IsNullOrEmpty(clickSound) && downPlaySound == false)
            {
                AudioManager.Instance.PlaySoundEffect(clickSound);
            }
            if (onTouchClick != null)
            {
                onTouchClick.Invoke();
            }
        }
    }

    private bool CheckEnable()
    {
        if (!this.enabled)
        {
            return false;
        }
        if (m_Toggle != null)
        {
            if (!m_Toggle.IsInteractable() || !m_Toggle.enabled)
            {
                return false;
            }
        }
        if (m_btn != null)
        {
            if (!m_btn.IsInteractable() || !m_btn.enabled)
            {
                return false;
            }
        }
        return true;
    }

	public void Anim(){
        if (onlyScale)
        {
            Sequence s = DOTween.Sequence();
            // With the default changeScale, scales up by 14% over half of during, then back. The
            // return sets z to 1 rather than baseScale.z.
            s.Append(target.DOScale(baseScale * (1 + changeScale), during / 2));
            s.Append(target.DOScale(new Vector3(baseScale.x, baseScale.y, 1), during / 2));
            s.Play();
        }
        else
        {
            Sequence s = DOTween.Sequence();
            // A positive product means both axes share a sign. Example with baseScale (1, 1),
            // changeScale 0.14 and during 0.5: (1.14, 0.86) for 0.125 s, then (0.86, 1.14) for
            // 0.125 s, then back to (1, 1) in about 0.167 s. A mirrored (-1, 1) takes the other
            // branch and gets (-1.14, 0.86) then (-0.86, 1.14), the same magnitudes.
            if (baseScale.x * baseScale.y > 0)
            {
                s.Append(target.DOScale(new Vector3(baseScale.x + changeScale, baseScale.y - changeScale, 1), during / 4));
                s.Append(target.DOScale(new Vector3(baseScale.x - changeScale, baseScale.y + changeScale, 1), during / 4));
            }
            else
            {
                s.Append(target.DOScale(new Vector3(baseScale.x - changeScale, baseScale.y - changeScale, 1), during / 4));
                s.Append(target.DOScale(new Vector3(baseScale.x + changeScale, baseScale.y + changeScale, 1), during / 4));
            }
            s.Append(target.DOScale(new Vector3(baseScale.x, baseScale.y, 1), during / 3));
            s.Play();
        }
    }
        
}
