// Stand-in for the Spine runtime (Spine namespace): skeleton skins and an animation state that plays the
// placeholder animations of a SkeletonDataAsset (format in stubs/Spine/SpineUnity.cs) and fires their events.
using System;
using System.Collections.Generic;
using Spine.Unity;

namespace Spine
{
    public class EventData
    {
        public EventData(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class Event
    {
        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
        }

        public EventData Data { get; private set; }
        public float Time { get; private set; }
    }

    public class Animation
    {
        public string name;
        public float duration;
        internal readonly List<Event> events = new List<Event>();

        internal Animation(string name, SkeletonDataAsset.AnimationData data)
        {
            this.name = name;
            duration = data.duration;
            if (data.events != null)
            {
                foreach (var kv in data.events)
                {
                    var ed = new EventData(kv.Key);
                    foreach (float t in kv.Value)
                        events.Add(new Event(t, ed));
                }
            }
            events.Sort((a, b) => a.Time.CompareTo(b.Time));
        }
    }

    public class TrackEntry
    {
        public Animation animation;
        public bool Loop;
        public int TrackIndex;
        public float TrackTime;
        internal bool applied;
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class AnimationState
    {
        readonly Func<SkeletonDataAsset> data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        /// <summary>
        /// Only Start, Complete and Event exist here; Spine's AnimationState also raises Interrupt,
        /// End and Dispose.
        /// </summary>
        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        public AnimationState(Func<SkeletonDataAsset> data)
        {
            this.data = data;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var asset = data();
            SkeletonDataAsset.AnimationData ad = null;
            if (asset == null || asset.animations == null || !asset.animations.TryGetValue(animationName, out ad))
                throw new ArgumentException("Animation not found: " + animationName, "animationName");
            while (tracks.Count <= trackIndex)
                tracks.Add(null);
            var entry = new TrackEntry { animation = new Animation(animationName, ad), Loop = loop, TrackIndex = trackIndex };
            tracks[trackIndex] = entry;
            if (Start != null)
                Start(entry);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        // Advances every track by delta seconds, firing Event for each event time passed and Complete at each end.
        public void Update(float delta)
        {
            // Events and Complete fire from Update here, while Spine raises them when the state is
            // applied to a skeleton.
            for (int i = 0; i < tracks.Count; i++)
            {
                var entry = tracks[i];
                if (entry == null)
                    continue;
                float last = entry.applied ? entry.TrackTime : -1f;
                entry.applied = true;
                entry.TrackTime += delta;
                float now = entry.TrackTime;
                float d = entry.animation.duration;
                int first = last <= 0f || d <= 0f ? 0 : (int)(last / d);
                int lastLoop = entry.Loop && d > 0f ? (int)(now / d) : 0;
                for (int k = first; k <= lastLoop; k++)
                {
                    foreach (var e in entry.animation.events)
                    {
                        float t = k * d + e.Time;
                        if (t > last && t <= now)
                        {
                            if (Event != null)
                                Event(entry, e);
                            if (tracks[i] != entry)
                                break;
                        }
                    }
                    float end = (k + 1) * d;
                    if (tracks[i] != entry || end <= last || end > now)
                        break;
                    if (Complete != null)
                        Complete(entry);
                    if (tracks[i] != entry)
                        break;
                }
            }
        }
    }

    public class Skin
    {
        public Skin(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class Skeleton
    {
        readonly Func<SkeletonDataAsset> data;

        public Skeleton(Func<SkeletonDataAsset> data)
        {
            this.data = data;
        }

        public Skin Skin { get; private set; }

        public void SetSkin(string skinName)
        {
            var asset = data();
            // With no skins list in the asset, any name is accepted here, while Spine throws for a
            // skin its data lacks.
            if (asset != null && asset.skins != null && !asset.skins.Contains(skinName))
                throw new ArgumentException("Skin not found: " + skinName, "skinName");
            Skin = new Skin(skinName);
        }

        // The placeholder skeleton has no slots to pose.
        public void SetSlotsToSetupPose()
        {
        }
    }

    // Types the game's files only name.
    public class AtlasPage
    {
    }

    public abstract class Attachment
    {
    }

    public enum AttachmentType
    {
        Region
    }

    public interface Timeline
    {
    }

    public abstract class CurveTimeline : Timeline
    {
    }

    public interface BoneTimeline
    {
    }

    public interface SlotTimeline
    {
    }
}
