/*
 * Keeps the run's score as pickup, kill and distance totals, each scaled by its own multiplier,
 * and shows their sum as a zero-padded counter that tweens toward the new total. Pickups and kills
 * also spawn a pooled popup, fade it in and out and then despawn it. The static methods go through
 * the single instance, so Awake must run before any AddPoint call. RESTART zeroes the totals and
 * stops the tween, and NC_AfterDeath hides the HUD.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class ScoreHUD : MonoBehaviour {

	public enum Type{pickup, kill, distance};

	public static ScoreHUD instance;
	public float speedTweenScore = 1f;
	public int numKill;
	public int numPickup;
	public static int totalPointToDisplay = 0;
	public static ScoreAddition _scoreAddition;
	public ScoreAddition scoreAddition_i;

	/// <summary>
	/// Reads and writes the instance's scoreAddition_i, so it refers to the most recently spawned
	/// popup.
	/// </summary>
	public static ScoreAddition scoreAddition
	{
		get
		{
			return instance.scoreAddition_i;
		}
		set
		{
			instance.scoreAddition_i = value;
		}

	}
	private static string addPointPrefabName = "scoreAddFX";
	private static string addPointPrefabPoolName = "scoreAddFX_Pool";
	public Transform tr;
	public   Transform scoreAdd_ref;
	public  Transform scoreAdd_ref_parent;
	public Vector3 scoreAdd_refPosition;
	public Vector3 scoreAdd_refScale;
	public float multiplicator_pickup = 10;
	public float multiplicator_kill = 0.1f;
	public float multiplicator_distance = 1;
	public int totalPoint;
	public int point_pickup;
	public int point_kill;
	public int point_distance;


	private tk2dTextMesh textMesh;

	/// <summary>
	/// Spawns a popup from the pool and places it under the parent of scoreAdd_ref, using the
	/// position and scale captured in Awake.
	/// </summary>
	static void SetScoreAddition()
	{
		instance.tr = PoolManager.Pools[addPointPrefabPoolName].Spawn(addPointPrefabName);
		scoreAddition = instance.tr.GetComponent<ScoreAddition>();
		scoreAddition.transform.parent = instance.scoreAdd_ref_parent;
		scoreAddition.transform.localPosition = instance.scoreAdd_refPosition;
		scoreAddition.transform.localScale = instance.scoreAdd_refScale;
	}

	public static  void AddPoint(int point, Type type = Type.pickup)
	{
		// Points are ignored once the player is dead.
		if(AppManager.player.isDead)
		{
			return;
		}
		int point_i = 0;
		switch(type)
		{
		case Type.pickup:
			instance.numPickup++;
			// Example: with multiplicator_pickup 10, a pickup worth 3 adds 30; with
			// multiplicator_kill 0.1, a kill worth 25 adds ceil(2.5) = 3.
			point_i = Mathf.CeilToInt(point * instance.multiplicator_pickup);
			instance.point_pickup += point_i;
			GlobalData.scorePickupVal++;
			SetScoreAddition();
			scoreAddition.SetText(point_i.ToString());
			instance.ShowGfx(scoreAddition.gameObject.GetComponent<tk2dSprite>());
			break;
		case Type.kill:
			instance.numKill++;
			point_i = Mathf.CeilToInt(point * instance.multiplicator_kill);
			instance.point_kill += point_i;
			GlobalData.scoreKillVal++;
			SetScoreAddition();
			scoreAddition.SetText(point_i.ToString());
			instance.ShowGfx(scoreAddition.gameObject.GetComponent<tk2dSprite>());
			break;
		case Type.distance:
			point_i = Mathf.CeilToInt(point * instance.multiplicator_distance);
			// Distance points get no popup, and the GlobalData distance value counts calls rather
			// than points.
			GlobalData.scoreDistanceVal++;
			instance.point_distance += point_i;
				break;
		}

		// The total is rebuilt from its three parts on every call, and GlobalData.scoreVal mirrors
		// it.
		GlobalData.scoreVal = instance.totalPoint = instance.point_distance + instance.point_kill  + instance.point_pickup;
		// Each call replaces the running tween on the shared counter, so a restart can stop it.
		if(scoreTween != null)
		{
			scoreTween.Kill();
		}
		// Tweens the shared displayed value from wherever it currently is to the new total over
		// speedTweenScore seconds, redrawing on every update.
		scoreTween = DOTween.To(()=> totalPointToDisplay, x => totalPointToDisplay = x, instance.totalPoint, instance.speedTweenScore).OnUpdate(UpdatePointDisplay);
	}
	static Tween scoreTween;
	static void UpdatePointDisplay()
	{
		// Pads with leading zeros to at least four digits, so 57 shows as 0057 and 12345 is left
		// unchanged.
		string text = string.Empty + totalPointToDisplay;
		while (text.Length < 4)
		{
			text = "0" + text;
		}
		instance.textMesh.text =  text;
	}
	void Awake () {
		instance = this;
		textMesh = GetComponent<tk2dTextMesh>();
		scoreAdd_refPosition = scoreAdd_ref.localPosition;
		scoreAdd_ref_parent = scoreAdd_ref.parent.transform;
		scoreAdd_refScale = scoreAdd_ref.localScale;
	}
	void Start () {
		GlobalEventManager.AddListener("RESTART", OnStart, this);
		GlobalEventManager.AddListener("NC_AfterDeath", OnAfterDeath, this);
	}
	public void OnDestroy()
	{
		GlobalEventManager.RemoveListenerOnDestroy("RESTART", OnStart, this);
		GlobalEventManager.RemoveListenerOnDestroy("NC_AfterDeath", OnAfterDeath, this);
		// The static display value outlives the instance, so it is zeroed and redrawn here.
		totalPointToDisplay = totalPoint = 0;
		totalPointToDisplay = 0;
		UpdatePointDisplay();
	}
	private void OnAfterDeath()
	{
		Cinematic.instance.HideHUD();
	}
	private void OnStart()
	{
		if(scoreTween != null)
		{
			scoreTween.Kill();
		}
		point_kill = 0;
		point_distance = 0;
		point_pickup = 0;
		totalPointToDisplay = totalPoint = 0;
		totalPointToDisplay = 0;
		UpdatePointDisplay();
		Debug.Log("Cinematic.instance : " + Cinematic.instance);
		Cinematic.instance.HideHUD();
	}
	private void ShowGfx(tk2dSprite target)
	{
		target.gameObject.SetActive(true);
		// Fades the popup in over 0.2 s, then out over about a second, and then returns it to the
		// pool.
		target.DOFade(1, 0.2f).OnComplete(()=>
		{
			HideGfx(target);
		});
	}

	private void HideGfx(tk2dSprite target)
	{
		target.DOFade(0, 0.99f)
		.OnComplete(()=>
				{
			HideGfxComplete(target);

		});
	}

	private void HideGfxComplete(tk2dSprite target)
	{
		PoolManager.Pools[addPointPrefabPoolName].Despawn(target.transform);
	}
}
