using System;
using GameUnlock;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The shop: buy unlocks the levels (the level pack for Full_Level, everything otherwise); the
/// video button unlocks through SetVideoUnlockCallback when a rewarded video can be shown.
/// </summary>
public class IapPopUp : BasePopUp
{
    public enum IapShopType { All, Full_Level }

    public IapShopType shopType = IapShopType.All;

    private Action onVideoUnlock;

    /// <summary>
    /// key names what the video unlocks (e.g. "screenLock2"); the caller records the unlock itself.
    /// </summary>
    public void SetVideoUnlockCallback(string key, Action onUnlock) {
        onVideoUnlock = onUnlock;
    }

    void Start() {
        button("content/btn_buy", onBuyClicked);
        button("content/btn_video", onVideoClicked);
        button("content/btn_close", close);
    }

    private void button(string path, UnityAction action) {
        transform.Find(path).GetComponent<Button>().onClick.AddListener(action);
    }

    private void onBuyClicked() {
        string productId = shopType == IapShopType.Full_Level ? AppConfigs.Iapid_level : AppConfigs.Iapid_unlockall;
        PluginManager.Instance.Purchase(productId, success => {
            if (success) {
                UnlockManager.instance.SetUnlockAllLevel(true);
                SingleTon<NotificationCenter>.Instance.postNotificationEvent(GameManager.EVENT_UNLOCK_LEVEL);
                close();
            }
        });
    }

    private void onVideoClicked() {
        if (!PluginManager.Instance.adsPlugin.IsRewardVideoReady()) {
            PluginManager.Instance.internalSDk.popAlertDialog(AppConfigs.Video_NotAvailable);
            return;
        }
        PluginManager.Instance.adsPlugin.ShowRewardVideo(watched => {
            if (watched && onVideoUnlock != null) {
                onVideoUnlock();
                close();
            }
        });
    }
}
