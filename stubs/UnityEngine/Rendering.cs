// Stand-in for the Unity engine (textures, sprites, materials, renderers, particles, camera): headless, plain; nothing is drawn.
using System;

namespace UnityEngine {
    public class Texture2D : Object {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Takes the size from a PNG header (IHDR); the pixels are not kept.
        public bool LoadImage(byte[] data) {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }
        static int BigEndian(byte[] d, int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }

        // A JPEG's start and end markers around a blank comment: some bytes to save.
        public byte[] EncodeToJPG(int quality = 75) { return new byte[] { 0xFF, 0xD8, 0xFF, 0xFE, 0x00, 0x02, 0xFF, 0xD9 }; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    // Named after its texture, so a look at the scene tells which art it shows.
    public class Sprite : Object {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
            return new Sprite { texture = texture, rect = rect, name = texture ? texture.name : "" };
        }
    }

    public class Shader : Object {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object {
        public Texture2D mainTexture { get; set; }
        public Material(Shader shader) { }
    }

    public class Renderer : Component {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }
    public class SpriteRenderer : Renderer {
        public Sprite sprite { get; set; }
    }
    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component {
        public void Play() { Engine.Log("[particle] " + name); }
    }

    // Orthographic, 100 pixels a world unit, the world origin at the screen centre.
    public class Camera : Behaviour {
        static Camera fallback;
        public static Camera main {
            get {
                foreach (var o in Engine.objects)
                    if (o.activeInHierarchy && o.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return fallback ?? (fallback = new Camera());
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            return new Vector3((p.x - Screen.width / 2f) / 100f, (p.y - Screen.height / 2f) / 100f, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) {
            return new Vector3(p.x * 100f + Screen.width / 2f, p.y * 100f + Screen.height / 2f, p.z);
        }
    }

    public static class Screen {
        public static int width { get { return 768; } }
        public static int height { get { return 1136; } }
    }
}
