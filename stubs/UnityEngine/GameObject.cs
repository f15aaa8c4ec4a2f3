// Stand-in for the Unity engine (UnityEngine.GameObject): headless, plain.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> comps = new List<Component>();
        internal bool selfActive = true, template, ddol;
        internal string prefabPath;
        public Transform transform { get; internal set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) {
            this.name = name;
            transform = new Transform { go = this };
            comps.Add(transform);
            Engine.Created(this);
        }

        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy {
            get { return !destroyed && selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            Engine.Activated(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        /// <summary>
        /// This stub's AddComponent does not check DisallowMultipleComponent, so a second copy of
        /// such a type is added; Unity refuses it and returns null.
        /// </summary>
        public Component AddComponent(Type type) {
            if (type == typeof(RectTransform)) return transform as RectTransform ?? transform.MakeRect();
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            Engine.Added(c);
            return c;
        }

        // T may be an interface or a base class.
        public T GetComponent<T>() {
            foreach (var c in comps) if (c is T t) return t;
            return default(T);
        }
        public Component GetComponent(Type type) {
            foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            var list = new List<T>();
            foreach (var t in transform.Walk())
                if (includeInactive || t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.comps) if (c is T x) list.Add(x);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        internal Component GetComponentInChildren(Type type) {
            foreach (var t in transform.Walk()) if (t.gameObject.GetComponent(type) is Component c) return c;
            return null;
        }

        // "name" anywhere, "a/b" by path, "/Canvas" a root; active objects only.
        public static GameObject Find(string name) {
            bool rootOnly = name.StartsWith("/");
            var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var root in Engine.Roots()) {
                foreach (var t in root.transform.Walk()) {
                    if (rootOnly && t != root.transform) break;
                    if (t.name != parts[0] || !t.gameObject.activeInHierarchy) continue;
                    var hit = parts.Length > 1 ? t.Find(parts[1]) : t;
                    if (hit != null && hit.gameObject.activeInHierarchy) return hit.gameObject;
                }
            }
            return null;
        }
    }
}
