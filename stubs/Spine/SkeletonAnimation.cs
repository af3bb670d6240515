// Stands in for the Spine runtime (Spine.Unity.SkeletonAnimation, Spine.AnimationState, Skeleton, TrackEntry):
// animations are names with a length; tracks play them on the engine's clock and raise Complete (played to the end,
// or through a loop) and End (replaced or cleared: a one-shot that has played holds its last frame until then).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		// Animation lengths in seconds by name, as the skeleton data would give them (set by the host's builders).
		public Dictionary<string, float> animationDurations = new Dictionary<string, float>();
		public float timeScale = 1f;

		AnimationState stateValue;
		Skeleton skeletonValue;

		// A clone of this component (Instantiate) gets its own state and skeleton.
		public AnimationState state
		{
			get { if (stateValue == null || !ReferenceEquals(stateValue.owner, this)) stateValue = new AnimationState(this); return stateValue; }
		}
		public Skeleton skeleton
		{
			get { if (skeletonValue == null || !ReferenceEquals(skeletonValue.owner, this)) skeletonValue = new Skeleton(this); return skeletonValue; }
		}

		void Update()
		{
			state.Update(Time.deltaTime * timeScale);
		}
	}
}

namespace Spine
{
	using Spine.Unity;

	public delegate void TrackEntryDelegate(TrackEntry trackEntry);

	public class TrackEntry
	{
		internal string animationName;
		internal bool loop;
		internal float trackTime, duration, delay;   // delay: when it starts, in the previous entry's time
		internal TrackEntry next;
	}

	public class Skeleton
	{
		internal readonly SkeletonAnimation owner;
		internal Skeleton(SkeletonAnimation owner) { this.owner = owner; }

		public void SetColor(Color color) { }
	}

	public class AnimationState
	{
		const float defaultDuration = 1f;

		internal readonly SkeletonAnimation owner;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();
		public float TimeScale = 1f;
		public event TrackEntryDelegate Complete, End;

		internal AnimationState(SkeletonAnimation owner) { this.owner = owner; }

		TrackEntry NewEntry(string animationName, bool loop)
		{
			float d;
			if (!owner.animationDurations.TryGetValue(animationName, out d)) d = defaultDuration;
			return new TrackEntry { animationName = animationName, loop = loop, duration = d };
		}

		// Replaces what the track plays (and what was queued on it); the replaced entry ends.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var entry = NewEntry(animationName, loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		// Queues an animation after the track's last one; a delay of 0 or less counts from that one's end.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			var entry = NewEntry(animationName, loop);
			TrackEntry last = trackIndex < tracks.Count ? tracks[trackIndex] : null;
			if (last == null)
			{
				SetCurrent(trackIndex, entry);
				entry.trackTime = -Math.Max(delay, 0);
				return entry;
			}
			while (last.next != null) last = last.next;
			if (delay <= 0) delay += last.duration;
			entry.delay = delay;
			last.next = entry;
			return entry;
		}

		public void ClearTracks()
		{
			for (int i = 0; i < tracks.Count; i++) SetCurrent(i, null);
		}

		void SetCurrent(int trackIndex, TrackEntry entry)
		{
			while (tracks.Count <= trackIndex) tracks.Add(null);
			TrackEntry old = tracks[trackIndex];
			tracks[trackIndex] = entry;
			if (old != null && End != null) End(old);
		}

		internal void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry current = tracks[i];
				if (current == null) continue;
				float last = current.trackTime;
				current.trackTime += delta;
				// Complete: the animation has played to its end, or through one more loop.
				if (Complete != null && current.duration > 0 && current.trackTime >= current.duration
					&& (current.loop ? (int)(last / current.duration) < (int)(current.trackTime / current.duration) : last < current.duration))
					Complete(current);
				TrackEntry next = current.next;
				if (next != null)
				{
					if (current.trackTime >= next.delay)
					{
						next.trackTime = current.trackTime - next.delay;
						SetCurrent(i, next);
					}
				}
			}
		}
	}
}
