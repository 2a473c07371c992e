/*
 * Each frame reads the inventory count for ItemNumber and shows it on the itemCount child; a count
 * of 0 leaves the label unchanged.
 */
using UnityEngine;

public class objShopItem : MonoBehaviour {
	
	public int ItemNumber;
	public int ItemCount;
	
	// Update is called once per frame
	void Update () {
		if(ItemNumber > 0) {
			ItemCount = dataSystem.getInven (ItemNumber);
			if(ItemCount > 0) transform.FindChild("itemCount").GetComponent<textNumbering>().inputString = ItemCount.ToString();
		}
	}
	
}
