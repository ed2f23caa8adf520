/*
 * Moves background layers horizontally against the camera's x movement each frame, scaled by each
 * layer's z and by smoothing, and moves one fixed background with the camera's y movement. From
 * the second RESTART on, restartIndex stays at 2 until the next frame, and Update holds the layers
 * still meanwhile.
 */
using UnityEngine;
using System.Collections;

public class Parallaxing : MonoBehaviour {
    public Transform[] backgrounds;
    private float[] parallaxScales;

    [Range(0f, 0.2f)]
    public float smoothing = 1f;
    private Transform cam;
    private Vector3 previousCamPos;
	public Transform fixBG;

	void Awake()
	{
		cam = AppManager.gameCam.transform;
	}
    // Use this for initialization
    void Start() {
		GlobalEventManager.AddListener("RESTART", OnRestart, this);
		previousCamPos = cam.position;
        parallaxScales = new float[backgrounds.Length];
        for (int i = 0; i < backgrounds.Length; i++)
        {
            parallaxScales[i] = backgrounds[i].position.z;
        }

    }

	public void OnDestroy()
	{
		GlobalEventManager.RemoveListenerOnDestroy("RESTART", OnRestart, this);
	}


	public int restartIndex = 0;
	public void OnRestart()
	{
		restartIndex++;
		previousCamPos = cam.position;
		StartCoroutine ("RestartGame2");
	}

	IEnumerator RestartGame2()
	{
		yield return null;
		previousCamPos = cam.position;
		ResetRestartIndex ();
	}

    void ResetRestartIndex()
    {
        restartIndex = 1;

    }


	// Update is called once per frame
	void Update () {
		for (int z = 0; z < backgrounds.Length; z++)
		{

					// Scales are read again each frame, so changing a layer's z changes its speed
					// at once.
					parallaxScales[z] = backgrounds[z].position.z;

		}

        if (restartIndex >= 2) {
            previousCamPos = cam.position;
            
        } 

        for (int i = 0; i < backgrounds.Length; i++)
        {
            float parallax;
            float parallax_x =  previousCamPos.x - cam.position.x; 
            // For example, a camera move of +1 in x gives parallax_x -1; a layer at z -2 then
            // moves -2 and one at z 3 moves +3, before smoothing.
            if (parallaxScales[i] < 0)
            {
                parallax = parallax_x * System.Math.Abs(parallaxScales[i]);
            }
            else
            {
                parallax = -parallax_x * System.Math.Abs(parallaxScales[i]);
            }

            parallax *= smoothing;

            Vector3 backgroundTargetPos;
            float tempX = backgrounds[i].position.x + parallax;
            backgroundTargetPos = new Vector3(tempX, backgrounds[i].position.y, backgrounds[i].position.z);

            backgrounds[i].position = backgroundTargetPos;
        }

		if (fixBG) {
			float parallax_y = previousCamPos.y - cam.position.y;
			// The camera's y change is divided by the local z, which must not be zero.
			fixBG.position = new Vector3(fixBG.position.x, fixBG.position.y + parallax_y / fixBG.localPosition.z , fixBG.position.z);



		}


            // Stored last, so the next frame measures only that frame's camera movement.
            previousCamPos = cam.position;
	}
}
