// Stand-in for the phone SDK's module tracker, device helper, more-games page and level unlocks: prints what it is asked.
using System.Collections.Generic;
using UnityEngine;

public class ModuleManager {
    public static readonly ModuleManager Instance = new ModuleManager();
    public void EnterModule(string name, bool showAd = true) {
        Engine.Log("[sdk] enter module " + name + (showAd ? " (ad)" : ""));
    }
}

public static class AndroidHelper {
    public static int platformCode = 32; // 32 Google Play, 33 Amazon
    static AndroidHelper() { Engine.OnReset += () => platformCode = 32; }
    public static AndroidJavaObject getIapManagerAndroidObject() {
        AndroidJavaObject iap = new AndroidJavaObject("IapManager");
        iap.statics["platformCode"] = platformCode;
        return iap;
    }
}

namespace PrineTix {
    public class MoreGamesBehaviour {
        public enum MoreGameType { MGT_TUTORIAL }
        public void show(MoreGameType type) { Engine.Log("[sdk] more games " + type); }
    }
}

namespace GameUnlock {
    // Unpaid: nothing is unlocked unless a purchase (or a test) says so.
    public class UnlockManager {
        static UnlockManager current;
        static UnlockManager() { Engine.OnReset += () => current = null; }
        public static UnlockManager instance { get { return current ?? (current = new UnlockManager()); } }

        bool unlockAll;
        public bool GetUnlockAllLevel() {
            Engine.Log("[sdk] unlock all levels: " + unlockAll);
            return unlockAll;
        }
        public void SetUnlockAllLevel(bool value) {
            Engine.Log("[sdk] set unlock all levels: " + value);
            unlockAll = value;
        }
        public bool GetMapSceneUnlockStatus(string level) {
            Engine.Log("[sdk] level " + level + " unlocked: False");
            return false;
        }
    }
}
