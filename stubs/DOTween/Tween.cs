// Stand-in for DOTween (DG.Tweening): a small working tween engine driven by the headless engine's frame loop.
using System;
using System.Collections.Generic;

namespace DG.Tweening {
    public delegate void TweenCallback();

    public enum Ease { Unset, OutSine, InBack, OutBack, OutElastic }

    // A tween plays its loops over `duration` seconds of game time; a Sequence plays its children one after another.
    public abstract class Tween {
        internal object target;
        internal float duration, elapsed; // elapsed: time into the current loop
        internal int loops = 1, loopsDone;
        internal Ease ease = Ease.Unset;
        internal TweenCallback onComplete;
        internal bool started, complete, killed;

        internal abstract void Startup();            // captures the start values, once
        internal abstract void Apply(float position); // sets the target for this point of the loop
        internal virtual void Rewind() { elapsed = 0; complete = false; }
        internal virtual bool TargetGone() { return target is UnityEngine.Object o && o == null; }
        internal virtual bool Targets(object o) { return target != null && target == o; }

        // Moves on by dt; true once every loop is done (OnComplete has then been called).
        internal bool Advance(float dt) {
            if (complete) return true;
            if (!started) { started = true; Startup(); }
            while (true) {
                float left = duration - elapsed;
                if (dt < left - 1e-4f) { elapsed += dt; Apply(elapsed); return false; } // slack for summed frame times
                elapsed = duration;
                Apply(duration);
                dt = Math.Max(0, dt - left);
                loopsDone++;
                if ((loops >= 0 && loopsDone >= loops) || duration <= 0) break;
                Rewind();
            }
            complete = true;
            if (onComplete != null) onComplete();
            return true;
        }

        public void Kill() {
            killed = true;
            DOTween.active.Remove(this);
        }
    }

    public class Tweener : Tween {
        readonly Func<Action<float, float>> begin; // returns the setter (eased, previous eased)
        Action<float, float> set;
        float last;

        internal Tweener(object target, float duration, Func<Action<float, float>> begin) {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            DOTween.active.Add(this);
        }

        internal override void Startup() { set = begin(); }
        internal override void Apply(float position) {
            float k = EaseValue(ease, duration > 0 ? position / duration : 1f);
            set(k, last);
            last = k;
        }
        internal override void Rewind() { base.Rewind(); last = 0; }

        static float EaseValue(Ease e, float t) {
            const float c1 = 1.70158f, c3 = c1 + 1f;
            switch (e) {
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1f + c3 * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                default: return 1f - (1f - t) * (1f - t); // Unset: DOTween's default, OutQuad
            }
        }
    }

    public class Sequence : Tween {
        readonly List<Tween> items = new List<Tween>();

        internal Sequence() { DOTween.active.Add(this); }

        // The appended tween is played by this sequence only.
        public Sequence Append(Tween t) {
            DOTween.active.Remove(t);
            items.Add(t);
            duration += t.duration;
            return this;
        }

        internal override void Startup() { }
        internal override void Apply(float position) {
            float start = 0;
            foreach (Tween t in items) {
                if (position < start) break;
                if (!t.complete && !t.killed) t.Advance(Math.Min(position - start, t.duration) - t.elapsed);
                start += t.duration;
            }
        }
        internal override void Rewind() {
            base.Rewind();
            foreach (Tween t in items) { t.loopsDone = 0; t.Rewind(); }
        }
        internal override bool TargetGone() { return items.Exists(t => t.TargetGone()); }
        internal override bool Targets(object o) { return items.Exists(t => t.Targets(o)); }
    }

    public static class TweenSettingsExtensions {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        // -1 loops forever; every loop restarts from the start.
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        // Tweens autoplay, so Play only hands the tween back.
        public static T Play<T>(this T t) where T : Tween { return t; }
    }
}
