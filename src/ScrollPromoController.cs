/*
 * Builds a scroll list of promotions from XML held in GlobalData and loads their images one at a
 * time. When offline it shows altLeaderBoard and disables itself, and OnEnable toggles the loading
 * message. CreatePromoList runs once per instance: SetXmlVal reads the item nodes and sets
 * numItem, then one prefab clone per item is placed along scrollAxes and bound to its node by
 * CustomizeListObject. It then rewinds the shared cursor _indexItem and calls StartLoading, which
 * hands this controller to PromoCom and starts the first image load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;

public class ScrollPromoController : tk2dUIBaseDemoController {

  public enum Axes
  {
    XAxis,
    YAxis
  }
  public Axes scrollAxes = Axes.YAxis;


	public tk2dUILayout prefabItem;
	public tk2dUIScrollableArea_Ext manualScrollableArea;
  public GameObject altLeaderBoard;

	/// <summary>
	/// Replaced by the XML item count in SetXmlVal.
	/// </summary>
	public int numItem = 10;
	
	public tk2dUILayout lastListItem;
	int _indexItem = 0;

  public GameObject loadingMsg;

   public void Start()
   {
        if (!InternetUtils.isOnline)
        {
          altLeaderBoard.SetActive(true);
          this.gameObject.SetActive(false);
          loadingMsg.SetActive(false);
        }

        // Copies the static texture cache reference into an instance field; both then refer to the
        // same dictionary.
        if (ScrollPromoController.promoTexStorage != null)
        {
          promoTexStorageDebug = ScrollPromoController.promoTexStorage;
        }
   }

   /// <summary>
   /// The loading message is shown only while online and before the list has been built.
   /// </summary>
   public void OnEnable()
   {
        if (InternetUtils.isOnline)
        {
          if (!isCreated)
          loadingMsg.SetActive(true);

          altLeaderBoard.SetActive(false);
        }
        else{
          loadingMsg.SetActive(false);
        }
   }

   /// <summary>
   /// Binds the clone to item _indexItem. The image path is PromoCom.instance.filePath joined with
   /// the node's img text. Width and height come from the top-level xmlData, so every item gets the
   /// same size, and int.Parse throws if those texts aren't integers. The PromoScrollItem is kept
   /// at the same index for StartLoading. The cursor advances even without that component.
   /// </summary>
   void CustomizeListObject(Transform contentRoot)
   {

    if (contentRoot.GetComponent<PromoScrollItem>())
    {
      string imgFileName = PromoCom.instance.filePath + itemList[_indexItem].SelectSingleNode("img").InnerText;
      string linkUrl = itemList[_indexItem].SelectSingleNode("link").InnerText;
      string promoName = itemList[_indexItem].SelectSingleNode("name").InnerText;

      int imgWidth = int.Parse(xmlData.SelectSingleNode("width").InnerText);
      int imgHeight = int.Parse(xmlData.SelectSingleNode("height").InnerText);

      _promoScrollItemList[_indexItem] = contentRoot.GetComponent<PromoScrollItem>();
      _promoScrollItemList[_indexItem].InitItem(imgFileName, linkUrl , promoName, imgWidth, imgHeight);
    }


     _indexItem++;
   }


  /// <summary>
  /// Starts the image load for item _indexItem, then advances the cursor. Each call starts at most
  /// one load, so the rest of the list loads only through further calls. Once the cursor reaches
  /// numItem, PromoCom.isFirstTimeLoad is cleared; with zero items, the first call goes straight
  /// there.
  /// </summary>
  public void StartLoading()
  {
    PromoCom.instance.scrollCtrl = this;

    loadingMsg.SetActive(false);

    if (_indexItem < numItem)
    {

      if (_indexItem > 0)
      {
        loadingMsg.SetActive(false);
      }

      _promoScrollItemList[_indexItem].LoadImg(PromoCom.instance.OnLoadingImgCompleteCallback);
      _indexItem++;
    }

    else{
      PromoCom.isFirstTimeLoad = false;
    }

  }




  /// <summary>
  /// Set before any building, so later calls return early and the list is made once per instance.
  /// </summary>
  public bool isCreated = false;
  public void CreatePromoList()
  {
    if (!InternetUtils.isOnline)
    {
      altLeaderBoard.SetActive(true);
      this.gameObject.SetActive(false);
      loadingMsg.SetActive(false);
      return;
    }
    

    if (isCreated)
    { return; }

    altLeaderBoard.SetActive(false);
    this.gameObject.SetActive(true);


    isCreated = true;

    prefabItem.transform.parent = null;
    DoSetActive(prefabItem.transform, false);

    float position = 0;

    float size = 0;
    if (scrollAxes == Axes.XAxis)
    {
      size = prefabItem.GetMaxBounds().x - prefabItem.GetMinBounds().x;
    }

    else if (scrollAxes == Axes.YAxis)
    {
      size = prefabItem.GetMaxBounds().y - prefabItem.GetMinBounds().y;
    }


    // Must run before the array allocation and the loop, because it sets numItem and itemList and
    // resets _indexItem to 0 for CustomizeListObject.
    SetXmlVal();
    _promoScrollItemList = new PromoScrollItem[numItem];

    Debug.Log("numItem : " + numItem);
    Debug.Log("position : " + position);



    // A single item is shifted 0.72 units down from the start.
    if (numItem == 1)
    {
      position -= 0.72f;
    }

    for (int i = 0; i < numItem; ++i)
    {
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
    }
    
    lastListItem.transform.localPosition = scrollAxes == Axes.XAxis
      ? new Vector3(position, lastListItem.transform.localPosition.y)
      : new Vector3(lastListItem.transform.localPosition.x, position);

    if (scrollAxes == Axes.XAxis)
    {
      position += lastListItem.GetMaxBounds().x - lastListItem.GetMinBounds().x;
    }

    else if (scrollAxes == Axes.YAxis)
    {
      position -= lastListItem.GetMaxBounds().y - lastListItem.GetMinBounds().y;
    }
    
    manualScrollableArea.ContentLength = Mathf.Abs(position);

    // Building advanced the cursor to numItem, so it is rewound before the image loads walk the
    // same indices.
    _indexItem = 0;
    StartLoading();

  }


  public XmlNode xmlData;
  XmlNodeList itemList;

  /// <summary>
  /// If xmlData is null, the SelectSingleNode call throws and numItem ends at 0. CreatePromoList
  /// then builds no items, and StartLoading only clears the first-load flag.
  /// </summary>
  public void SetXmlVal()
  {
      Clear();

      xmlData = GlobalData.xmlPromoData;

      XmlNode promoNode;
      try{
           promoNode = xmlData.SelectSingleNode("promo");
      }
      catch(Exception){
           // No data yet: an empty list.
           numItem = 0;
           return;
      }
      
      itemList = XmlLoader.GetNodeList(promoNode, "item");

      numItem =  itemList.Count ;
  }

  void Clear()
  {
      _indexItem = 0;
  }



  /// <summary>
  /// Static, so every instance sees the same dictionary; this class only reads it.
  /// </summary>
  public static Dictionary<string, Texture2D> promoTexStorage;

   public static Dictionary<string, GameObject> promoGoStorage;

   public Dictionary<string, Texture2D> promoTexStorageDebug;

  PromoScrollItem[] _promoScrollItemList;



	/// <summary>
	/// Coroutine that appends numItem more clones after lastListItem, 0.2 seconds apart, updating
	/// the trailing item and ContentLength after each.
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



		for (int i = 0; i < numItem; ++i) {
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
				  manualScrollableArea.ContentLength = Mathf.Abs(position) + (lastListItem.GetMaxBounds().y - lastListItem.GetMinBounds().y);
      }

			yield return new WaitForSeconds(0.2f);
		}
	}
}
