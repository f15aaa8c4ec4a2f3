// Stand-in for the phone SDK's plugin manager (ads, billing, store, share, permissions): prints what it is asked; no ad network, unpaid.
using System;
using System.IO;
using UnityEngine;

public class PluginManager {
    static PluginManager instance;
    static PluginManager() { Engine.OnReset += () => instance = null; } // tests start unpaid
    public static PluginManager Instance { get { return instance ?? (instance = new PluginManager()); } }

    [Flags]
    public enum PERMISSIOM { READ = 1, WRITE = 2 }

    public readonly AdsPlugin adsPlugin = new AdsPlugin();
    public readonly PrineTix.MoreGamesBehaviour moreGame = new PrineTix.MoreGamesBehaviour();
    public readonly PermissionPlugin permissiom = new PermissionPlugin();
    public readonly SharePlugin sharePlugin = new SharePlugin();
    public readonly InternalSDK internalSDk = new InternalSDK();
    public Action<bool, string> OnPermissionAction;
    public event Action OnImageSaveFailed;
    public event Action OnImageSaveSuccessed;
    public bool IsAdRemovedByIAP { get; set; }
    public bool purchaseSucceeds; // tests set it to buy

    public void AddNetworkCheckCallBack(Action<string> callback) {
        Engine.Log("[sdk] network check");
        callback("connected");
    }

    public void QuitGame() {
        Engine.Log("[sdk] quit game");
        Engine.QuitRequested = true;
    }

    public void RateUs() { Engine.Log("[sdk] rate us"); }

    public void Purchase(string productId, Action<bool> done) {
        Engine.Log("[sdk] purchase " + productId + (purchaseSucceeds ? ": paid" : ": not paid"));
        done(purchaseSucceeds);
    }

    public class AdsPlugin {
        public void ShowAd(int id) { Engine.Log("[sdk] show ad " + id); }
        public bool IsRewardVideoReady() {
            Engine.Log("[sdk] reward video ready: no");
            return false;
        }
        public void ShowRewardVideo(Action<bool> done) {
            Engine.Log("[sdk] show reward video: none");
            done(false);
        }
    }

    // Every permission asked for is granted.
    public class PermissionPlugin {
        public void requestRuntimePermissions(int requestCode, long permissions) {
            Engine.Log("[sdk] permissions " + (PERMISSIOM)permissions + " (" + requestCode + "): granted");
            if (Instance.OnPermissionAction != null) Instance.OnPermissionAction(true, requestCode.ToString());
        }
    }

    public class SharePlugin {
        public void SaveImage(string title, byte[] data, int length) {
            string path = Path.Combine(Application.persistentDataPath, title + ".jpg");
            try {
                Directory.CreateDirectory(Application.persistentDataPath);
                using (FileStream f = File.Create(path)) f.Write(data, 0, length);
            } catch (Exception e) {
                Engine.Log("[sdk] save image failed: " + e.Message);
                if (Instance.OnImageSaveFailed != null) Instance.OnImageSaveFailed();
                return;
            }
            Engine.Log("[sdk] save image " + path + " (" + length + " bytes)");
            if (Instance.OnImageSaveSuccessed != null) Instance.OnImageSaveSuccessed();
        }
    }

    public class InternalSDK {
        public void popAlertDialog(string message) { Engine.Log("[sdk] alert: " + message); }
    }
}
