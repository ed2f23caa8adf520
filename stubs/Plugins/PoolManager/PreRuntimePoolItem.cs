// Stand-in for PoolManager's PreRuntimePoolItem: an instance placed in the scene that its pool adopts at start.
using UnityEngine;

namespace PathologicalGames
{
	public class PreRuntimePoolItem : MonoBehaviour
	{
		public string poolName = "";
		public string prefabName = "";
		public SpawnPool pool;

		void Start()
		{
			pool = PoolManager.Pools[poolName];
			pool.Add(transform, prefabName);
		}
	}
}
