// Stand-in for the Spine runtime (skeletal animation): SkeletonAnimation's AnimationState records the animation
// set or queued on each track; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name { get; internal set; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public TrackEntry Next { get; internal set; }
    }

    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        // Replaces what the track plays, queue included.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry e = Entry(animationName);
            tracks[trackIndex] = e;
            return e;
        }

        // Queues the animation after the track's last one, or starts it on an empty track.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry e = Entry(animationName);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                tracks[trackIndex] = e;
                return e;
            }
            while (last.Next != null) last = last.Next;
            last.Next = e;
            return e;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry e;
            return tracks.TryGetValue(trackIndex, out e) ? e : null;
        }

        private static TrackEntry Entry(string animationName)
        {
            TrackEntry e = new TrackEntry();
            e.Animation = new Animation();
            e.Animation.Name = animationName;
            return e;
        }
    }
}

public class SkeletonAnimation : MonoBehaviour
{
    public Spine.AnimationState state = new Spine.AnimationState();
}
