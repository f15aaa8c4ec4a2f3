// Stand-in for the Unity engine (UnityEngine.Object: names, Unity null, Destroy, Instantiate): headless, plain.
using System;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }

        // Unity null: a destroyed object equals null and is false.
        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
        public static bool operator ==(Object a, Object b) {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        // At the end of the frame.
        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target) {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.Root().gameObject.ddol = true;
        }

        // Only prefabs (a registered prefab's GameObject or one of its components) can be copied:
        // the prefab's builder makes the copy.
        public static T Instantiate<T>(T original) where T : Object {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            var root = src ? src.transform.Root().gameObject : null;
            if (!root || root.prefabPath == null)
                throw new NotSupportedException("Instantiate: " + original + " is not a registered prefab");
            var go = Engine.BuildClone(root.prefabPath, root.name);
            if (original is GameObject) return go as T;
            return (go.GetComponent(original.GetType()) ?? go.GetComponentInChildren(original.GetType())) as T;
        }
    }
}
