// Stand-in for PoolManager (PathologicalGames): the named pools of the scene, cleared when the host resets.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();

		static PoolManager()
		{
			Host.onReset += Pools.Clear;
		}
	}
}
