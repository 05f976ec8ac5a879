// Stand-in for the Spine runtime (Spine, Spine.Unity): skeletons keep the animation set on each
// track and play it at their timeScale; a non-looping animation raises Complete once it has run
// its length, each loop of a looping one raises it too. Nothing is drawn. Written from the game's
// calls; not Spine's code.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string AnimationName { get; internal set; }
        public bool Loop { get; internal set; }
        public float TrackTime { get; internal set; }
        internal float duration;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        readonly SortedDictionary<int, TrackEntry> tracks = new SortedDictionary<int, TrackEntry>();
        readonly Dictionary<string, float> lengths;

        internal AnimationState(Dictionary<string, float> lengths) { this.lengths = lengths; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { AnimationName = animationName, Loop = loop };
            entry.duration = lengths.TryGetValue(animationName, out float d) ? d : 1f;
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out TrackEntry t) ? t : null; }

        internal void Update(float delta)
        {
            foreach (TrackEntry t in new List<TrackEntry>(tracks.Values))
            {
                if (!t.Loop && t.TrackTime >= t.duration) continue;
                float before = t.TrackTime;
                t.TrackTime += delta;
                if (delta > 0 && (int)(t.TrackTime / t.duration) > (int)(before / t.duration)) Complete?.Invoke(t);
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public string AnimationName;
        public bool loop;
        public float timeScale = 1f;
        Dictionary<string, float> lengths = new Dictionary<string, float>();
        AnimationState state;

        /// <summary>Stand-in only: the skeleton's animations and their lengths in seconds.</summary>
        public void SetLength(string animationName, float seconds) { lengths[animationName] = seconds; }

        public AnimationState AnimationState
        {
            get
            {
                if (state == null)
                {
                    state = new AnimationState(lengths);
                    if (!string.IsNullOrEmpty(AnimationName)) state.SetAnimation(0, AnimationName, loop);
                }
                return state;
            }
        }

        void Update() { AnimationState.Update(Time.deltaTime * timeScale); }

        internal override void OnCloned() { lengths = new Dictionary<string, float>(lengths); state = null; }
    }

    /// <summary>A skeleton driven by an Animator.</summary>
    public class SkeletonAnimator : MonoBehaviour { }
}
