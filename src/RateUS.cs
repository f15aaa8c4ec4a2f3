/*
 * Rating prompt popup. ShowRateUS instantiates the prefab under a parent and can attach a close
 * callback. Start wires the two buttons, starts the open animation and sound, and registers with
 * PopUpManager; OnDestroy unregisters. Either button runs clickAction once, then the callback,
 * then the disappear animation.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RateUS : SoundView
{
    public event Action OnCloseCallBack;
    private ViewEffect m_viewEffect;

    private bool m_clickEnable = true;

    public static void ShowRateUS(Transform parent, Action callBack = null)
    {
        GameObject ui = GameObject.Instantiate(Resources.Load<GameObject>("RateUs"));
        // Passing false keeps the prefab's local layout instead of its world position.
        ui.transform.SetParent(parent, false);

        if (callBack != null)
        {
            RateUS us = ui.GetComponent<RateUS>();
            us.OnCloseCallBack += callBack;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Buttons react on pointer down, not on release.
        EventTriggerListener.Get(transform.Find("content/btn_cancel").gameObject).OnDown += (go, eventData) =>
        {
            this.OnClickCancel();
        };
        EventTriggerListener.Get(transform.Find("content/btn_ok").gameObject).OnDown += (go, eventData) =>
        {
            this.OnClickOk();
        };

        m_viewEffect = GetComponent<ViewEffect>();
        m_viewEffect.delayShow(m_viewEffect.delay);
        OpenSound();

        PopUpManager.Instance.addView(this.transform);
    }

	void OnDestroy()
	{
		PopUpManager.Instance.removeView(this.transform);
	}

    public void OnClickCancel()
    {
        clickAction(0);
    }

    public void OnClickOk()
    {
        clickAction(1);
    }

    private void clickAction(int actionType)
    {
        // The first click disables all later ones, so a double tap calls the plugin and the
        // callback only once.
        if (m_clickEnable == false)
        {
            return;
        }

        m_clickEnable = false;

        if (actionType == 1)
        {
            PluginManager.Instance.RateUs();
            // The flag is written only while it is still 0, and it stays 1 after the first OK.
            if (PlayerPrefs.GetInt("isClickRateUs", 0) == 0)
            {
                PlayerPrefs.SetInt("isClickRateUs", 1);
            }
        }

        if (OnCloseCallBack != null)
        {
            OnCloseCallBack();
        }
        close();
    }

    /// <summary>
    /// The view leaves PopUpManager only when the object is destroyed, not when this runs.
    /// </summary>
    private void close()
    {
        CloseSound();
        m_viewEffect.disAppear();
    }
}
