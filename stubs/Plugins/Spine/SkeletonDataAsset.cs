// Stand-in for Spine's skeleton data asset: the clips' lengths and events and the skins' names, as the scene gives them.
using System.Collections.Generic;

namespace Spine.Unity
{
	public class SkeletonDataAsset
	{
		public float defaultLength = 1;
		public Dictionary<string, float> lengths = new Dictionary<string, float>();
		public Dictionary<string, (float time, string name)[]> events = new Dictionary<string, (float time, string name)[]>();
		public List<string> skins = new List<string>();

		public SkeletonDataAsset Clip(string name, float length, params (float time, string name)[] clipEvents)
		{
			System.Array.Sort(clipEvents, (a, b) => a.time.CompareTo(b.time));
			lengths[name] = length;
			events[name] = clipEvents;
			return this;
		}
	}
}
