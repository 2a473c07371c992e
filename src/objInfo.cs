/*
 * Fills the item detail panel from an item Hashtable. setItemInfo first calls resetItemInfo, so
 * any field it skips keeps blank text, and the price and level rows stay hidden. The price uses
 * Cash when positive and otherwise Price, and turns red when the player holds less of that
 * currency. The level row appears only above 1 and turns red above the character's Level.
 */
using UnityEngine;
using System.Collections;
using System;

public class objInfo : MonoBehaviour {
	
	public GameObject ItemPay;
	public GameObject ItemLevel;
	public GameObject ItemSummary;
	public GameObject ItemName;
	
	public void setItemInfo(Hashtable data) {
		resetItemInfo();
		if((string)data["ItemName"] != string.Empty) {
			setItemName(data["Name"].ToString());
		}
		if((string)data["ItemSummary"] != string.Empty) {
			setItemSummary(data["Summary"].ToString());
		}
		int tPrice = int.Parse(data["Cash"].ToString());
		int GPrice = int.Parse(data["Price"].ToString());
		if(tPrice > 0 || GPrice > 0) {
			// Example: Cash 0 and Price 500 show 500 with the paytype_gold sprite; a Cash of 20
			// would be shown as cash regardless of Price.
			setItemPay((tPrice > 0 ? tPrice : GPrice), tPrice > 0 ? "cash" : "gold");
		}
		setItemLevel(int.Parse(data["GainLevel"].ToString()));
	}
	
	public void resetItemInfo() {
		setItemName(" ");
		setItemSummary(" ");
		setItemPay(0, "gold");
		setItemLevel(0);
	}
	
	void setItemName(string inText) {
		ItemName.GetComponent<UILabel>().text = string.Empty + inText + " ";
	}
	
	void setItemSummary(string inText) {
		// Turns literal backslash-n sequences from the data into real line breaks.
		ItemSummary.GetComponent<UILabel>().text = inText.Replace("\\n", "\n");
	}
	
	void setItemPay(int inText, string inType) {
		if(inText > 0) {
			// The label's parent carries the currency sprite and is hidden when the amount is zero
			// or less.
			ItemPay.transform.parent.gameObject.SetActive(true);
			ItemPay.GetComponent<UILabel>().text = inText.ToString();
			ItemPay.GetComponent<UILabel>().color = (inText > (inType == "cash" ? dataSystem.getCash() : dataSystem.getGold()) ? Color.red : Color.yellow);
			ItemPay.transform.parent.GetComponent<UISprite>().spriteName = "paytype_" + inType;
		} else {
			ItemPay.transform.parent.gameObject.SetActive(false);
		}
	}
	
	void setItemLevel(int inText) {
		if(inText > 1) {
			ItemLevel.transform.parent.gameObject.SetActive(true);
			ItemLevel.GetComponent<UILabel>().text = inText.ToString();
			// The character's Level stat must parse as an integer, or int.Parse throws.
			ItemLevel.GetComponent<UILabel>().color = (inText > int.Parse(dataSystem.getCharStats("Level")) ? Color.red : Color.yellow);
		} else {
			ItemLevel.transform.parent.gameObject.SetActive(false);
		}
	}
	
}
