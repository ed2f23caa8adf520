/*
 * Fills one leaderboard row's place, name and score text meshes, writing the place and score as
 * plain integers.
 */
using UnityEngine;

public class LeaderBoardScrollItem : MonoBehaviour {

    public tk2dTextMesh txtPlace;
    public tk2dTextMesh txtName;
    public tk2dTextMesh txtScore;
    public void InitItem(int p_place, string p_name, int p_score)
    {
        txtPlace.text = p_place.ToString();
        txtScore.text = p_score.ToString();
        txtName.text = p_name;
    }
}
