// Stand-in for the Unity engine (Transform, RectTransform: 2D hierarchy math): headless, plain.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    // 2D: position and scale in x, y (z carried along), rotation about z only.
    public class Transform : Component, IEnumerable {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one, le;

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 position {
            get { return parentT == null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Vector3 lossyScale { get { return parentT == null ? ls : Mul(parentT.lossyScale, ls); } }
        public Vector3 eulerAngles {
            // Only z is a world angle here. x and y come back as stored locally, where Unity gives
            // world angles for all three.
            get { return new Vector3(le.x, le.y, Norm(WorldZ)); }
            set { le = new Vector3(value.x, value.y, value.z - (parentT == null ? 0 : parentT.WorldZ)); }
        }
        float WorldZ { get { return le.z + (parentT == null ? 0 : parentT.WorldZ); } }

        internal Vector3 TransformPoint(Vector3 p) {
            var q = lp + Rot(Mul(ls, p), le.z);
            return parentT == null ? q : parentT.TransformPoint(q);
        }
        internal Vector3 InverseTransformPoint(Vector3 p) {
            var q = Rot((parentT == null ? p : parentT.InverseTransformPoint(p)) - lp, -le.z);
            return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
        }

        public Transform parent { get { return parentT; } set { SetParent(value); } }

        public void SetParent(Transform p, bool worldPositionStays = true) {
            if (p == null) p = null;   // a destroyed parent counts as none
            for (var a = p; a != null; a = a.parentT) if (a == (object)this) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            float wz = WorldZ;
            Detach();
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) {
                position = wp;
                var ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                le.z = wz - (p == null ? 0 : p.WorldZ);
            }
            Engine.Activated(gameObject, was);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void SetSiblingIndex(int index) {
            // A root transform keeps its place here; Unity also reorders root objects in the
            // scene.
            if (parentT == null) return;
            var list = parentT.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        // "a/b": children by name, inactive ones too.
        public Transform Find(string path) {
            Transform t = this;
            foreach (var part in path.Split('/')) {
                if (part.Length == 0) continue;
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        internal void Detach() { if (parentT != null) parentT.children.Remove(this); parentT = null; }
        internal Transform Root() { return parentT == null ? this : parentT.Root(); }
        internal IEnumerable<Transform> Walk() {
            yield return this;
            foreach (var c in children.ToArray()) foreach (var t in c.Walk()) yield return t;
        }

        // AddComponent<RectTransform>: the RectTransform takes this Transform's place.
        internal RectTransform MakeRect() {
            var r = new RectTransform { go = go, lp = lp, ls = ls, le = le, parentT = parentT, children = children };
            foreach (var c in children) c.parentT = r;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = r;
            go.comps[go.comps.IndexOf(this)] = r;
            go.transform = r;
            destroyed = true;
            return r;
        }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        static float Norm(float deg) { deg %= 360; return deg < 0 ? deg + 360 : deg; }
        static Vector3 Rot(Vector3 v, float deg) {
            double r = deg * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
    }

    // anchoredPosition is localPosition x, y; the rest are plain values.
    public class RectTransform : Transform {
        public Vector2 anchoredPosition {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
    }
}
