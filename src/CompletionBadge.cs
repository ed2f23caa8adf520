/*
 * Runs once in Awake to award and show end-of-run badges. It hides every badge container, then
 * stops if isChecked is already set, or turns the whole object off when
 * ScoreHUD.totalPointToDisplay is below minScoreForBadgeCheck. Otherwise StartCheckBadge fills
 * badgeListToShow and numBadgeGain from the GlobalData reward checks. That count picks the X1, X2
 * or X3 sprite row, which SetBadge2 sets up. The score then slides to the guide position, and
 * ShowBadge reveals the row with staggered animations. Every tween uses SetUpdate(true), so it
 * runs on unscaled time while the game is paused.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CompletionBadge : MonoBehaviour{

	/// <summary>
	/// Points at whichever of the three rows below matches numBadgeGain; SetBadge2, ShowBadge and
	/// AdaptBadgeLayout all read it.
	/// </summary>
	public tk2dSprite[] badgeList_REF;

	/// <summary>
	/// Each row's element 0 shares a parent container with the others in that row, and that
	/// container is what gets shown or hidden.
	/// </summary>
	public tk2dSprite[] badgeList_X3;
	public tk2dSprite[] badgeList_X2;
	public tk2dSprite[] badgeList_X1;

	/// <summary>
	/// Reset and incremented only by StartCheckBadge/SetBadge; it never exceeds maxBadgeGain.
	/// </summary>
	[ReadOnly]
	[SerializeField]
	int numBadgeGain = 0;
	public bool isChecked = false;
	
	public GameObject badgeGroup;
	public GameObject scoreGuide;
	public GameObject score;
	

	List<string> badgeListToShow;

	int maxBadgeGain = 3;
	public int minScoreForBadgeCheck = 500;

	public void Awake(){
		Debug.Log("endBadge : endBadge 1");

		ZoomFactorManager.instance.ClearTween();


		scoreGuide.SetActive(false);

		// All three containers start hidden; ShowBadge later re-enables only the one behind
		// badgeList_REF.
		badgeList_X1[0].transform.parent.gameObject.SetActive(false);
		badgeList_X2[0].transform.parent.gameObject.SetActive(false);
		badgeList_X3[0].transform.parent.gameObject.SetActive(false);

		Debug.Log("endBadge : totalPointToDisplay : " + ScoreHUD.totalPointToDisplay);
		Debug.Log("endBadge : isChecked : " + isChecked);

		if(isChecked) return;

		if( ScoreHUD.totalPointToDisplay < minScoreForBadgeCheck){
			this.gameObject.SetActive(false);
			return;
		}

		GlobalData.AddBageValToPlayerPref ();

		Debug.Log("endBadge : endBadge 2");

		badgeGroup.SetActive(false);
		isChecked = true;

		StartCheckBadge();

		// With no badge earned, the score stays put and badgeGroup stays hidden.
		if(numBadgeGain > 0){

			// 1 selects X1, 2 selects X2, and anything else (3, the cap) selects X3.
			if(numBadgeGain == 1) {
				badgeList_REF = badgeList_X1;
			}else if(numBadgeGain == 2) {
				badgeList_REF = badgeList_X2;
			}else{
				badgeList_REF = badgeList_X3;
			}
			//Adapt badge sprite
			SetBadge2();

			// ShowBadge runs only when this half-second slide completes.
			score.transform.DOLocalMoveY(scoreGuide.transform.localPosition.y, 0.5f).SetDelay(0).SetEase(Ease.OutCubic).OnComplete(ShowBadge).SetUpdate(true);
		}
	}
	
	void ShowBadge(){

		badgeList_REF [0].transform.parent.transform.gameObject.SetActive (true);

		badgeGroup.SetActive(true);
		AdaptBadgeLayout();
	}

	void AdaptBadgeLayout(){
		// Badge i starts after i seconds (0 s, 1 s, 2 s). Earned slots fade to full and shrink
		// from 2.5x scale; any remaining slot fades only to 0.6.
		for(int i =0; i <= badgeList_REF.Length-1; i++){
			
			if(  i <  numBadgeGain){
				badgeList_REF[i].DOFade(1, 0.5f).SetDelay(0 + i * 1).SetUpdate(true);  	 
				
				badgeList_REF[i].transform.DOScale( 2.5f,   0.30f).From().SetDelay(0 + i * 1).SetUpdate(true);

			}else {
				badgeList_REF[i].DOFade(0.6f, 1f).SetDelay (0 + i * 1).SetUpdate(true);  	 
			}
		}
	}

	/// <summary>
	/// Checks run in a fixed priority order. Distance, pickup and kill always run, and each later
	/// check runs only while fewer than three badges are earned. A 2-badge result after kill lets
	/// the boss check add a third and stop there.
	/// </summary>
	void StartCheckBadge(){
		
		//for AnalyticsManager
		badgeListToShow = new List<string>(); 
		
		numBadgeGain = 0;
		
		string bageName = GlobalData.CheckIfDistanceReward(GlobalData.scoreDistanceVal_ValTotal);
		SetBadge(bageName);
		
		bageName = GlobalData.CheckIfPickupReward(GlobalData.scorePickupVal_ValTotal);
		SetBadge(bageName);
		
		bageName = GlobalData.CheckIfKillReward(GlobalData.scoreKill_ValTotal);
		SetBadge(bageName);
		
		if(numBadgeGain >= maxBadgeGain) return;
		
		bageName = GlobalData.CheckINumBossReward(GlobalData.bossVal_ValTotal);
		SetBadge(bageName);
		if(numBadgeGain >= maxBadgeGain) return;
		
		bageName = GlobalData.CheckIWeaponReward(GlobalData.weaponVal_ValTotal);
		SetBadge(bageName);
		if(numBadgeGain >= maxBadgeGain) return;
		
		bageName = GlobalData.CheckIMagicReward(GlobalData.magicVal_ValTotal);
		SetBadge(bageName);
		if(numBadgeGain >= maxBadgeGain) return;
		
		bageName = GlobalData.CheckINumGamePlayedReward(GlobalData.timePlayedValTotal);
		SetBadge(bageName);
		if(numBadgeGain >= maxBadgeGain) return;
		
		bageName = GlobalData.CheckIBigScoreReward(GlobalData.scoreBestVal);
		SetBadge(bageName);
		if(numBadgeGain >= maxBadgeGain) return;
	}
	
	void SetBadge(string p_badgeName){
		// An empty or null name means that check awarded nothing.
		if(string.IsNullOrEmpty(p_badgeName)) return;
		
		
		AnalyticsManager.BadgeGained(p_badgeName);
		
		badgeListToShow.Add(p_badgeName);
		
		numBadgeGain ++;
	}
	
	/// <summary>
	/// badgeListToShow.Count equals numBadgeGain, so the chosen row must hold at least that many
	/// sprites. Each sprite is made transparent at once so AdaptBadgeLayout can fade it in, then
	/// swapped to the sprite whose name matches the badge.
	/// </summary>
	void SetBadge2(){
		
		for(int i =0; i <= badgeListToShow.Count-1; i++){
			badgeList_REF[i].DOFade(0, 0).SetUpdate(true);
			
			string bageName = badgeListToShow[i];
			
			print("numBadgeGain : " + numBadgeGain);
			print("badgeName : " + bageName);

			int spriteId = badgeList_REF[i].GetSpriteIdByName (   bageName );

			print("spriteId : " + spriteId);
			
			badgeList_REF[i].SetSprite(spriteId);
		}
		
	}
}
