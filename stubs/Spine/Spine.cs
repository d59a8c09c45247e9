// Stand-in for the Spine runtime: no skeleton art exists, so each animation has a placeholder length
// (set on the prefab, one second when not set) and fires its events at given times; the state
// raises Event and Complete as Spine does, in scaled time.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Event
    {
        readonly string name;
        public Event(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public class Skeleton
    {
        public void SetBonesToSetupPose() { }
        public void SetToSetupPose() { }
    }

    public class AnimationState
    {
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        string current;
        bool loop, done;
        float time;
        int loops;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            current = animationName;
            this.loop = loop;
            done = false;
            time = 0f;
            loops = 0;
        }

        public void ClearTrack(int trackIndex) { current = null; }

        /// <summary>The name of the animation on track 0.</summary>
        public override string ToString() { return current ?? "<empty>"; }

        internal void Update(float delta, List<SkeletonAnimation.Clip> clips)
        {
            if (current == null || done) return;
            SkeletonAnimation.Clip clip = clips.Find(c => c.name == current) ?? new SkeletonAnimation.Clip { name = current };
            string playing = current;
            float before = time;
            time += delta;
            if (clip.eventName != null && before < clip.eventTime && time >= clip.eventTime && Event != null)
                Event(this, 0, new Event(clip.eventName));
            if (time < clip.length || current != playing) return;
            loops++;
            if (loop) time -= clip.length; else done = true;
            if (Complete != null) Complete(this, 0, loops);
        }
    }
}

public class SkeletonAnimation : MonoBehaviour
{
    [System.Serializable]
    public class Clip
    {
        public string name;
        public float length = 1f;
        public string eventName;
        public float eventTime;
    }

    public string AnimationName;
    public bool loop;
    public List<Clip> clips = new List<Clip>();
    public Spine.AnimationState state { get; private set; }
    public Spine.Skeleton skeleton { get; private set; }

    public SkeletonAnimation()
    {
        state = new Spine.AnimationState();
        skeleton = new Spine.Skeleton();
    }

    void Awake() { Reset(); }

    /// <summary>Back to the animation the prefab sets; the state and its listeners stay.</summary>
    public void Reset()
    {
        if (!string.IsNullOrEmpty(AnimationName)) state.SetAnimation(0, AnimationName, loop);
    }

    void Update() { state.Update(Time.deltaTime, clips); }
}
