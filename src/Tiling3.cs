/*
 * Builds an endless row of ground tiles. Each tile measures its sprite width in world and screen
 * units between two child marker points, then polls every checkFrenquency seconds. When its right
 * edge comes onto the screen, it spawns a right neighbour from the parent GroundFactory at its end
 * point and links the two tiles. Once it has moved far enough off screen, it unlinks itself from
 * its neighbours and is despawned back to the pool. The screen width used for these tests is
 * recomputed whenever ZoomFactorManager's zoom changes.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using Psyark.Easylogic;
using Pixelplacement;
using DG.Tweening;
using Sirenix.OdinInspector;

using System.Collections.Generic;




[RequireComponent(typeof(tk2dSprite))]
public class Tiling3 : MonoBehaviour {


	[ReadOnly]
	[SerializeField]
	private string prefabName = "";


	Transform startPoint;
	Transform endPoint;
	
	public float width2D = 0;
	public float width3D = 0;
	public float startPoint2D_X = 0;
	public float endPoint2D_X = 0;
	
	public GameObject rightGround = null;
	public GameObject leftGround = null;
	
	public float spriteWidth = 0f;
	private tk2dSprite sRenderer;

	
	public float screenWidth2 = 0;
	private float screenWidthMultiplicator = 1.2f;
	
	[SerializeField]
	private Transform myPrefab;
	[SerializeField]
	private GroundFactory groundFactory;
	[SerializeField]
	private LayerMask m_WhatIsGround;

	public PathologicalGames.SpawnPool poolref;
	
	[SerializeField]
	[ReadOnly]
	private float checkFrenquency = 0.2f;

	public int prefabIndex;

	public string _WhatIsGroundStr;
	
	private float screenWidth2_temp;
	
	[SerializeField]
	[ReadOnly]
	private float dist_2D = 0;
	[SerializeField]
	[ReadOnly]
	private float dist_3D = 0;

	/// <summary>
	/// Starts at -1 so the first Check with a zoom manager present computes screenWidth2 and
	/// remeasures the tile.
	/// </summary>
	private float zoomFactor_prev = -1;

	/// <summary>
	/// Runs after Awake, so the tile is already measured; the factory lookup here is needed before
	/// GetPrefabIndex and any spawning.
	/// </summary>
	void Start(){
		
		groundFactory = GetComponentInParent<GroundFactory>();
		
		PreRuntimePoolItem prerun = GetComponent<PreRuntimePoolItem>();
		
		if(prerun != null){
			prefabName = prerun.prefabName;
			prefabIndex = GetPrefabIndex();
		}	
		else{
			prefabName = "autoName";
		}
	}
	
	void Awake(){


		if (AppManager.gameCam == null)
			return;

		startPoint	= new GameObject("startPoint").transform;
		endPoint	= new GameObject("endPoint").transform;
		startPoint.transform.parent = this.transform;
		endPoint.transform.parent = this.transform;
		endPoint.localPosition = startPoint.localPosition = Vector3.zero;
		sRenderer = GetComponent<tk2dSprite>();
		Invoke ("Rename", 1);
		
		SetWidthValue ();
		
	}

	/// <summary>
	/// Looks the name up in the factory's current prefab group; an unknown name maps to index 0.
	/// </summary>
	int GetPrefabIndex()
	{
		string[] list = groundFactory.prefabGroupList[groundFactory.indexPrefabGroup].prefabNameList;
		
		for(int i = 0; i < list.Length; i ++){
			if(prefabName == list[i]){
				return i;
			}
		}
		
		return 0;
		
	}
	
	/// <summary>
	/// The end marker is placed one sprite width to the right of the start, and both markers are
	/// projected to screen x. UpadteScreenXpoint then reuses width2D, so only the start needs
	/// projecting on each check.
	/// </summary>
	void SetWidthValue(){
		spriteWidth = sRenderer.GetBounds().size.x;
		
		endPoint.localPosition = new Vector3 (startPoint.localPosition.x + spriteWidth, 0, 0);
		
		startPoint2D_X = AppManager.gameCam.WorldToScreenPoint(startPoint.position).x;
		endPoint2D_X 	= AppManager.gameCam.WorldToScreenPoint(endPoint.position).x;
		
		width2D = endPoint2D_X - startPoint2D_X;
		width3D = endPoint.position.x - startPoint.position.x;
		
		

	}
	
	void Rename(){
	}
	
	public void OnEnable(){
		if (AppManager.gameCam == null)
			return;

		StartCoroutine("Update2");
	}
	
	
	public void OnDisable(){
		StopAllCoroutines();
	}
	
	IEnumerator Update2(){
		while(true){
			
		
			yield return new WaitForSeconds(checkFrenquency);
			Check();
			
			
		}
	}
	
	
	/// <summary>
	/// A tile with both neighbours set has nothing to add and is not removed here.
	/// </summary>
	void Check(){
		
		// Prevent erronous condition which will happen while we're destroying current ground
		if(rightGround != null && leftGround != null)return;



		if(ZoomFactorManager.instance!=null && zoomFactor_prev != ZoomFactorManager.instance.zoomFactor){


			screenWidth2_temp = Screen.width*screenWidthMultiplicator;
			// For example, Screen.width 1000 gives 1200 px at zoom 1 and 1800 px at zoom 0.5, so a
			// lower zoom factor widens the area the tiles must cover.
			screenWidth2 = screenWidth2_temp * (2 - ZoomFactorManager.instance.zoomFactor);


			zoomFactor_prev = ZoomFactorManager.instance.zoomFactor;



			SetWidthValue();
		}
		
		
		
		UpadteScreenXpoint();
		
		if(startPoint2D_X < 0 && endPoint2D_X > screenWidth2){
			// Prevent erronous condition which will happen while we're destroying current ground
			return;
		}
		
		
		float out_factor = 2.5f;
		
		// The despawn margins are uneven: the tile must be 250 px past the left edge, but only 2.5
		// px past screenWidth2 on the right.
		if(endPoint2D_X < 0-out_factor*100 ||  startPoint2D_X > screenWidth2+out_factor)
		{
			
			// Neighbours drop their links first, so they spawn a replacement later instead of
			// keeping a reference to a pooled object.
			if(rightGround!=null)rightGround.GetComponent<Tiling3>().leftGround=null;
			if(leftGround!=null)leftGround.GetComponent<Tiling3>().rightGround=null;
			
			rightGround = null;
			// Without a pool reference, the factory's single-argument despawn is used.
			if(poolref == null){
				
				groundFactory.Despawn(transform); 
				
			}else{
				
				groundFactory.Despawn(poolref, transform); 
			}
			
			return;
		}
		
		
		float in_factor = 2;
		
		// Spawns the next tile once the right edge is more than 2 px inside screenWidth2.
		if(endPoint2D_X < screenWidth2 - in_factor){
			
			CreateRightGround();
			
		}
	}


	/// <summary>
	/// Takes the world x of the screen's bottom-left corner, subtracts this tile's local x and its
	/// width3D, then adds 0.5.
	/// </summary>
	public float Get3D_DistForNextGroundRightSpawn(){

		float extraDist = 0.5f;

		dist_3D =  (AppManager.gameCam.ScreenToWorldPoint(new Vector3(0, 0, 0)).x - transform.localPosition.x) - width3D + extraDist ;

		return dist_3D;
	}
	
	
	GameObject Getinstance(){
		return groundFactory.Spawn (prefabName , prefabIndex);
	}
	
	
	/// <summary>
	/// Placing the new tile at endPoint lines the two up edge to edge. The new tile also records
	/// the factory pool so it can later be despawned into it, and becomes the factory's
	/// latestTileRight.
	/// </summary>
	void CreateRightGround(){
		if(rightGround !=null)return;
		
		rightGround	= Getinstance();
		
		rightGround.transform.parent	= transform.parent;
		
		rightGround.transform.position	= endPoint.position;
		
	 
		
		Tiling3 tile = rightGround.GetComponent<Tiling3>();
		tile.leftGround = gameObject;
		tile.poolref = groundFactory.GetPool();
		 
		
		if(groundFactory){
			groundFactory.latestTileRight= rightGround.GetComponent<Tiling3>();
		}
	}
	
	/// <summary>
	/// Mirrors CreateRightGround, but places the new tile one of its own widths to the left of
	/// startPoint, keeping this tile's y and z.
	/// </summary>
	void CreateLeftGround(){
		if(leftGround != null)return;
		
		 
		leftGround	= Getinstance();
		
		leftGround.transform.parent	= transform.parent;
		
		Tiling3 tile = leftGround.GetComponent<Tiling3>();
		tile.rightGround = gameObject;
		tile.poolref = groundFactory.GetPool();		
		
		leftGround.transform.position	= new Vector3(startPoint.position.x - tile.width3D, transform.position.y, transform.position.z);
	}
	
	
	void UpadteScreenXpoint(){
		startPoint2D_X 	= AppManager.gameCam.WorldToScreenPoint(startPoint.position).x;
		endPoint2D_X		= startPoint2D_X	+ width2D;
	}
	
	
}
