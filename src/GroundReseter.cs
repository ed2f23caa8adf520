/*
 * Restores a fixed set of pooled ground pieces on RESTART. Start saves their local positions; one
 * frame after the event each piece is moved back, and if it is inactive a new instance of its
 * prefab is spawned from its pool under the same parent at that position.
 */
using UnityEngine;
using System.Collections;

public class GroundReseter : MonoBehaviour {
    public PathologicalGames.PreRuntimePoolItem[] groundToReset;

    [ReadOnly]
    [SerializeField]
    Vector3[] groundInitPosition;

    void Start()
    {
        groundInitPosition = new Vector3[groundToReset.Length];
        for ( int i= 0; i < groundToReset.Length;i++)
        {
            groundInitPosition[i] = groundToReset[i].transform.localPosition;
        }
        GlobalEventManager.AddListener("RESTART", OnRestart, this);
    }


    public void OnDestroy()
    {
        GlobalEventManager.RemoveListenerOnDestroy("RESTART", OnRestart, this);
    }

    void OnRestart()
    {
        StartCoroutine("RestartGame2");
    }

    IEnumerator RestartGame2()
    {
        yield return null;

        for (int i = 0; i < groundToReset.Length; i++)
        {
			groundToReset[i].transform.localPosition = groundInitPosition[i];
			Transform parent = groundToReset [i].transform.parent;
			// The inactive piece stays as it is; the new instance takes its place.
			if (!groundToReset [i].gameObject.activeInHierarchy) {
				Transform instance = groundToReset [i].pool.Spawn (groundToReset [i].prefabName);

				instance.transform.parent = parent;
				instance.transform.localPosition = groundInitPosition [i];
			}
        }
    }

}
