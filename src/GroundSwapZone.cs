/*
 * Trigger zone that, on its first contact with the Player, copies the factory list a master
 * GroundFactory last published and calls Swap on each factory twice, one factory per frame.
 */
using UnityEngine;
using System.Collections;

public class GroundSwapZone : MonoBehaviour {
    private static GroundFactory[] _groundToSwap;

    [ReadOnly]
    [SerializeField]
    private GroundFactory[] m_groundToSwap;

    [ReadOnly]
    [SerializeField]
    private bool _isActivated = false;

    public static GroundFactory[] groundToSwap
    {
        set
        {
            _groundToSwap = value;
        }
       
        get
        {
            return _groundToSwap; 
        }
    }

    /// <summary>
    /// Clears the flag when a pool spawns the zone again, so a reused zone fires once more.
    /// </summary>
    void OnSpawned()
    {
        _isActivated = false;
    }


    void Awake()
    {
    }


    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.CompareTag("Player") && !_isActivated) {
            
            m_groundToSwap = groundToSwap;
            _isActivated = true;

			StartCoroutine ("Swap");
        }
    }

	IEnumerator Swap()
	{
		for (int i = 0; i < m_groundToSwap.Length; i++) {
			yield return null;
			m_groundToSwap [i].Swap ();
		}
		for (int i = 0; i < m_groundToSwap.Length; i++) {
			yield return null;
			m_groundToSwap [i].Swap ();
		}
	}
}
