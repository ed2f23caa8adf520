// Stand-in for tk2d's text mesh: holds the text and colour it shows.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
}
