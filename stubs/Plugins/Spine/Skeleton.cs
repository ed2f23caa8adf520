// Stand-in for Spine's Skeleton: it has no bones or slots to pose, only the skin it was made with.
namespace Spine
{
	public class Skeleton
	{
		public string SkinName { get; private set; }

		internal Skeleton(string skinName)
		{
			SkinName = skinName;
		}

		public void SetToSetupPose()
		{
		}
	}
}
