// Stand-in for the Spine runtime (Spine): skeleton data reduced to what the game reads (animation
// names with durations, skins by name), and an animation state that plays animations on tracks and
// raises Complete at each loop's end, and once after a one-shot.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    public class ExposedList<T> : List<T>
    {
        public ExposedList() { }
        public ExposedList(IEnumerable<T> items) : base(items) { }
    }

    public class Animation
    {
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; }
        public float Duration { get; set; }
    }

    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; }
    }

    public class SkeletonData
    {
        public ExposedList<Animation> Animations { get; set; } = new ExposedList<Animation>();
        public ExposedList<Skin> Skins { get; set; } = new ExposedList<Skin>();

        public Skin FindSkin(string skinName) => Skins.FirstOrDefault(s => s.Name == skinName);

        /// <summary>The named animation; one the data does not list lasts 1 s.</summary>
        public Animation FindAnimation(string animationName)
        {
            var found = Animations.FirstOrDefault(a => a.Name == animationName);
            // Unlike the Spine runtime, whose FindAnimation returns null for a name the data lacks
            // and whose SetAnimation then throws, this stub adds the animation, so a wrong name
            // never fails here.
            if (found == null) Animations.Add(found = new Animation(animationName, 1));
            return found;
        }
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data) { Data = data; }
        public SkeletonData Data { get; }
        public Skin Skin { get; private set; }
        public void SetSkin(Skin newSkin) => Skin = newSkin;
        /// <summary>
        /// Empty here, while the Spine runtime puts every slot's colour and attachment back to the
        /// setup pose.
        /// </summary>
        public void SetSlotsToSetupPose() { }
    }

    public class TrackEntry
    {
        internal float time;
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public int TrackIndex { get; internal set; }
        public override string ToString() => Animation?.Name;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Complete;

        readonly SkeletonData data;
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public AnimationState(SkeletonData data) { this.data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { Animation = data.FindAnimation(animationName), Loop = loop, TrackIndex = trackIndex };
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var e) ? e : null;

        public void Update(float delta)
        {
            foreach (var entry in tracks.Values.ToList())
            {
                float duration = Math.Max(entry.Animation.Duration, 0.0001f);
                float before = entry.time;
                entry.time += delta;
                if (entry.Loop)
                {
                    for (int i = (int)(before / duration); i < (int)(entry.time / duration); i++)
                        if (GetCurrent(entry.TrackIndex) == entry) Complete?.Invoke(entry);
                }
                else if (before < duration && entry.time >= duration) Complete?.Invoke(entry);
            }
        }
    }
}
