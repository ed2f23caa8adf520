// Stand-in for Spine's SkeletonAnimation component: builds the skeleton and its AnimationState and advances it every frame.
using UnityEngine;
using Spine;
using Spine.Unity;

// Global namespace: BearTrap names it without importing Spine.Unity.
public class SkeletonAnimation : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public string initialSkinName = "default";
	public float timeScale = 1;
	public bool loop;
	public Spine.AnimationState state;
	public Skeleton skeleton;
	[SerializeField]
	string _animationName;

	public string AnimationName
	{
		get
		{
			TrackEntry entry = state == null ? null : state.Current(0);
			return entry == null ? null : entry.name;
		}
		set
		{
			_animationName = value;
			if (state != null) state.SetAnimation(0, value, loop);
		}
	}

	void Awake()
	{
		Reset();
	}

	// Like the real one, a new skeleton and a new state: handlers added to the old state are dropped.
	public void Reset()
	{
		// Every skeleton has its "default" skin; the others must be among the data's skins.
		if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default" && !skeletonDataAsset.skins.Contains(initialSkinName))
			Debug.LogError("Skin not found: " + initialSkinName);
		skeleton = new Skeleton(initialSkinName);
		state = new Spine.AnimationState(skeletonDataAsset);
		if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
	}

	void Update()
	{
		state.Update(Time.deltaTime * timeScale);
	}
}
