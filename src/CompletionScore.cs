/*
 * Animates the end-of-game score panel. When enabled with points to show, it counts the displayed
 * score up from zero. It then either blinks the score yellow for a new best, or slides the score
 * and best-score labels into place, and finally shows the badge section. Start positions are read
 * from the layout once, and every tween uses SetUpdate(true) so it keeps running while
 * Time.timeScale is zero.
 */
using UnityEngine;
using DG.Tweening;

public class CompletionScore : MonoBehaviour
{
	
	
	public tk2dTextMesh scoreText;
	
	public tk2dTextMesh scoreBestText;
	
	/// <summary>
	/// Floor for the displayed best score: the best label shows the larger of this value and
	/// GlobalData.scoreBestVal.
	/// </summary>
	public int bestScoreMin = 500;
	
	public GameObject bestScoreTitle_NEW;
	public GameObject bestScoreTitle;
	public GameObject scoreTitle;
	public GameObject scoreGuide_layout;
	
	int scorevalTemp;
	
	[SerializeField] [ReadOnly]
	private float scoreInitPositionX;
    [ReadOnly] [SerializeField]
    private float scoreFinalPositionX;
    [ReadOnly] [SerializeField]
    private float bestFinalPositionX;
    [ReadOnly] [SerializeField]
	public bool isNewHighSCore;
	
	private Tween _blinkAnimYoyo;
	/// <summary>
	/// Set on the first StartScoreAnimation call and not cleared here, so later enables do not
	/// replay the count.
	/// </summary>
	private bool isAnimationStarted;
	
	public GameObject badgePart;

	private void Awake()
	{
		// The badge section stays hidden until MoveScoreComplete2 runs at the end of either
		// animation path.
		badgePart.SetActive(false);
	}
	
	public void OnEnable()
	{
		if (ScoreHUD.totalPointToDisplay> 0)
		{
			StartScoreAnimation();
		}
		
		AudioList.rainNum = 0;
		
	}
	public void OnDisable()
	{
		// The yoyo tween loops forever (-1 loops), so it has to be killed here.
		if (_blinkAnimYoyo !=null)
		{
			_blinkAnimYoyo.Kill();
		}
	}
	
    public void StartScoreAnimation()
    {
		if (isAnimationStarted)
		{
			return;
		}
		isAnimationStarted = true;
		
		Debug.Log("scoreUI : StartScoreAnimation");
		
        scoreInitPositionX = scoreGuide_layout.transform.localPosition.x;
        scoreFinalPositionX = scoreText.transform.localPosition.x;
        bestFinalPositionX = scoreBestText.transform.localPosition.x;
		
		scoreText.transform.DOLocalMoveX(scoreInitPositionX, 0).SetUpdate(true);
        scoreBestText.transform.DOLocalMoveX(scoreInitPositionX, 0).SetUpdate(true);

        if (this.bestScoreMin > GlobalData.scoreBestVal)
            this.scoreBestText.text = this.bestScoreMin.ToString();
        else
            this.scoreBestText.text = GlobalData.scoreBestVal.ToString();

		isNewHighSCore = GlobalData.CheckIfIsNewHighSCore();
		
		Debug.Log("scoreUI isNewHighSCore : " + isNewHighSCore);
		bestScoreTitle_NEW.SetActive(isNewHighSCore);
		bestScoreTitle.SetActive(!isNewHighSCore);
		scoreTitle.SetActive(!isNewHighSCore);
		scoreBestText.gameObject.SetActive(false);

        // The count duration uses integer division capped at 5 seconds. A score of 3500 takes 3 s
        // and 12000 takes 5 s, while anything below 1000 takes 0 s and jumps straight to the total
        // after the 1.2 s delay.
        DOTween.To(()=> this.scorevalTemp, x => this.scorevalTemp = x, GlobalData.scoreVal, Mathf.Min(GlobalData.scoreVal / 1000, 5)).OnUpdate(UpdateScoreVal).OnComplete(CompleteScoreVal).SetDelay(1.2f).SetUpdate(true);
        scoreText.text = "0";
    }
	
	void UpdateScoreVal()
	{
		this.scoreText.text = this.scorevalTemp.ToString();
	}
	
	void CompleteScoreVal()
	{
        this.scoreText.text = this.scorevalTemp.ToString();
		
		if (isNewHighSCore)
		{
			bestScoreTitle.SetActive(true);
			scoreTitle.SetActive(false);
			
			// BLINK VAL
			scoreText.DOColor(Color.white, 0).SetUpdate(true);
			_blinkAnimYoyo = scoreText.DOColor(Color.yellow, 1).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
			
			// Moving to the current x acts as a 0.3 s pause before the badge section appears.
			this.transform.DOLocalMoveX(transform.localPosition.x, 0.3f).SetUpdate(true).OnComplete(MoveScoreComplete2);
		}
		else
		{
			scoreText.DOColor(Color.white, 0).SetUpdate(true);

			scoreTitle.SetActive(true);
			// CASE IT'S NOT A NEW HS
			scoreText.transform.DOLocalMoveX(scoreFinalPositionX, 0.5f).SetUpdate(true);
			// When this slide ends, MoveScoreComplete reveals the best label and slides it to its
			// final x, which in turn shows the badge section.
			scoreBestText.transform.DOLocalMoveX(scoreInitPositionX, 0.3f).SetUpdate(true).OnComplete(MoveScoreComplete);
		}
		
		if(isNewHighSCore)
        {
            AnalyticsManager.GetNewHighScore(isNewHighSCore);
        }
    }
	
	void MoveScoreComplete()
	{
		Debug.Log("scoreUI : MoveScoreComplete");
		scoreBestText.gameObject.SetActive(true);
		scoreBestText.transform.DOLocalMoveX(bestFinalPositionX, 0.3f).SetUpdate(true).OnComplete(MoveScoreComplete2);
	}
	void MoveScoreComplete2()
	{
		badgePart.SetActive(true);
	}
}
