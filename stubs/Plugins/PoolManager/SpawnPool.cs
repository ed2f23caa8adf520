// Stand-in for PoolManager's SpawnPool and PrefabPool: spawns prefabs, reusing despawned instances, and despawns them.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
		public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

		// Every instance this pool made or adopted, spawned or not, with the prefab pool it belongs to.
		readonly Dictionary<Transform, PrefabPool> owners = new Dictionary<Transform, PrefabPool>();
		readonly Dictionary<Transform, PrefabPool> prefabPools = new Dictionary<Transform, PrefabPool>();

		void Awake()
		{
			PoolManager.Pools[poolName] = this;
			foreach (PrefabPool p in _perPrefabPoolOptions) Register(p);
		}

		void OnDestroy()
		{
			SpawnPool registered;
			if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this)
				PoolManager.Pools.Remove(poolName);
		}

		PrefabPool Register(PrefabPool p)
		{
			prefabPools[p.prefab] = p;
			prefabs[p.prefab.name] = p.prefab;
			return p;
		}

		public Transform Spawn(string prefabName)
		{
			return Spawn(prefabs[prefabName]);
		}

		public Transform Spawn(GameObject prefab)
		{
			return Spawn(prefab.transform);
		}

		// A prefab this pool doesn't hold yet gets a prefab pool of its own, as the add-on does.
		Transform Spawn(Transform prefab)
		{
			PrefabPool p;
			if (!prefabPools.TryGetValue(prefab, out p)) p = Register(new PrefabPool { prefab = prefab });
			Transform instance;
			if (p.despawned.Count > 0)
			{
				instance = p.despawned[0];
				p.despawned.RemoveAt(0);
			}
			else
			{
				instance = Object.Instantiate(prefab.gameObject).transform;
				owners[instance] = p;
			}
			instance.parent = transform;
			instance.position = Vector3.zero;
			instance.rotation = Quaternion.identity;
			instance.gameObject.SetActive(true);
			// Sent to the instance and its active children, as a broadcast.
			foreach (Transform t in instance.GetComponentsInChildren<Transform>())
				t.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return instance;
		}

		public void Despawn(Transform instance)
		{
			PrefabPool p;
			if (!owners.TryGetValue(instance, out p))
			{
				Debug.LogError(poolName + ": " + instance.name + " wasn't spawned by this pool");
				return;
			}
			if (p.despawned.Contains(instance)) return;
			p.despawned.Add(instance);
			instance.gameObject.SetActive(false);
		}

		// The prefab an instance of this pool was made from, else null.
		public Transform GetPrefab(Transform instance)
		{
			PrefabPool p;
			return owners.TryGetValue(instance, out p) ? p.prefab : null;
		}

		// An instance placed in the scene joins the pool as a spawned one, where it stands.
		internal void Add(Transform instance, string prefabName)
		{
			if (owners.ContainsKey(instance)) return;
			owners[instance] = prefabPools[prefabs[prefabName]];
		}
	}

	public class PrefabPool
	{
		public Transform prefab;
		internal readonly List<Transform> despawned = new List<Transform>();
	}
}
