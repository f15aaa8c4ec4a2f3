// Stand-in for DOTween (DG.Tweening): the tween list, advanced on the headless engine's frame, and the shortcut extensions.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    public static class DOTween {
        internal static readonly List<Tween> active = new List<Tween>();

        static DOTween() {
            Engine.OnFrame += Update;
            Engine.OnReset += () => active.Clear();
        }

        static void Update() {
            float dt = Time.deltaTime;
            foreach (Tween t in active.ToArray()) {
                if (t.killed) continue;
                try {
                    if (t.TargetGone() || t.Advance(dt)) t.Kill();
                } catch (Exception e) { // like Unity: logged, the other tweens go on
                    t.Kill();
                    Engine.Log("[error] " + e.GetType().Name + ": " + e.Message);
                }
            }
        }

        public static Sequence Sequence() { return new Sequence(); }

        // The target is the tweened object (a Transform, an Image).
        public static bool IsTweening(object target) { return active.Exists(t => t.Targets(target)); }
        /// <summary>
        /// Returns nothing here and takes no complete flag, where DOTween's Kill returns the number
        /// of tweens it killed.
        /// </summary>
        public static void Kill(object target) {
            foreach (Tween t in active.FindAll(t => t.Targets(target))) t.Kill();
        }
    }

    public static class ShortcutExtensions {
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) { return a + (b - a) * k; }

        public static Tweener DOMove(this Transform tr, Vector3 endValue, float duration) {
            return new Tweener(tr, duration, () => { Vector3 s = tr.position; return (k, _) => tr.position = Lerp(s, endValue, k); });
        }
        public static Tweener DOLocalMove(this Transform tr, Vector3 endValue, float duration) {
            return new Tweener(tr, duration, () => { Vector3 s = tr.localPosition; return (k, _) => tr.localPosition = Lerp(s, endValue, k); });
        }
        public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration) {
            return new Tweener(tr, duration, () => { Vector3 s = tr.localScale; return (k, _) => tr.localScale = Lerp(s, endValue, k); });
        }
        public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration) {
            // Takes no RotateMode and lerps each Euler angle straight from the start value read
            // back from the transform, so a turn from 350 to 10 degrees goes 340 degrees backwards
            // through 180; DOTween's default fast mode turns the 20 degrees forward instead.
            return new Tweener(tr, duration, () => { Vector3 s = tr.eulerAngles; return (k, _) => tr.eulerAngles = Lerp(s, endValue, k); });
        }
        // Blendable moves add their change each frame, so several can run on one transform.
        public static Tweener DOBlendableMoveBy(this Transform tr, Vector3 byValue, float duration) {
            return new Tweener(tr, duration, () => (k, last) => tr.position += byValue * (k - last));
        }
        public static Tweener DOBlendableLocalMoveBy(this Transform tr, Vector3 byValue, float duration) {
            return new Tweener(tr, duration, () => (k, last) => tr.localPosition += byValue * (k - last));
        }
        public static Tweener DOFade(this Image image, float endValue, float duration) {
            return new Tweener(image, duration, () => {
                float s = image.color.a;
                return (k, _) => { Color c = image.color; c.a = s + (endValue - s) * k; image.color = c; };
            });
        }
    }
}
