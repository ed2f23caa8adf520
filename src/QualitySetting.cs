/*
 * Keypad plus and minus step through Unity's quality levels. Each frame the index is clamped to a
 * valid entry of names, then the level is applied and its name shown.
 */
using UnityEngine;

public class QualitySetting : MonoBehaviour {


	public TextMesh text;
	public string[] names;
	public int i;
	// Use this for initialization
	void Start () {
		names = QualitySettings.names;
		i = QualitySettings.GetQualityLevel();
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.KeypadPlus))
		{
			i++;
		}
		if (Input.GetKeyDown(KeyCode.KeypadMinus))
		{
			i--;
		}

		if (i < 0)
		{
			i = 0;
		}
		if (i > names.Length-1)
		{
			i = names.Length-1;
		}
		
		QualitySettings.SetQualityLevel(i, true);

		text.text = "quality: " + names[i];
	}
}
