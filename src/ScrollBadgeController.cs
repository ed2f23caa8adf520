/*
 * Builds a tk2d scroll list of the badges the player has earned, two badges per row. Start first
 * collects earned badges from integer player prefs. If there are none, it shows altContent and
 * disables itself. Otherwise it clones the detached prefab row once per pair of badges, lays the
 * clones end to end along scrollAxes and fills each through CustomizeListObject. It then moves
 * lastListItem after them to set the scrollable content length. _indexItem is the shared cursor
 * into listOfBadgeGained, and each filled row advances it by two.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ScrollBadgeController : tk2dUIBaseDemoController {
	
  public enum Axes
  {
    XAxis,
    YAxis
    }

	public tk2dUILayout prefabItem;
	public tk2dUIScrollableArea_Ext manualScrollableArea;
	
	
	public tk2dUILayout lastListItem;
	int _indexItem = 0;
	[ReadOnlyAttribute][SerializeField] public int numItem_x2;
	public GameObject altContent;
 public Axes scrollAxes = Axes.YAxis;

	/// <summary>
	/// Stored pref value of each gained badge, index-aligned with listOfBadgeGained as both are
	/// filled together; it is recreated on each CreatelistOfBadgeGained call.
	/// </summary>
	List<int> intValList;
	/// <summary>
	/// Overwritten in Start with the number of gained badges, so the serialized 10 only matters
	/// before that.
	/// </summary>
	[ReadOnlyAttribute][SerializeField] public int numItem = 10;
	public float initY;


  /// <summary>
  /// Every badge that can be shown: pref key, flavour text and requirement text. The order here is
  /// the scan order before sorting. The keys are distinct, so the dictionary Add in
  /// CreatelistOfBadgeGained meets no duplicate within one pass.
  /// </summary>
  List<BadgeInfo> listOfBadgeToCheck = new List<BadgeInfo>
  {
    new BadgeInfo("badge_Boss_Bronze" , "\nDon't get\nused to it." , "Kill\n1 boss"),
    new BadgeInfo("badge_Boss_Silver" , "\nOn to the\nnext one." , "Kill\n3 bosses"),
    new BadgeInfo("badge_Boss_Gold" , "\nMediocre." , "Kill\n10 bosses"),
    new BadgeInfo("badge_Distance_Bronze" , "Beginner's\nstretch:\nDone", "Run\n1000 Yards"),
    new BadgeInfo("badge_Distance_Silver" , "And I would\n walk 5000 \nYards", "Run\n5000 Yards"),
    new BadgeInfo("badge_Distance_Gold" , "\nGoing The\nDistance", "Run\n20000 Yards"),
    new BadgeInfo("badge_Kills_Bronze" , "Okay,\nyou're not\nbad.", "Kill\n30 enemies"),
    new BadgeInfo("badge_Kills_Silver" , "\nJust getting\nloose." , "Kill\n100 enemies"),
    new BadgeInfo("badge_Kills_Gold" , "\nI am become\ndeath." , "Kill\n500 enemies"),
    new BadgeInfo("badge_Magic_Bronze" , "\nAll Tingly\nInside" , "Cast\n10 spells"),
    new BadgeInfo("badge_Magic_Silver" , "Klaatu\nBarada\nNecktie" , "Cast\n50 spells"),
    new BadgeInfo("badge_Magic_Gold" , "\nPositively\nMagical" , "Cast\n100 spells"),
    new BadgeInfo("badge_Score_Bronze" , "\nProfessional\nSoul Farmer" , "Score\n2000 points"),
    new BadgeInfo("badge_Score_Silver" , "\nNow, that's\nreal Nito." , "Score\n10000 points"),
    new BadgeInfo("badge_Score_Gold" , "You're\nGrossly\nIncandescent" , "Score\n50000 points"),
    new BadgeInfo("badge_Pickup_Bronze" , "\nOoooh,\nshiny" , "Get\n25 pickups"),
    new BadgeInfo("badge_Pickup_Silver" , "\nMOAR!" , "Get\n100 pickups"),
    new BadgeInfo("badge_Pickup_Gold" , "\nNever. Enough.\nLoot." , "Get\n500 pickups"),
    new BadgeInfo("badge_TimesPlayed_Bronze" , "Praise\nthe sun\n \\[T]/" , "Play\n10 games"),
    new BadgeInfo("badge_TimesPlayed_Silver" , "\nSOULS IS\nLIFE" , "Play\n50 games"),
    new BadgeInfo("badge_TimesPlayed_Gold" , "The real\nchallenge\nstarts now." , "Play\n100 games"),
    new BadgeInfo("badge_Weapons_Bronze" , "\nGittin Gud" , "Pickup\n10 weapons"),
    new BadgeInfo("badge_Weapons_Silver" , "A weapon\nfor every\nbuild" , "Pickup\n25 weapons"),
    new BadgeInfo("badge_Weapons_Gold" , "There is only\nthe Chaos\nZweihander" , "Pickup\n50 weapons"),
    };

  List<string> listOfBadgeGained = new List<string>();

  /// <summary>
  /// Maps a gained badge name to its BadgeInfo, so rows can fetch both texts after the name list
  /// has been reordered.
  /// </summary>
  Dictionary<string, BadgeInfo> listOfBadgeGained_dict = new Dictionary<string, BadgeInfo>();

  [Serializable]
  public class BadgeInfo
  {
    public string badgeName = string.Empty;
    public string textVal = string.Empty;
    public string textVal2 = string.Empty;
    
    public BadgeInfo(string p_badgeName, string p_textVal, string p_textVal2) 
    {
      this.badgeName = p_badgeName;
      this.textVal = p_textVal;
      this.textVal2 = p_textVal2;
   }
  }

  /// <summary>
  /// A badge counts as gained only when its int pref exists and is above zero; zero or negative
  /// values are skipped.
  /// </summary>
  void CreatelistOfBadgeGained()
  {
      intValList = new List<int>();

     for (int i = 0; i < listOfBadgeToCheck.Count; i++)
     {
         string badgeName = listOfBadgeToCheck[i].badgeName;

         if (AppManager.HasPlayerPref_int(badgeName))
         {
           int badge_val = AppManager.GetPlayerPref_int(badgeName);

           if (badge_val > 0)
           {
              listOfBadgeGained.Add(badgeName);
              intValList.Add(badge_val);
              listOfBadgeGained_dict.Add(listOfBadgeToCheck[i].badgeName, listOfBadgeToCheck[i]);
           }
         }
     }

     DebugTraceList(listOfBadgeGained);


     // SortByTick receives the names with their pref values at matching indices, which holds
     // because both lists are appended together above. Its returned list replaces
     // listOfBadgeGained.
     listOfBadgeGained = ArrayUtil.SortByTick(listOfBadgeGained , intValList);

     DebugTraceList(listOfBadgeGained);
     
  }


  void DebugTraceList(List<string> target)
  {
  }

/// <summary>
/// Fills one row from the shared cursor. Slot 1 gets badge _indexItem, and slot 2 gets the next
/// badge or is hidden when the list has run out. The cursor moves past both slots either way, so
/// row k reads badges 2k and 2k+1. With 5 badges, the third row shows badge 4 and hides slot 2
/// because 5 &lt; 5 fails. A root without BadgeBoxGroup still advances the cursor by one.
/// </summary>
void CustomizeListObject(Transform contentRoot)
{

 if (contentRoot.GetComponent<BadgeBoxGroup>()){
  BadgeBoxGroup script = contentRoot.GetComponent<BadgeBoxGroup>();

   script.Init1(listOfBadgeGained[_indexItem] , listOfBadgeGained_dict[listOfBadgeGained[_indexItem]].textVal , listOfBadgeGained_dict[listOfBadgeGained[_indexItem]].textVal2);

   _indexItem++;

   if (_indexItem < numItem)
   {
        script.Init2(listOfBadgeGained[_indexItem] , listOfBadgeGained_dict[listOfBadgeGained[_indexItem]].textVal , listOfBadgeGained_dict[listOfBadgeGained[_indexItem]].textVal2);
   }
   else{
        script.Hide2();
   }
 }
 _indexItem++;
}

  void Start()
  {
    CreatelistOfBadgeGained();

    // numItem is set only here, after the list is built, and CustomizeListObject uses it as the
    // end bound.
    numItem = listOfBadgeGained.Count;

    // With nothing earned, altContent is shown instead and this object is disabled, so no rows are
    // built.
    if (numItem == 0)
    {
       altContent.SetActive(true);
        this.gameObject.SetActive(false);
        return;
    }
    else{
       altContent.SetActive(false);
    }
    
    // Two badges per row, rounded up: 5 badges gives CeilToInt(2.5) = 3 rows.
    numItem_x2 = Mathf.CeilToInt(numItem / 2f) ;

    // The running position starts at the template's own local y.
    initY = prefabItem.transform.localPosition.y;

    // The template is detached and deactivated so it stays out of the content; each clone is
    // activated after it is placed.
    prefabItem.transform.parent = null;
    DoSetActive(prefabItem.transform, false);

    float position = initY;

    // Row size is the template's bounds extent on the scroll axis, and every clone is spaced by
    // this same amount.
    float size = 0;
    if (scrollAxes == Axes.XAxis)
    {
      size = prefabItem.GetMaxBounds().x - prefabItem.GetMinBounds().x;
    }

    else if (scrollAxes == Axes.YAxis)
    {
      size = prefabItem.GetMaxBounds().y - prefabItem.GetMinBounds().y;
    }

    for (int i = 0; i < numItem_x2; ++i)
    {
        tk2dUILayout layout = Instantiate(prefabItem);
        layout.transform.parent = manualScrollableArea.contentContainer.transform;

        if (scrollAxes == Axes.XAxis)
        {
            layout.transform.localPosition = new Vector3(position, 0, 0);
        }

        else if (scrollAxes == Axes.YAxis)
        {
            float extraVal = 0;
            // A single row on the Y axis is moved down by 0.8 units.
            if (numItem_x2 == 1)
            {
              extraVal = -0.8f;
            }

            layout.transform.localPosition = new Vector3 (0, position + extraVal, 0);
        }

        DoSetActive(layout.transform, true);


        CustomizeListObject(layout.transform);

        // Y lists grow downward, so position decreases; X lists grow rightward.
        if (scrollAxes == Axes.XAxis)
        {
            position += size;
        }

        else if (scrollAxes == Axes.YAxis)
        {
            position -= size;
        }
    }
    
    // The trailing item goes at the running position, along the scroll axis.
    lastListItem.transform.localPosition = scrollAxes == Axes.XAxis
      ? new Vector3(position, lastListItem.transform.localPosition.y)
      : new Vector3(lastListItem.transform.localPosition.x, position);
    // After the trailing item's extent is added, |position| is the content length. Example: initY
    // 0, row height 2 and 3 rows give -6, and a trailing item 1 tall gives -7, so ContentLength is
    // 7.
    if (scrollAxes == Axes.XAxis)
    {
      position += lastListItem.GetMaxBounds().x - lastListItem.GetMinBounds().x;
    }

    else if (scrollAxes == Axes.YAxis)
    {
      position -= lastListItem.GetMaxBounds().y - lastListItem.GetMinBounds().y;
    }

    manualScrollableArea.ContentLength = Mathf.Abs(position);
  }

	

	/// <summary>
	/// Coroutine that appends 1 to 4 more rows after lastListItem's current spot, one every 0.2
	/// seconds; Random.Range with ints excludes the upper bound. After each row it moves
	/// lastListItem and updates ContentLength, so scrolling covers what exists so far. Rows are
	/// filled from wherever _indexItem currently stands.
	/// </summary>
	IEnumerator AddSomeItemsManual() {
		float position;
		float size;
    if (scrollAxes == Axes.XAxis)
    {
        position = lastListItem.transform.localPosition.x;
        size = prefabItem.GetMaxBounds().x - prefabItem.GetMinBounds().x;
    }
    else
    {
        position = lastListItem.transform.localPosition.y;
        size = prefabItem.GetMaxBounds().y - prefabItem.GetMinBounds().y;
    }

		int numToAdd = UnityEngine.Random.Range(1, 5);
		for (int i = 0; i < numToAdd; ++i) {
				tk2dUILayout layout = Instantiate(prefabItem);
				layout.transform.parent = manualScrollableArea.contentContainer.transform;
				

      if (scrollAxes == Axes.XAxis)
      {
				layout.transform.localPosition = new Vector3(position, 0, 0);
      }
      else if (scrollAxes == Axes.YAxis)
      {
				layout.transform.localPosition = new Vector3(0, position, 0);
      }

				DoSetActive(layout.transform, true);


        CustomizeListObject(layout.transform);

      if (scrollAxes == Axes.XAxis)
      {
				position += size;
      }
      else if (scrollAxes == Axes.YAxis)
      {
				position -= size;
      }

      if (scrollAxes == Axes.XAxis)
      {
				  lastListItem.transform.localPosition = new Vector3(position, lastListItem.transform.localPosition.y, 0);
				  manualScrollableArea.ContentLength = position + (lastListItem.GetMaxBounds().x - lastListItem.GetMinBounds().x);
      }
      else if (scrollAxes == Axes.YAxis)
      {
				  lastListItem.transform.localPosition = new Vector3(lastListItem.transform.localPosition.x ,position , 0);
				  // On Y the position is negative, hence Abs before the trailing item's height is
				  // added.
				  manualScrollableArea.ContentLength = Mathf.Abs(position) + (lastListItem.GetMaxBounds().y - lastListItem.GetMinBounds().y);
      }

			yield return new WaitForSeconds(0.2f);
		}
	}
}
