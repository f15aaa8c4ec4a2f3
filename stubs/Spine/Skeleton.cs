// Stand-in for the Spine runtime (Spine): skeleton slots and attachments as plain data; the skeleton art is not here.
using System.Collections.Generic;

namespace Spine {
    public class Skeleton {
        public List<Slot> Slots = new List<Slot>();

        // Every slot asked for exists: a missing one is made with a RegionAttachment of its own name.
        public Slot FindSlot(string name) {
            // Spine's FindSlot returns null when no slot has the name; this one never does.
            Slot slot = Slots.Find(s => s.Name == name);
            if (slot == null) {
                slot = new Slot(name);
                Slots.Add(slot);
            }
            return slot;
        }
    }

    public class Slot {
        public float a = 1;
        public Slot(string name) { Name = name; Attachment = new RegionAttachment(name); }
        public string Name { get; }
        public float A { get { return a; } set { a = value; } }
        public Attachment Attachment { get; set; }
    }

    public abstract class Attachment {
        protected Attachment(string name) { Name = name; }
        public string Name { get; }
    }

    public class RegionAttachment : Attachment {
        public float y;
        /// <summary>
        /// Nothing here fills offset, and the class has no UpdateOffset; Spine's RegionAttachment
        /// computes these eight values from its position, size, scale and rotation.
        /// </summary>
        public float[] offset = new float[8], uvs = new float[8];
        public RegionAttachment(string name) : base(name) { }
        public object RendererObject { get; set; }
        public string Path { get; set; }
        public float X { get; set; }
        public float Y { get { return y; } set { y = value; } }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;

        // Corner UVs of the region; rotate turns the region a quarter.
        public void SetUVs(float u, float v, float u2, float v2, bool rotate) {
            uvs = rotate ? new[] { u2, v2, u, v2, u, v, u2, v } : new[] { u, v2, u, v, u2, v, u2, v2 };
        }
    }

    public class MeshAttachment : Attachment {
        public int[] triangles;
        public MeshAttachment(string name) : base(name) { }
        public object RendererObject { get; set; }
        public string Path { get; set; }
        public int[] Bones { get; set; }
        public int[] Edges { get; set; }
        public int[] Triangles { get { return triangles; } set { triangles = value; } }
        public float[] Vertices { get; set; }
        public int WorldVerticesLength { get; set; }
        public int HullLength { get; set; }
        public bool RegionRotate { get; set; }
        public float RegionU { get; set; }
        public float RegionV { get; set; }
        public float RegionU2 { get; set; }
        public float RegionV2 { get; set; }
        public float[] RegionUVs { get; set; }
        public float[] UVs { get; private set; }

        // Maps RegionUVs (0..1 within the region) into the region's bounds on its page.
        public void UpdateUVs() {
            // RegionRotate is ignored here, where Spine's UpdateUVs swaps the axes for a rotated
            // region.
            float[] r = RegionUVs ?? new float[0];
            UVs = new float[r.Length];
            for (int i = 0; i + 1 < r.Length; i += 2) {
                UVs[i] = RegionU + r[i] * (RegionU2 - RegionU);
                UVs[i + 1] = RegionV + r[i + 1] * (RegionV2 - RegionV);
            }
        }
    }

    public enum TextureWrap { ClampToEdge }

    public class AtlasPage {
        public string name;
        public int width, height;
        public TextureWrap uWrap, vWrap;
        public object rendererObject;
    }

    public class AtlasRegion {
        public AtlasPage page;
        public int width, height, originalWidth, originalHeight;
        public bool rotate;
    }
}
