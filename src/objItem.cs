/*
 * Drives one shop slot. Start caches the Count and Select children and the Info panel two levels
 * up, hides both children, then calls loadData. loadData resolves the item, and setInfo writes its
 * count. For UP items, loadData swaps ItemNo for the group's next-level item, or marks the slot as
 * maxed and not buyable. A click selects the slot, fills the Info panel and hands the slot to
 * Info's btnBuy. The other public handlers switch shop tabs or open the gacha prize screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class objItem : MonoBehaviour {
	
	/// <summary>
	/// loadData may overwrite this for UP items; zero or less marks an empty slot that loadData
	/// skips.
	/// </summary>
	public int ItemNo = 0;
	
	GameObject objCount;
	GameObject objSelect;
	bool isMax = false;
	Hashtable itemData = new Hashtable();
	
	GameObject objInfo;
	
	bool inStatus = true;
	
	/// <summary>
	/// Set false once an UP item has no next level; objBuyItem reads it through getStatus.
	/// </summary>
	bool buyStatus = true;
	
	void Start() {
		objCount = transform.FindChild("Count").gameObject;
		objSelect = transform.FindChild("Select").gameObject;
		
		// Requires a sibling named Info under the grandparent transform.
		objInfo = transform.parent.parent.FindChild("Info").gameObject;
		
		objCount.SetActive(false);
		objSelect.SetActive(false);
		
		loadData();
	}
	
	public void setInfo() {
		
		// Does nothing until itemData holds a Type. Types other than UP, USE and SHOP leave the
		// count at 0, which shows as an empty label.
		if(itemData.Contains("Type")) {
			
			int inCount = 0;
			
			switch(itemData["Type"].ToString()) {
				case "UP":
					// For a still-buyable UP item, itemData is the next level, so a Level of 4
					// shows 3, the current level. When maxed, itemData is already the current
					// level and is shown as is.
					inCount = int.Parse(itemData["Level"].ToString()) + (buyStatus ? -1 : 0);
					break;
				case "USE":
				case "SHOP":
					inCount = dataSystem.getInven(ItemNo);
					break;
			}
			
			if(!objCount.activeSelf) {
				objCount.SetActive(true);
			}
			// Counts of zero or less show nothing, and a maxed slot shows M instead of the number.
			objCount.GetComponent<UILabel>().text = inCount > 0 ? (!isMax ? inCount.ToString() : "M") : string.Empty;
			
		}
		
	}
	
	public void OnClick() {
		
		// inStatus blocks further clicks until WaitRequest finishes its one-second wait.
		if(inStatus) {
			
			inStatus = false;
			
			StartCoroutine("WaitRequest");
			
		}
		
	}
	
	
	public void OnActionPoint() {
		purchaseEnabled("shopActionPoint");
	}
	
	public void OnGold() {
		purchaseEnabled("shopGold");
	}
	
	public void OnCrystal() {
		purchaseEnabled("shopCrystal");
	}
	
	public void OnGacha() {
		
		Hashtable gachaData = dataSystem.getItemRefStats(dataSystem.useItemIdx_100);
		// The gacha cost is the Cash value of the item stats at dataSystem.useItemIdx_100.
		if(dataSystem.getCash() >= int.Parse(gachaData["Cash"].ToString())) {
			
			GameObject wrapBox = NGUITools.AddChild(GameObject.Find("UI Root/Camera/Anchor"), Resources.Load("WrapBox") as GameObject);
			wrapBox.GetComponent<plugWrapBox>().setText(
				gachaData["Name"].ToString(),
				gachaData["Summary"].ToString().Replace("\\r\\n", "\n") + "\n" + dataUtil.loadLocale("shop_locale", dataSystem.getOption("LANG"), 11),
				dataUtil.loadLocale("menu_locale", dataSystem.getOption("LANG"), 2),
				dataUtil.loadLocale("menu_locale", dataSystem.getOption("LANG"), 1)
			);
			// openGacha is located by name when the okay button fires.
			wrapBox.GetComponent<plugWrapBox>().setOkayEvent(new EventDelegate(this, "openGacha"));
			
		} else {
			
			// The shortfall; for example, 30 cash against a cost of 100 gives 70.
			int inNeedCrystal = Mathf.Abs(dataSystem.getCash() - int.Parse(gachaData["Cash"].ToString()));
			
			GameObject wrapBox = NGUITools.AddChild(GameObject.Find("UI Root/Camera/Anchor"), Resources.Load("WrapBox") as GameObject);
			wrapBox.GetComponent<plugWrapBox>().setText(
				dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 19),
				dataUtil.loadLocale("shop_locale", dataSystem.getOption("LANG"), 4, new string[] { inNeedCrystal.ToString() }) + "\n" + dataUtil.loadLocale("shop_locale", dataSystem.getOption("LANG"), 11),
				dataUtil.loadLocale("menu_locale", dataSystem.getOption("LANG"), 2),
				dataUtil.loadLocale("menu_locale", dataSystem.getOption("LANG"), 1)
			);
			// Accepting the shortfall message switches to the crystal tab.
			wrapBox.GetComponent<plugWrapBox>().setOkayEvent(new EventDelegate(this, "OnCrystal"));
		}
		
	}
	
	void openGacha() {
		NGUITools.AddChild(GameObject.Find("UI Root/Camera/Anchor"), Resources.Load("Shop/PrizeUI") as GameObject);
	}
	
	void purchaseEnabled(string colName) {
		
		// The chosen panel moves to y 0 and the other two to y 500.
		GameObject.Find("shopCrystal").transform.localPosition = new Vector3(0, colName == "shopCrystal" ? 0 : 500, 0);
		GameObject.Find("shopGold").transform.localPosition = new Vector3(0, colName == "shopGold" ? 0 : 500, 0);
		GameObject.Find("shopActionPoint").transform.localPosition = new Vector3(0, colName == "shopActionPoint" ? 0 : 500, 0);
		
		GameObject[] objSelect = GameObject.FindGameObjectsWithTag("Selected");
		foreach(GameObject tObj in objSelect) {
			tObj.SetActive(false);
		}
		
	}
	
	IEnumerator WaitRequest() {
		
		// Clears every active Selected-tagged object before this slot shows its own highlight.
		GameObject[] objSelect = GameObject.FindGameObjectsWithTag("Selected");
		foreach(GameObject tObj in objSelect) {
			tObj.SetActive(false);
		}
		
		// Empty slots still clear other selections but show no highlight.
		if(ItemNo > 0) {
			
			this.objSelect.SetActive(true);
		
		}
		
		// Reloading lets UP items reflect the character's latest stat level.
		loadData();
		
		if(itemData.Contains("Type")) {
			objInfo.GetComponent<objInfo>().setItemInfo(itemData);
		} else {
			objInfo.GetComponent<objInfo>().resetItemInfo();
		}
		
		// The buy button acts on whichever slot was clicked last, using its possibly rewritten
		// ItemNo.
		objInfo.transform.FindChild("btnBuy").gameObject.GetComponent<objBuyItem>().ItemNo = ItemNo;
		objInfo.transform.FindChild("btnBuy").gameObject.GetComponent<objBuyItem>().ItemObject = this.gameObject;
		
		// One-second cooldown before the slot accepts another click.
		yield return new WaitForSeconds(1);
		
		inStatus = true;
		
	}
	
	public void loadData() {
		if(ItemNo > 0) {
			
			if(dataSystem.checkItemStats(ItemNo)) {
				
				itemData = dataSystem.getItemRefStats(ItemNo);
				
				if(itemData["Type"].ToString() == "UP") {
					
					// The next level is Stat_<Group> plus 1; for example, Stat_2 of 3 looks up
					// group 2 at level 4.
					ItemNo = dataSystem.getItemGroupNumber(int.Parse(itemData["Group"].ToString()), int.Parse(dataSystem.getCharStats("Stat_" + itemData["Group"].ToString()))+1);
					
					// No item exists for the next level, so the slot is maxed and falls back to
					// the current level's item.
					if(ItemNo <= 0) {
						buyStatus = false;
						isMax = true;
						ItemNo = dataSystem.getItemGroupNumber(int.Parse(itemData["Group"].ToString()), int.Parse(dataSystem.getCharStats("Stat_" + itemData["Group"].ToString())));
					}
					
					// itemData is replaced only for a positive number; otherwise it keeps the base
					// item's data.
					if(ItemNo > 0) {
						itemData = dataSystem.getItemRefStats(ItemNo);
					}
					
				}
				
			}
			
			// Runs even when checkItemStats fails, using whatever itemData already holds.
			setInfo();
			
		}
	}
	
	public bool getStatus() {
		return buyStatus;
	}
	
}
