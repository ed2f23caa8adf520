/*
 * Shows one object of clipList at a time, picked by a clip number wrapped into the list's range.
 */
using UnityEngine;
using EasyEditor;

public class ItemBrowse : MonoBehaviour {
    [Inspector]
    public GameObject[] clipList;
    [ReadOnly]
    [SerializeField]
    private int maxClip;
    [ReadOnly]
    [SerializeField]
    private float modulo;
    [ReadOnly]
    [SerializeField]
    private int index = 0;
    [ReadOnly]
    [SerializeField]
    private int _clipIndex;
    void Awake() {
        maxClip = clipList.Length;
    }
    public void SetClip(int p_clipIndex) {
        // Only the chosen clip stays shown.
        clipList[index].SetActive(false);
        _clipIndex = p_clipIndex;
        // The number wraps by list length: with 3 clips, SetClip(7) gives 7 % 3 = 1, so the second
        // object is shown.
        modulo = _clipIndex % maxClip;
        index = Mathf.RoundToInt(modulo);
        clipList[index].SetActive(true);
    }
}
