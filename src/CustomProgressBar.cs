/*
 * Uses a paused tk2d sprite animation as a progress bar, mapping Value from 0 to 1 onto a frame.
 * Start caches the animator and the last frame index, and numFrames stays zero until Start has
 * run.
 */
using UnityEngine;

public class CustomProgressBar : MonoBehaviour {
	public tk2dSpriteAnimator animator;
    private float _value;

	[SerializeField]
	[ReadOnlyAttribute]
	private int numFrames;


	[SerializeField]
	[ReadOnlyAttribute]
	private int frameIndex;

    public float Value
    {
        get { return _value; }
        set
        {
            if (_value != value)
            {
                _value = value;
				// A Value of zero or below jumps to the last frame, numFrames.
				if(_value <= 0)
				{
					animator.SetFrame(numFrames);
				}else
				{
					UpdateAnimation();
				}
            }
        }
    }

    void Awake()
    {
    }
	void UpdateAnimation ()
	{
		// Frames count down as Value rises. With numFrames 10, a Value of 0.35 gives 10 - 3 = 7
		// and a Value of 1 gives frame 0. The clamps keep the result in the range 0 to 9, so 0.05
		// lands on 9.
		frameIndex = numFrames - Mathf.FloorToInt(_value * numFrames);
		frameIndex = Mathf.Min(frameIndex, numFrames - 1);
		frameIndex = Mathf.Max(frameIndex, 0); 
		animator.SetFrame(frameIndex);
	}
	
	[EasyEditor.InspectorAttribute]
	void Start () {
		animator = GetComponent<tk2dSpriteAnimator>();
		// numFrames holds the last frame index, one less than the clip's frame count.
		numFrames = animator.CurrentClip.frames.Length - 1;
		float speed = 1 / numFrames;
		animator.Pause();
	}
}
