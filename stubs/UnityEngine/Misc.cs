// Stand-in for the Unity engine (audio, colliders, Resources, PlayerPrefs, Application, Input, Time, Debug, attributes): headless, plain.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
    public class AudioClip : Object {
        public float length { get; private set; }
        internal AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    // Nothing is heard: Play logs the clip, isPlaying lasts the clip's length of game time.
    public class AudioSource : Behaviour {
        double start;
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get { return playing && clip && (loop || Engine.Now < start + clip.length); } }
        public void Play() {
            playing = true;
            start = Engine.Now;
            if (clip) Engine.Log("[sound] " + clip.name);
        }
        public void Stop() { playing = false; }
    }

    // bounds: in the world, as in Unity: centred on the object, the collider's size times the object's world scale
    // (the game's colliders are not rotated).
    public class Collider2D : Behaviour {
        public Bounds bounds {
            get {
                // Only BoxCollider2D has a size here: any other Collider2D gives zero-sized
                // bounds. No collider offset is added either, unlike Unity.
                Vector2 size = this is BoxCollider2D b ? b.size : Vector2.zero;
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)));
            }
        }
    }
    public class BoxCollider2D : Collider2D {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    // A registered prefab gives its template; Texture2D, Sprite and AudioClip paths a blank placeholder.
    public static class Resources {
        public static T Load<T>(string path) where T : Object {
            var t = typeof(T);
            var prefab = Engine.Template(path);
            if (prefab) return t == typeof(GameObject) || t == typeof(Object) ? prefab as T : prefab.GetComponent<T>();
            // Unity gives null for a path with no asset; this stub gives a 64-by-64 texture or
            // sprite, or a one-second clip, for any path.
            if (t == typeof(Texture2D)) return new Texture2D(64, 64) { name = path } as T;
            if (t == typeof(Sprite)) return Sprite.Create(new Texture2D(64, 64) { name = path }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f)) as T;
            if (t == typeof(AudioClip)) return new AudioClip(path, 1f) as T;
            return null;
        }
    }

    // In memory; Save writes Application.persistentDataPath/prefs.txt, read back at first use.
    public static class PlayerPrefs {
        static Dictionary<string, object> data;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }
        static Dictionary<string, object> Data {
            get {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath)) {
                        var f = line.Split(' ');
                        if (f.Length != 3) continue;
                        string v = Uri.UnescapeDataString(f[2]);
                        data[Uri.UnescapeDataString(f[0])] = f[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return data;
            }
        }
        public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { Data[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { Data[key] = value; }
        public static void DeleteAll() { Data.Clear(); }
        /// <summary>
        /// Only this call writes the file; Unity also writes the prefs when the application quits.
        /// </summary>
        public static void Save() {
            var lines = new List<string>();
            foreach (var p in Data)
                lines.Add(Uri.EscapeDataString(p.Key) + (p.Value is int ? " i " : " s ") + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(FilePath, lines);
        }
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }

    public static class Application {
        /// <summary>
        /// Settable here and Android by default; Unity's is read-only and gives the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
        public static string persistentDataPath {
            get { string p = Path.Combine(AppContext.BaseDirectory, "PersistentData"); Directory.CreateDirectory(p); return p; }
        }
        /// <summary>
        /// Only logs the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Engine.Log("[url] " + url); }
    }

    public enum KeyCode { Escape }

    public static class Input {
        public static Vector3 mousePosition { get { return Engine.MousePosition; } }
        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
    }

    public static class Time {
        public static float time { get { return (float)Engine.Now; } }
        public static float deltaTime { get { return Engine.FrameTime; } }
    }

    public static class Debug {
        public static void Log(object message) { Engine.Log("[debug] " + message); }
        public static void LogWarning(object message) { Engine.Log("[warning] " + message); }
        public static void LogError(object message) { Engine.Log("[error] " + message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class DisallowMultipleComponent : Attribute { }
    // AddComponent adds the required components first (RequireComponent(typeof(RectTransform)) makes the Transform a RectTransform).
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    // Device side for AndroidHelper: statics answer GetStatic.
    public class AndroidJavaObject {
        public Dictionary<string, object> statics = new Dictionary<string, object>();
        /// <summary>
        /// The class name is ignored and no Java class is loaded, as Unity would do.
        /// </summary>
        public AndroidJavaObject(string className) { }
        public T GetStatic<T>(string name) { return statics.TryGetValue(name, out var v) ? (T)v : default(T); }
    }
}
