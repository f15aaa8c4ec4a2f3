// Stand-in for the Spine runtime (Spine): animation tracks; every animation lasts one second of track time.
using System.Collections.Generic;
using UnityEngine;

namespace Spine {
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class TrackEntry {
        internal float time;
        internal int passes;
        internal bool done;
        public string Animation { get; internal set; }
        public bool Loop { get; set; }
        public event TrackEntryDelegate Complete;
        internal void OnComplete() { if (Complete != null) Complete(this); }
    }

    public class AnimationState {
        public const float AnimationLength = 1f;
        readonly Component owner;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        internal AnimationState(Component owner) { this.owner = owner; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry entry = new TrackEntry { Animation = animationName, Loop = loop };
            tracks[trackIndex] = entry;
            Engine.Log("[anim] " + owner.name + ": " + animationName + (loop ? " (loop)" : ""));
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

        // Complete fires at the end of every pass, only once when the entry does not loop.
        public void Update(float delta) {
            for (int i = 0; i < tracks.Count; i++) {
                TrackEntry e = tracks[i];
                if (e == null || e.done) continue;
                e.time += delta;
                while ((e.passes + 1) * AnimationLength <= e.time + 1e-4f) { // slack for summed frame times
                    e.passes++;
                    if (!e.Loop) e.done = true;
                    e.OnComplete();
                    if (e.done || tracks[i] != e) break;
                }
            }
        }
    }
}
