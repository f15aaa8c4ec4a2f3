using UnityEngine;

/// <summary>
/// While its list is on screen, a touch on a locked item (posted as
/// AppConfigs.OnScrollViewLockClicked) opens the shop.
/// </summary>
public class ScrollViewLockManager : MonoBehaviour
{
    public void addListener() {
        removeListener();
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent(AppConfigs.OnScrollViewLockClicked, onLockClicked);
    }

    public void removeListener() {
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent(AppConfigs.OnScrollViewLockClicked, onLockClicked);
    }

    private void onLockClicked(Notification notification) {
        BasePopUp.Show<IapPopUp>("prefeb/shopLayer");
    }

    void OnDestroy() {
        removeListener();
    }
}
