/*
 * Holds the text mesh of a floating score popup; ScoreHUD sets its text each time one is spawned.
 */
using UnityEngine;

public class ScoreAddition : MonoBehaviour {

	public tk2dTextMesh morePoint_txt;

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}


	public void SetText(string val)
	{
		morePoint_txt.text = val;

	}
}
