/*
 * Builds and fills a scrolling leaderboard from the XML held in GlobalData. CreateLeaderBoard
 * first checks connectivity, and when offline it shows the alternative board and hides this one.
 * Otherwise, on its first call it clones the prefab into a fixed pool of numItem rows laid along
 * the chosen axis and sizes the scroll content. Each call then refills the rows in order from the
 * XML items and reveals them one by one. OnEnable shows a loading message that Clear hides once
 * filling starts, and OnDisable hides the pooled rows so the reveal can play again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class LoaderBoardScrollerController : tk2dUIBaseDemoController
{
    public enum Axes {
        XAxis,
        YAxis
    }
    public tk2dUILayout prefabItem;
    public tk2dUIScrollableArea_Ext manualScrollableArea;
    public tk2dUILayout lastListItem;

    public Axes scrollAxes = Axes.YAxis;
    
    /// <summary>
    /// Running index into itemList, shared by CustomizeListObject and every loop that calls it;
    /// Clear resets it to 0 so a refill starts with the first XML item.
    /// </summary>
    private int _indexItem = 0;

    public XmlNode xmlData;

    private XmlNodeList itemList;

	/// <summary>
	/// Guards the one-time pool construction; later CreateLeaderBoard calls reuse the same rows and
	/// only refill them.
	/// </summary>
	public bool isCreated = false;

    public int numItem = 10;

    /// <summary>
    /// Allocated only in CreateLeaderBoard, so FeedLeaderBoard and ShowItem need that call to have
    /// run first; OnDisable checks for null for this reason.
    /// </summary>
    private tk2dUILayout[] tk2dUILayoutList;

    public GameObject altLeaderBoard;
	public GameObject loadingMsg;
    // --------------------- BASE SCROLL METHODS ---------------------
    public void Awake()
    {
        // The prefab serves only as a template, so it is hidden from the start.
        DoSetActive(prefabItem.transform, false);
    }
	
	public void Start()
	{
	    if (!InternetUtils.isOnline)
		{
			altLeaderBoard.SetActive(true);
			this.gameObject.SetActive(false);
			loadingMsg.SetActive(false);
		}
	}
	public void OnEnable()
	{
		if (InternetUtils.isOnline)
		{
			loadingMsg.SetActive(true);
			altLeaderBoard.SetActive(false);
		}
		else
		{
			loadingMsg.SetActive(false);
		}
	}
    private void CustomizeListObject(Transform contentRoot)
    {
        // Hides the row; ShowItem makes it visible later.
        DoSetActive(contentRoot, false);

        // Rows past the XML's items are left empty.
        if (contentRoot.GetComponent<LeaderBoardScrollItem>() && this._indexItem < this.itemList.Count)
        {
            // Assumes each item has name and numeric score nodes; otherwise int.Parse throws.
            string _name = this.itemList[this._indexItem].SelectSingleNode("name").InnerText;
            string _score = itemList [this._indexItem].SelectSingleNode ("score").InnerText;
            // The place is the 1-based index, so the first XML item is shown as place 1.
            contentRoot.GetComponent<LeaderBoardScrollItem>().InitItem(this._indexItem + 1, _name, int.Parse(_score));
        }


        this._indexItem++;
    }
     
	IEnumerator ShowItem()
	{
        // Reveals the pooled rows in index order with a pause between each one.
        for (int i = 0; i < this.numItem; i++)
        {
            DoSetActive(this.tk2dUILayoutList[i].transform, true);
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.1f));
        }
	}
	
    public void OnDisable()
    {
        if (this.tk2dUILayoutList != null)
        {
            for (int i = 0; i < this.numItem; i++)
            {
                DoSetActive(this.tk2dUILayoutList[i].transform, false);
            }
        }
    }
    void Clear()
    {
		loadingMsg.SetActive(false);
        this._indexItem = 0;
    }
	public void CreateLeaderBoard()
	{
        if (!InternetUtils.isOnline)
        {
            altLeaderBoard.SetActive(true);
            this.gameObject.SetActive(false);
            return;
        }
        else
        {
            altLeaderBoard.SetActive(false);
            this.gameObject.SetActive(true);
        }
        Clear();
        if (!isCreated)
        {
            isCreated = true;
            tk2dUILayoutList = new tk2dUILayout[this.numItem];
            // Detached from its parent so the template stays outside the scroll content that
            // receives the clones.
            prefabItem.transform.parent = null;
            DoSetActive(prefabItem.transform, false);
            float position = 0.0f;
            // The row pitch is the prefab's layout bounds along the scroll axis; the x value set
            // here is replaced when the axis is Y.
            float size = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).x;
            if (scrollAxes == Axes.XAxis)
            {
                size = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).x;
            }
            else if (scrollAxes == Axes.YAxis)
            {
                size = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).y;
            }
            for (int i = 0; i < numItem; ++i)
            {
                tk2dUILayout item = Instantiate<tk2dUILayout>(this.prefabItem);
                tk2dUILayoutList[i] = item;
                item.transform.parent = this.manualScrollableArea.contentContainer.transform;
                if (scrollAxes == Axes.XAxis)
                {
                    item.transform.localPosition = new Vector3(position, 0.0f, 0.0f);
                }
                else if (scrollAxes == Axes.YAxis)
                {
                    item.transform.localPosition = new Vector3(0.0f, position, 0.0f);
                }
                DoSetActive(item.transform, false);
                if (scrollAxes == Axes.XAxis)
                {
                    position += size;
                }
                else if (scrollAxes == Axes.YAxis)
                {
                    // Y rows stack downward from 0. With size 0.5 and 10 rows they sit at 0, -0.5
                    // … -4.5, and position ends at -5.
                    position -= size;
                }
            }
            lastListItem.transform.localPosition = scrollAxes == Axes.XAxis
                ? new Vector3(position, lastListItem.transform.localPosition.y, 0.0f)
                : new Vector3(lastListItem.transform.localPosition.x, position, 0.0f);
            if (scrollAxes == Axes.XAxis)
            {
                position += (lastListItem.GetMaxBounds() - lastListItem.GetMinBounds()).x;
            }
            else if (scrollAxes == Axes.YAxis)
            {
                position -= (lastListItem.GetMaxBounds() - lastListItem.GetMinBounds()).y;
            }
            // The content length is the distance covered; continuing the example, a last item 1
            // high moves position to -6, so the length is 6.
            this.manualScrollableArea.ContentLength = Mathf.Abs(position);
        }
        FeedLeaderBoard();
        // The reveal starts after the feed, so rows appear already holding their text.
        StartCoroutine("ShowItem");

	}
    public void FeedLeaderBoard()
    {
        Clear();
        xmlData = GlobalData.xmlLeaderboardData;
        // This whole-document search only logs; the row data comes from the relative "leaderboard"
        // child lookup below.
        if (xmlData.SelectSingleNode ("//leaderboard") == null)
        {
            Debug.Log ("ZZZZZZZZZZZZZZZZZZZZZZZZ NULL");
        }
        Debug.Log ("xmlData : " + xmlData);
        Debug.Log ("xmlData 2 : " + xmlData.SelectSingleNode ("leaderboard"));
        XmlNode leaderBoard = xmlData.SelectSingleNode ("leaderboard");
        itemList = XmlLoader.GetNodeList(leaderBoard, "item");
        // Exactly numItem rows are customised however many items the XML holds, and _indexItem
        // climbs past the item count for the extra rows.
        for (int i = 0; i < numItem; i++)
        {
            CustomizeListObject(tk2dUILayoutList[i].transform);
        }
    }

    /// <summary>
    /// Appends extra rows after lastListItem, outside the pool. Each new row takes the next XML
    /// item through the shared _indexItem, and lastListItem and the content length are moved after
    /// each one.
    /// </summary>
    IEnumerator AddSomeItemsManual() // this uses coroutines to delay the loading, but for single appends this really isn't necessary
    {
        // grab last item's position and use it to template the new one
        float position;
        float size;
        if (scrollAxes == Axes.XAxis)
        {
            position = lastListItem.transform.localPosition.x;
            size = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).x;
        }
        else
        {
            position = lastListItem.transform.localPosition.y;
            size = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).y;
        }
        // add 1 - 4 items onto the list
        int numToAdd = Random.Range(1, 5);
        for (int i = 0; i < numToAdd; ++i)
        {
            // clone the template, parent it, offset it and update it's name
            tk2dUILayout item = Instantiate<tk2dUILayout>(this.prefabItem);
            item.transform.parent = this.manualScrollableArea.contentContainer.transform;
            if (scrollAxes == Axes.XAxis)
            {
                item.transform.localPosition = new Vector3(position, 0.0f, 0.0f);
            }
            else if (scrollAxes == Axes.YAxis)
            {
                item.transform.localPosition = new Vector3(0.0f, position, 0.0f);
            }
            DoSetActive(item.transform, true);
            // update layout
            CustomizeListObject(item.transform);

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
                // reposition the last item
                lastListItem.transform.localPosition = new Vector3(position, lastListItem.transform.localPosition.y, 0.0f);
                // adjust length to reflect new sizes
                this.manualScrollableArea.ContentLength = position + (lastListItem.GetMaxBounds() - lastListItem.GetMinBounds()).x;
            }
            else if (scrollAxes == Axes.YAxis)
            {
                // reposition the last item
                lastListItem.transform.localPosition = new Vector3(lastListItem.transform.localPosition.x, position, 0.0f);
                // adjust length to reflect new sizes
                this.manualScrollableArea.ContentLength = Mathf.Abs(position) + (lastListItem.GetMaxBounds() - lastListItem.GetMinBounds()).y;
            }
            // WaitForSeconds uses scaled time, so appending stalls while Time.timeScale is zero.
            yield return new WaitForSeconds(0.2f);
        }
    }

}
