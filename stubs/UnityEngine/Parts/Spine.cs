// Stand-in for Spine's runtime (spine-csharp, spine-unity): SkeletonAnimation and its AnimationState (written from the project's calls).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        internal string name;
        internal float delay;   // on the previous entry's clock, for a queued entry
        public float time;
        public float EndTime { get; internal set; }
    }

    // One track (the game uses track 0 only). An added animation starts once the entry before it has
    // played past its end plus the delay; a finished entry that is not looped stays on its last frame.
    public class AnimationState
    {
        readonly Func<string, float> lengthOf;
        readonly List<TrackEntry> queue = new List<TrackEntry>();
        TrackEntry current;

        internal AnimationState(Func<string, float> lengthOf) { this.lengthOf = lengthOf; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            queue.Clear();
            return current = new TrackEntry { name = animationName, EndTime = lengthOf(animationName) };
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            if (current == null) return SetAnimation(trackIndex, animationName, loop);
            TrackEntry last = queue.Count > 0 ? queue[queue.Count - 1] : current;
            var entry = new TrackEntry { name = animationName, EndTime = lengthOf(animationName) };
            entry.delay = delay <= 0 ? last.EndTime + delay : delay;
            queue.Add(entry);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => current;

        // The game's own addition: the current entry has played past that fraction of its length.
        public bool GetIsEnd(float fraction) => current != null && current.time >= fraction * current.EndTime;

        internal void Update(float delta)
        {
            if (current == null) return;
            current.time += delta;
            if (queue.Count > 0 && current.time >= queue[0].delay)
            {
                current = queue[0];
                queue.RemoveAt(0);
            }
        }
    }
}

namespace Spine.Unity
{
    // Starts on its starting animation (AnimationName as the prefab set it), looping. Time runs at
    // deltaTime × timeScale while it is enabled and active; lengths 1 s unless the host set them
    // (Host.SetAnimationLength).
    public class SkeletonAnimation : MonoBehaviour
    {
        [SerializeField] string startingAnimation;
        [SerializeField] internal ClipLengths lengths = new ClipLengths();
        public float timeScale = 1;
        [NonSerialized] Spine.AnimationState m_State;

        public Spine.AnimationState state
        {
            get
            {
                if (m_State == null)
                {
                    m_State = new Spine.AnimationState(name => lengths.Of(name));
                    if (!string.IsNullOrEmpty(startingAnimation)) m_State.SetAnimation(0, startingAnimation, true);
                }
                return m_State;
            }
        }

        // The animation on track 0.
        public string AnimationName
        {
            get => state.GetCurrent(0)?.name;
            set
            {
                if (AnimationName == value) return;
                startingAnimation = value;
                state.SetAnimation(0, value, true);
            }
        }

        void Update() => state.Update(Time.deltaTime * timeScale);
    }
}
