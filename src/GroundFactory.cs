/*
 * Spawns ground tiles from pooled prefab groups, switching between groups and, when a transition
 * pool exists, placing one transition tile at each switch. A master factory (isSubChange false)
 * decides when to switch, pushes the chosen group index to its sub factories and toggles matching
 * static backgrounds; sub factories only follow. Spawn picks a group and tile index, then takes
 * the prefab from the current group's pool. Despawn falls back to the pool in use before the last
 * switch, and Swap, called from GroundSwapZone, moves a sub factory's x to the spawn distance
 * reported by its latest right tile.
 */
using UnityEngine;
using System.Collections;

public class GroundFactory : MonoBehaviour {
	public string pooltransitionName = "";
	public PrefabGroup[] prefabGroupList;

	[EasyEditor.Visibility("isSubChange", false)]
	[Tooltip(" Used only if isSubChange =  false;")]
	public GroundFactory[] subChangeList;
	/// <summary>
	/// Pool of the group in use before the last GotoNextGroup; null until the first group change.
	/// </summary>
	private PathologicalGames.SpawnPool prevPool;
	[EasyEditor.Visibility("isSubChange", false)]
	[Tooltip(" Used only if isSubChange =  false. send this list to the groundSwapCollider. to force the ground to fastforward to swap")]
	public GroundFactory[] groundToSwap;


	[EasyEditor.Inspector(group="ENVIRONMENT")]
	public bool isListAuto = true;
	public bool isRandom = true;
	[Tooltip("Need a master to be able to change")]
	[EasyEditor.Inspector(group="GROUND TO SWAP")]
	public bool isSubChange = true;


	[EasyEditor.Visibility("isSubChange", false)]
	public int chanceToChange = 0;
	[EasyEditor.Visibility("isSubChange", false)]
	public bool isChanging;
	/// <summary>
	/// Counts regular tiles since the last group change; transition tiles are not counted.
	/// </summary>
	[EasyEditor.Visibility("isSubChange", false)]
	private int numberPrefabSameGroupCurrent = 0;
	[EasyEditor.Visibility("isSubChange", false)]
	[EasyEditor.Inspector(group="CHANGE CHANCE")]
	public int numMaxPrefabSameGroupNext1 = 4;
	[EasyEditor.Visibility("isSubChange", false)]
	public int numMaxPrefabSameGroupNext2 = 5;
	[EasyEditor.Visibility("isSubChange", false)]
	public int numMaxPrefabSameGroupNext3 = 6;

	[ReadOnly]
	[SerializeField]
	[EasyEditor.Inspector(group="INFO")]
	PathologicalGames.SpawnPool pooltransition;


	[EasyEditor.Visibility("isSubChange", false)]
	public GameObject[] staticBgSwap;



	[ReadOnly]
	[SerializeField]
	int indexPrefab;
	[ReadOnly]
	[SerializeField]
	int indexPrefabPrev;
	[ReadOnly]
	[SerializeField]
	public int indexPrefabGroup = 0;
	[ReadOnly]
	[SerializeField]
	int indexPrefabGroup_Prev = 0;
	/// <summary>
	/// Set by a group change and cleared by the next Spawn, so at most one transition tile follows
	/// each change.
	/// </summary>
	bool isTransition = false;

	[ReadOnly]
	[SerializeField]
	Vector3 initPo;

	public Tiling3 latestTileRight;
	[ReadOnly]
	[SerializeField]
	float distForNextGroundRightSpawn = 0;

	string transitionPrefabMame = string.Empty;

    private string poolName
    {
        get
        {
            return prefabGroupList[indexPrefabGroup].poolName;
        }
    }

	/// <summary>
	/// Shows how far Swap2 got: 0 no tile, 1 tile found, 2 stepped left, 3 repositioned.
	/// </summary>
	public int swapIndexDebug= -1;

    /// <summary>
    /// Resolved by name on every access, so it follows indexPrefabGroup.
    /// </summary>
    private PathologicalGames.SpawnPool pool
    {
        get
        {
            return PathologicalGames.PoolManager.Pools[poolName];
        }
    }

	public void Awake()
	{
		if (isSubChange) {
			// Sub factories get thresholds their count will not reach in play, so they change
			// group only when a master calls GotoNextGroupIfSub.
			numMaxPrefabSameGroupNext1 = numMaxPrefabSameGroupNext2 = numMaxPrefabSameGroupNext3 = 9999;

		} 

	}

	void Start () {
		// OnRestart moves the factory back to this position.
		initPo = transform.localPosition;
		GlobalEventManager.AddListener("RESTART", OnRestart, this);

		if (pooltransitionName != string.Empty) {
			pooltransition = PathologicalGames.PoolManager.Pools[pooltransitionName];
		}

		// Builds each group's name list from its pool's prefabs, in pool order; indexPrefab
		// indexes this order.
		for ( int i= 0; i < prefabGroupList.Length; i++)
		{
			prefabGroupList[i].prefabNameListAuto = new string[
                PathologicalGames.PoolManager.Pools[prefabGroupList[i].poolName]._perPrefabPoolOptions.Count];
			
			for ( int j= 0; j< prefabGroupList[i].prefabNameListAuto.Length;j++)
			{
                prefabGroupList[i].prefabNameListAuto[j] = 
                    PathologicalGames.PoolManager.Pools[prefabGroupList[i].poolName]._perPrefabPoolOptions[j].prefab.name;
			}

		}


		if (isListAuto) {
			for (int i = 0; i < prefabGroupList.Length; i++) {
				// The array itself is assigned, so both fields refer to one list.
				prefabGroupList [i].prefabNameList = prefabGroupList [i].prefabNameListAuto;
			}
		}
		if (!isSubChange) {
			// Masters start by showing the background of the starting group.
			SetStaticBG ();

		}

    }





	public void OnDestroy()
	{
		GlobalEventManager.RemoveListenerOnDestroy("RESTART", OnRestart, this);
	}

	void OnRestart()
	{
		transform.localPosition = initPo;
	}

	
	/// <summary>
	/// Random mode makes up to four draws and keeps the first that differs from the previous index
	/// and is not tile 0 of group 0; the fourth is kept regardless. For example, in group 0 with
	/// three tiles and previous 1, draws 1, 0, 2 give 2. Ordered mode steps forward and wraps to 0.
	/// </summary>
	void Set_indexPrefab()
	{
		
		if (isRandom) {
			indexPrefab = UnityEngine.Random.Range (0, prefabGroupList [indexPrefabGroup].prefabNameList.Length);

			if (indexPrefabPrev == indexPrefab || ( indexPrefabGroup == 0 && indexPrefab == 0) ) {
				indexPrefab = UnityEngine.Random.Range (0, prefabGroupList [indexPrefabGroup].prefabNameList.Length);
				if (indexPrefabPrev == indexPrefab || ( indexPrefabGroup == 0 && indexPrefab == 0) ) {
					indexPrefab = UnityEngine.Random.Range (0, prefabGroupList [indexPrefabGroup].prefabNameList.Length);

					if (indexPrefabPrev == indexPrefab || ( indexPrefabGroup == 0 && indexPrefab == 0) ) {

						indexPrefab = UnityEngine.Random.Range (0, prefabGroupList [indexPrefabGroup].prefabNameList.Length);
					}
				}
			}
			indexPrefabPrev = indexPrefab;
		} else {
			indexPrefab++;
			if (indexPrefab >= prefabGroupList [indexPrefabGroup].prefabNameList.Length) {
				indexPrefab = 0;
			}
		}
		
	}


	/// <summary>
	/// With default thresholds, once four regular tiles of a group have spawned, each call draws 0
	/// to 99 and changes group on 26 to 99, 74 times in 100.
	/// </summary>
	public GameObject Spawn (string prefabName, int prev_prefabIndex)
	{

		if (prefabGroupList.Length <= 1) {
			Set_indexPrefab ();
		} else {
			
			if (numberPrefabSameGroupCurrent >= numMaxPrefabSameGroupNext1) {
				chanceToChange = UnityEngine.Random.Range (0, 100);
				if (chanceToChange > 25f) {
					GotoNextGroup ();
				} else {
					Set_indexPrefab ();
				}

			} else if (numberPrefabSameGroupCurrent >= numMaxPrefabSameGroupNext2) {
				chanceToChange = UnityEngine.Random.Range (0, 100);
				if (chanceToChange > 50f) {
					GotoNextGroup ();
				} else {
					Set_indexPrefab ();
				}

			} else if (numberPrefabSameGroupCurrent >= numMaxPrefabSameGroupNext3) { 
				GotoNextGroup ();
			} else {
				Set_indexPrefab ();
			}


		}


		int rerollCount = 0;
		// With fewer than 3 tiles, avoiding the neighbour's index could loop without end, so the
		// check is skipped; otherwise at most 4 rerolls are made.
		if ( prefabGroupList[indexPrefabGroup].prefabNameList.Length >=3) {
			while (indexPrefab == prev_prefabIndex) {
				if (rerollCount > 3) {
					break;
				}
				Set_indexPrefab ();
				rerollCount++;
			}
		}


		// A random change can land on the group the last transition led to; no transition tile is
		// then needed.
		if (indexPrefabGroup_Prev == indexPrefabGroup) {
			isTransition = false;
		}

		GameObject spawnedPrefab;
		if (isTransition) {
			// For example, from group index 0 to 2 the name is env1_MidgroundTransition_To3, so
			// pooltransition must hold a prefab for every pair used.
			transitionPrefabMame = "env" + (indexPrefabGroup_Prev + 1) + "_MidgroundTransition_To" + (indexPrefabGroup + 1);
			spawnedPrefab = pooltransition.prefabs [transitionPrefabMame].gameObject;
			// Only here does the previous group index change, so it holds the target of the last
			// transition.
			indexPrefabGroup_Prev = indexPrefabGroup;

		} else {
			spawnedPrefab = pool.prefabs
				[prefabGroupList [indexPrefabGroup].prefabNameList [indexPrefab]].gameObject;
			numberPrefabSameGroupCurrent++;

		}
		isTransition = false;


		GameObject o = pool.Spawn (spawnedPrefab).gameObject;
		// Every spawned prefab must carry a Tiling3, which records the chosen tile index.
		o.GetComponent<Tiling3>().prefabIndex = indexPrefab;
		return o;
	}

	public PathologicalGames.SpawnPool GetPool()
	{
		return pool;
	}


	/// <summary>
	/// Masters ignore this; subs take the master's group index.
	/// </summary>
	public void GotoNextGroupIfSub(int val = -1)
	{
		if (isSubChange) {
			GotoNextGroup (val);
		}
	}
	void GotoNextGroup(int val = -1)
	{
		isChanging = true;

		numberPrefabSameGroupCurrent = 0;
		if (pooltransition == null) {
			isTransition = false;
		} else {

			isTransition = true;
		}
		// Captured before the index changes, since pool resolves from indexPrefabGroup.
		prevPool = pool;
		// One redraw if the draw equals indexPrefabGroup_Prev, so the same group can still come
		// up.
		if (val == -1) {
			indexPrefabGroup = UnityEngine.Random.Range (0, prefabGroupList.Length);
			if (indexPrefabGroup >= prefabGroupList.Length) {
				indexPrefabGroup = 0;
			}
			if (indexPrefabGroup_Prev == indexPrefabGroup) {
				indexPrefabGroup = UnityEngine.Random.Range (0, prefabGroupList.Length);
			}
		} else {
			indexPrefabGroup = val;
		}

		if (!isSubChange && subChangeList != null && subChangeList.Length > 0) {
			for (int i = 0; i < subChangeList.Length; i++) {
				subChangeList [i].GotoNextGroupIfSub (indexPrefabGroup);
			}
			// The next GroundSwapZone the player enters reads this list.
			GroundSwapZone.groundToSwap = groundToSwap;
		}

		// With no transition tile, the master's Spawn takes a tile of the new group at once, so
		// the index is drawn from that group.
		if (!isSubChange && !isTransition) {
			Set_indexPrefab ();
		}
	}


	/// <summary>
	/// Tiles of the group before the last change are unknown to the current pool and go to
	/// prevPool.
	/// </summary>
	public void Despawn(Transform prefabTransform)
	{
		if (pool.GetPrefab (prefabTransform) != null) {

			pool.Despawn (prefabTransform);
		} else {
			prevPool.Despawn (prefabTransform);
		}


	}
	public void Despawn(PathologicalGames.SpawnPool p_pool, Transform prefabTransform)
	{
		p_pool.Despawn (prefabTransform);
	}


	public void Swap()
	{
		if (isSubChange) {
			Swap2 ();
		}else {
			SetStaticBG ();
		}
	}
	/// <summary>
	/// Steps left through leftGround, by recursion, while the rightmost tile is inactive, then sets
	/// world x to one less than that tile's Get3D_DistForNextGroundRightSpawn value, taking y and z
	/// from the local position.
	/// </summary>
	void Swap2()
	{
		swapIndexDebug = 0;
		if (latestTileRight) {			
			swapIndexDebug = 1;
			if (!latestTileRight.gameObject.activeSelf && latestTileRight.leftGround != null) {
				swapIndexDebug = 2;
				latestTileRight = latestTileRight.leftGround.GetComponent<Tiling3> ();
				Swap ();
				return;
			}


			swapIndexDebug = 3;

			distForNextGroundRightSpawn = latestTileRight.Get3D_DistForNextGroundRightSpawn ();
			distForNextGroundRightSpawn = distForNextGroundRightSpawn - 1;


			transform.position = new Vector3 (distForNextGroundRightSpawn, transform.localPosition.y, transform.localPosition.z);

		}

		StartCoroutine ("Swap3");
	}

	/// <summary>
	/// After six frames the value is read again and x is set to it minus 0.1; with no tile it only
	/// yields one frame.
	/// </summary>
	IEnumerator Swap3()
	{
		if (latestTileRight) {

			for (int i =0; i <= 5; i++) {
				
				yield return null;
			}

			distForNextGroundRightSpawn = latestTileRight.Get3D_DistForNextGroundRightSpawn ();
			distForNextGroundRightSpawn = distForNextGroundRightSpawn - 0.1f;

			transform.position = new Vector3 (distForNextGroundRightSpawn, transform.localPosition.y, transform.localPosition.z);
		} else {
			yield return null;
		}
	}

	/// <summary>
	/// Only the entry at the group index stays active; an index past the array hides them all.
	/// </summary>
	void SetStaticBG()
	{
		for (int i = 0; i < staticBgSwap.Length; i++) {
			 if(i == indexPrefabGroup)
			{
				staticBgSwap [i].SetActive (true);

			}else
			{
				staticBgSwap [i].SetActive (false);
			}
		}
	}

	[System.Serializable]
	public class PrefabGroup {
		[ReadOnly]
		[SerializeField]
		string _poolName = string.Empty;
		/// <summary>
		/// Copied from spawnPool on first read and cached, so a later change to spawnPool is not
		/// seen.
		/// </summary>
		public string poolName
		{
			get

			{
				if (string.IsNullOrEmpty (_poolName))
				{
					_poolName = spawnPool.poolName;
				}
				return _poolName;
			}
		}


		public PathologicalGames.SpawnPool spawnPool;
		internal System.Collections.Generic.List<PathologicalGames.PrefabPool> _perPrefabPoolOptions; 
		public string[] prefabNameList;
		[ReadOnly]
		[SerializeField]
		public string[] prefabNameListAuto;
	}



}
