// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour, coroutines): headless, plain.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Component : Object {
        internal GameObject go;
        internal bool awoken, pending;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component {
        bool _enabled = true;
        internal bool onEnabled;
        public bool enabled {
            get { return _enabled; }
            set {
                if (_enabled == value) return;
                _enabled = value;
                if (value) Engine.Wake(this); else Engine.Disable(this);
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        // Runs at once up to the first yield; stops when the object is destroyed or deactivated.
        public Coroutine StartCoroutine(IEnumerator routine) {
            if (!gameObject.activeInHierarchy) {
                Engine.Log("[error] Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Advance();
            return co;
        }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour owner;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        double until;
        int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        // null and unknown yields wait one frame; WaitForSeconds the game time; a Coroutine its end;
        // an IEnumerator runs nested; WaitForEndOfFrame the end of this frame.
        internal bool Ready(bool endOfFrame) {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || frame >= Engine.frame) return false;
            // Game time here moves only in whole frames of Engine.FrameTime, so a wait ends on the
            // first frame whose time reaches its end: WaitForSeconds(0.05) yielded on frame 10
            // sets until to about 0.383, and the coroutine resumes on frame 12 at 0.4. Unity's
            // clock follows the real length of each frame.
            if (wait is WaitForSeconds) return Engine.Now + 1e-6 >= until;
            if (wait is Coroutine co) return co.done;
            return true;
        }

        internal void Advance() {
            try {
                while (stack.Count > 0 && !done) {
                    var top = stack.Peek();
                    if (!top.MoveNext()) { stack.Pop(); continue; }
                    if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                    wait = top.Current;
                    frame = Engine.frame;
                    if (wait is WaitForSeconds w) until = Engine.Now + w.seconds;
                    return;
                }
            } catch (Exception e) { Engine.Error(e); }
            done = true;
        }
    }
}
