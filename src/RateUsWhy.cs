/*
 * Popup with a why button and an OK button, built like RateUS. The static helper instantiates the
 * prefab and can add a close callback; Start wires the buttons and registers with PopUpManager,
 * and OnDestroy unregisters. Why opens RateUS, while OK calls the plugin's rating method and marks
 * isClickRateUs. Both then run the callback and destroy this popup at once, with no exit
 * animation.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RateUsWhy : SoundView
{
    public event Action OnCloseCallBack;
    private ViewEffect m_viewEffect;

    private bool m_clickEnable = true;

    public static void ShowRateUsWhy(Transform parent, Action callBack = null)
    {
        GameObject ui = GameObject.Instantiate(Resources.Load<GameObject>("RateUsWhy"));
        ui.transform.SetParent(parent, false);

        if (callBack != null)
        {
            RateUsWhy us = ui.GetComponent<RateUsWhy>();
            us.OnCloseCallBack += callBack;
        }
    }

    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(transform.Find("content/btn_why").gameObject).OnDown += (go, eventData) =>
        {
            this.OnClickWhy();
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

    public void OnClickWhy()
    {
        clickAction(0);
    }

    public void OnClickOk()
    {
        clickAction(1);
    }

    private void clickAction(int actionType)
    {
        if (m_clickEnable == false)
        {
            return;
        }

        // Blocks repeat taps so only one action and one callback run.
        m_clickEnable = false;
        if (actionType == 0)
        {
            // The leading slash makes Find look only for a root object named Canvas. No callback
            // is passed to the new popup.
            RateUS.ShowRateUS(GameObject.Find("/Canvas").transform);
        }
        if (actionType == 1)
        {
            PluginManager.Instance.RateUs();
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

    private void close()
    {
        CloseSound();
        // Destroying the object triggers OnDestroy, which removes this view from PopUpManager.
        GameObject.Destroy(this.gameObject);
    }
}
