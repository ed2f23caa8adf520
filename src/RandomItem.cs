/*
 * Activates one randomly chosen item and deactivates the rest, each time OnSpawned runs and once
 * in Start.
 */
using UnityEngine;

public class RandomItem : MonoBehaviour {

	public GameObject[] itemList;
	/////////////////////

	void OnSpawned () {
		
		// An empty list is filled once from the direct children, in order.
		if(itemList.Length == 0)
		{

			itemList = new GameObject[transform.childCount];
			int k = 0;
			foreach (Transform child in transform)
			{
				itemList[k] = child.gameObject;
				k++;
			}
		}

		//////////////////////
		int rand = UnityEngine.Random.Range(0,itemList.Length);
		for (int i = 0; i < itemList.Length; i++) {
			if(rand == i)
			{

				if(itemList[i] != null)
				{//activate the item
					itemList[i].SetActive(true);
				}
			}else
			{
				//desactivate all the rest
				if(itemList[i] != null)
				{
					itemList[i].SetActive(false);
				}
			}
		}
	}	

	void Start()
	{
		OnSpawned();
	}

}
