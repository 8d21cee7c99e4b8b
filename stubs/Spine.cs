// Stand-in for the Spine skeleton-animation runtime (Spine, Spine.Unity): tracks that advance by
// deltaTime x TimeScale, the Complete and Event callbacks, skins and slots.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name;
        public float Duration;
        internal List<Event> events = new List<Event>();
    }

    public class EventData { public string Name; }
    public class Event { public EventData Data; public float Time; }
    public class SlotData { public string Name; public float a = 1f; }

    /// <summary>The host's skeleton data: animation lengths, events on them, and slots.</summary>
    public class SkeletonData
    {
        public float defaultDuration = 1f;
        Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        Dictionary<string, SlotData> slots = new Dictionary<string, SlotData>();

        public Animation AddAnimation(string name, float duration, params float[] eventTimes)
        {
            var a = new Animation { Name = name, Duration = duration };
            for (int i = 0; i < eventTimes.Length; i++)
                a.events.Add(new Event { Data = new EventData { Name = (i + 1).ToString() }, Time = eventTimes[i] });
            return animations[name] = a;
        }
        public Animation FindAnimation(string name)
        {
            // An unknown name yields a new animation of defaultDuration here, where the Spine
            // runtime returns null and SetAnimation by that name throws.
            return animations.TryGetValue(name, out Animation a) ? a : AddAnimation(name, defaultDuration);
        }
        public SlotData FindSlot(string name)
        {
            // An unknown slot is created here, where Spine returns null.
            if (!slots.TryGetValue(name, out SlotData s)) slots[name] = s = new SlotData { Name = name };
            return s;
        }
    }

    public class TrackEntry
    {
        public Animation Animation;
        public bool Loop;
        public float TrackTime;
        internal bool done;
    }

    public class AnimationStateData { public SkeletonData SkeletonData; }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;
        public float TimeScale = 1f;
        internal Unity.SkeletonAnimation owner;
        Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public AnimationStateData Data { get { return new AnimationStateData { SkeletonData = owner.skeletonData }; } }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return tracks[trackIndex] = new TrackEntry { Animation = owner.skeletonData.FindAnimation(animationName), Loop = loop };
        }
        public void ClearTracks() { tracks.Clear(); }
        public TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null; }

        internal void Update(float delta)
        {
            foreach (var pair in new List<KeyValuePair<int, TrackEntry>>(tracks))
            {
                TrackEntry e = pair.Value;
                if (e.done || TimeScale <= 0) continue;
                float from = e.TrackTime, to = from + delta * TimeScale;
                foreach (Event ev in e.Animation.events)
                    if (ev.Time > from && ev.Time <= to)
                    {
                        if (Event != null) Event(e, ev);
                        if (TimeScale <= 0) { to = ev.Time; break; }
                    }
                e.TrackTime = to;
                if (to < e.Animation.Duration) continue;
                if (e.Loop) e.TrackTime -= e.Animation.Duration; else e.done = true;
                if (Complete != null) Complete(e);
            }
        }
    }

    public class Skeleton
    {
        public string Skin;
        /// <summary>
        /// Does nothing here; Spine resets the bones and slots to their setup pose.
        /// </summary>
        public void SetToSetupPose() { }
        /// <summary>
        /// Only records the name; Spine throws for a skin the skeleton data lacks.
        /// </summary>
        public void SetSkin(string skinName) { Skin = skinName; }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonData skeletonData = new SkeletonData();
        public string initialSkinName;
        public bool loop;
        public AnimationState state { get; private set; }
        public Skeleton skeleton { get; private set; }

        public SkeletonAnimation()
        {
            state = new AnimationState { owner = this };
            skeleton = new Skeleton();
        }

        void Update() { state.Update(Time.deltaTime); }
    }
}
