// Stand-in for Spine's skeleton data asset: the clips' lengths and events and the skins' names, as the scene gives them.
using System.Collections.Generic;

namespace Spine.Unity
{
	public class SkeletonDataAsset
	{
		public Dictionary<string, (float length, (float time, string name)[] events)> clips = new Dictionary<string, (float length, (float time, string name)[] events)>();
		public List<string> skins = new List<string>();

		public SkeletonDataAsset Clip(string name, float length, params (float time, string name)[] clipEvents)
		{
			System.Array.Sort(clipEvents, (a, b) => a.time.CompareTo(b.time));
			clips[name] = (length, clipEvents);
			return this;
		}
	}
}
