// Stand-in for Spine's AnimationState: plays named clips on tracks over time and raises Start, Event, Complete and End.
using System.Collections.Generic;
using Spine.Unity;

namespace Spine
{
	public delegate void StartEndDelegate(AnimationState state, int trackIndex);
	public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
	public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

	public class AnimationState
	{
		public event StartEndDelegate Start;
		public event StartEndDelegate End;
		public event EventDelegate Event;
		public event CompleteDelegate Complete;

		readonly SkeletonDataAsset data;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public AnimationState(SkeletonDataAsset data)
		{
			this.data = data;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			while (tracks.Count <= trackIndex) tracks.Add(null);
			// A clip the data doesn't hold lasts a second, with no events.
			(float length, (float time, string name)[] events) clip;
			if (!data.clips.TryGetValue(animationName, out clip)) clip.length = 1;
			TrackEntry entry = new TrackEntry(animationName, clip.length, loop, clip.events);
			// The clip being replaced ends while it is still the current one.
			if (tracks[trackIndex] != null && End != null) End(this, trackIndex);
			tracks[trackIndex] = entry;
			if (Start != null) Start(this, trackIndex);
			return entry;
		}

		internal TrackEntry Current(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		internal void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry entry = tracks[i];
				if (entry != null) Advance(i, entry, delta * entry.timeScale);
			}
		}

		// Raises, in time order, the events and loop ends that fall in (time, time + delta]; the first
		// advance also takes the events at time 0. Stops as soon as a handler replaces the clip.
		void Advance(int i, TrackEntry entry, float delta)
		{
			// Time is kept in double so that clip ends land on the frame that reaches them.
			double from = entry.time, to = from + delta, d = entry.length;
			bool first = entry.fresh;
			entry.time = to;
			entry.fresh = false;
			int lastLoop = entry.loop ? (int)(to / d) : 0;
			for (int k = (int)(from / d); k <= lastLoop; k++)
			{
				double start = k * d;
				if (entry.events != null)
				{
					foreach (var ev in entry.events)
					{
						double at = start + ev.time;
						if ((at > from || (first && at == 0)) && at <= to)
						{
							if (Event != null) Event(this, i, new Event(new EventData(ev.name)));
							if (tracks[i] != entry) return;
						}
					}
				}
				double end = start + d;
				if (end <= from || end > to) continue;
				if (Complete != null) Complete(this, i, k + 1);
				if (tracks[i] != entry) return;
				if (!entry.loop)
				{
					tracks[i] = null;
					if (End != null) End(this, i);
					return;
				}
			}
		}
	}

	public class TrackEntry
	{
		public float timeScale = 1;
		internal readonly string name;
		internal readonly float length;
		internal readonly bool loop;
		internal readonly (float time, string name)[] events;
		internal double time;
		internal bool fresh = true;

		internal TrackEntry(string name, float length, bool loop, (float time, string name)[] events)
		{
			this.name = name;
			this.length = length;
			this.loop = loop;
			this.events = events;
		}
	}

	public class EventData
	{
		public string Name { get; private set; }

		public EventData(string name)
		{
			Name = name;
		}
	}

	public class Event
	{
		public EventData Data { get; private set; }

		public Event(EventData data)
		{
			Data = data;
		}
	}
}
