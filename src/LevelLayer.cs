/*
 * Serves as a base for layers that swap Spine slot attachments for textures loaded from streaming
 * assets. It keeps one texture per slot and frees them all on destroy. It registers for
 * LoadedComplate in Awake and unregisters after the first notification.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine;

public class LevelLayer : MonoBehaviour
{
    private Dictionary<Slot, Texture2D> _cache = new Dictionary<Slot, Texture2D>();

    private void Awake() {
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent(AppConfigs.LoadedComplate, onLoadComplete);
    }


    protected virtual void Start()
    {
    }


    protected virtual void OnDestroy() {
        foreach(Texture2D tex in _cache.Values) {
            DestroyImmediate(tex);
        }
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent(AppConfigs.LoadedComplate, onLoadComplete);
    }

    protected virtual void onLoadComplete(Notification notification) {
        // The removal lives here, so an override that does not call the base keeps listening until
        // OnDestroy.
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent(AppConfigs.LoadedComplate, onLoadComplete);
    }

    protected void CreateAttachmentByTexture(Spine.Slot slot, string path) {
        ResManager.Instance.LoadTexture2DFromStreamingAsset(path + ".png", (tt) => {
            // Once this object is gone, OnDestroy has freed the cache, so the texture is freed too.
            if(!this) {
                DestroyImmediate(tt);
                return;
            }
            // A slot loaded twice drops its earlier texture before the new one is stored.
            if(_cache.ContainsKey(slot)) {
                DestroyImmediate(_cache[slot]);
            }
            SingleTon<GameHelper>.Instance.CreateAttachmentByTexture(slot, tt);
            _cache[slot] = tt;
        });
    }
}
