/*
 * Plays the gacha reveal and applies its result. Awake sets the scatter deadline and caches the
 * inBoxItem template. WaitRequest posts to /purchase/gacha/set; on success it shows the box,
 * scatters random icons until the deadline, then shows the prize sprite and name. It then stores
 * the returned cash, gold and action point values, rebuilds the inventory, refreshes the twelve
 * shop slots, and destroys itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class objPrize : MonoBehaviour {
	
	float itemCreateRunTime;
	/// <summary>
	/// The deadline is counted from Awake, so network time uses it up; a reply slower than
	/// itemCreateTime means no icons are scattered.
	/// </summary>
	public float itemCreateTime = 3;
	string[] itemCreateIndex = new string[] {"67", "68", "69", "79", "actionpoint", "gold"};
	/// <summary>
	/// Each entry is an "x,y" pair that is split and parsed at spawn time; for example, "-440,140"
	/// becomes x -440 and y 140.
	/// </summary>
	string[] itemCreatePosition = new string[] {"-440,-280", "-440,-140", "-440,0", "-440,140", "-440,280", "-220,-280", "-220,280", "0,-280", "0,280", "220,-280", "220,280", "440,-280", "440,-140", "440,0", "440,140", "440,280"};
	GameObject itemSample;
	
	void Awake() {
		dataSystem.setUserStats("USRLANG", dataSystem.getOption("LANG"));
		
		itemCreateRunTime = Time.time + itemCreateTime;
		itemSample = transform.FindChild("inBoxItem").gameObject;
	}
	
	void Start() {
	
		StartCoroutine("WaitRequest");
	
	}
	
	IEnumerator WaitRequest() {
		
		Hashtable udata = new Hashtable();
		udata.Add("USRCODE", dataSystem.getUserStats("USRCODE"));
		
		WWW www = SimpleWWW.ConnWWW.url("/purchase/gacha/set", udata);
		yield return www;
		
		if(www.error != null || www.text == string.Empty) {
			
			dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 0));
			
			yield break;
		}
		
		SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse(www.text);
		
		if(data[0].AsInt != 1) {
			// A crystal error passes an empty amount to the shop message; any other error shows a
			// general system message.
			if(data[1].Value == "ERROR CRYSTAL") {
				dataLog.systemMessage(dataUtil.loadLocale("shop_locale", dataSystem.getOption("LANG"), 4, new string[] { string.Empty }));
			} else {
				dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 1));
			}
			
			yield break;
		}
		
		
		transform.FindChild("Background").gameObject.SetActive(true);
		transform.FindChild("PrizeBox").gameObject.SetActive(true);
		
		yield return new WaitForSeconds(0.5f);
		
		while(Time.time < itemCreateRunTime) {
			
			// Random.Range with integer bounds excludes the upper bound, so every index of the
			// array can be picked.
			string[] coord = itemCreatePosition[UnityEngine.Random.Range(0, itemCreatePosition.Length)].Split(","[0]);
			
			GameObject item = NGUITools.AddChild(this.gameObject, itemSample);
			item.GetComponent<UISprite>().spriteName = "shop_item_" + itemCreateIndex[UnityEngine.Random.Range(0, itemCreateIndex.Length)];
			item.transform.localPosition = new Vector3(float.Parse(coord[0]), float.Parse(coord[1]), 0);
			// Sets the tween's start to the spawn point so the icon animates from where it
			// appears.
			item.GetComponent<TweenPosition>().from = new Vector3(float.Parse(coord[0]), float.Parse(coord[1]), 0);
			item.SetActive(true);
			
			yield return new WaitForSeconds(0.1f);
		}
		
		yield return new WaitForSeconds(3);
		
		
		string sprName = "shop_item_";
		// Prize ids 81 to 83 and 90 map to useItemIdx_1 to useItemIdx_4, 84 to 86 to actionpoint,
		// and 87 to 89 to gold; any other id leaves the bare prefix.
		switch(data[1][4].AsInt) {
			case 81:
				sprName += dataSystem.useItemIdx_1;
				break;
			case 82:
				sprName += dataSystem.useItemIdx_2;
				break;
			case 83:
				sprName += dataSystem.useItemIdx_3;
				break;
			case 90:
				sprName += dataSystem.useItemIdx_4;
				break;
			case 84:
			case 85:
			case 86:
				sprName += "actionpoint";
				break;
			case 87:
			case 88:
			case 89:
				sprName += "gold";
				break;
		}

		GameObject gainItemBox = transform.FindChild("PrizeItem").gameObject;
		gainItemBox.GetComponent<UISprite>().spriteName = sprName;
		gainItemBox.GetComponent<UISprite>().MakePixelPerfect();
		gainItemBox.SetActive(true);
		
		yield return new WaitForSeconds(1);
		
		Hashtable itemData = dataSystem.getItemRefStats(data[1][4].AsInt);
		
		gainItemBox.transform.FindChild("Label").GetComponent<UILabel>().text = itemData["Name"].ToString();
		
		// data[1] indices 0 to 3 hold the new cash, gold, action points and recharge seconds.
		dataSystem.setUserStats("Cash", data[1][0].Value);
		dataSystem.setUserStats("Gold", data[1][1].Value);
		dataSystem.setUserStats("ActionPoint", data[1][2].Value);
		dataSystem.setUserStats("ActionPointDate", data[1][3].Value);
		
		// The inventory is cleared, then refilled from the item-number-to-count object in
		// data[1][5].
		dataSystem.clearInven();
				
		foreach (KeyValuePair<string, SimpleJSON.JSONNode> Items in data[1][5].AsObject) {
			dataSystem.setInven(int.Parse(Items.Key), int.Parse((string)Items.Value));
		}
		
		int tmpPageNo = 1;
		while(tmpPageNo <= 12) {
			// Zero-pads the slot number, so 7 gives 07 and 12 stays 12; all of Item_01 to Item_12
			// must exist.
			string tmpItemPageNo = ((tmpPageNo < 10 ? "0" : string.Empty) + tmpPageNo);
			(transform.parent.FindChild("GamePanel/Page/PageUI/Items/Item_" + tmpItemPageNo)).GetComponent<objItem>().setInfo();
			tmpPageNo++;
		}
		
		yield return new WaitForSeconds(3.5f);
		
		// Destroys itself only after the prize has been displayed for 3.5 seconds.
		Destroy(this.gameObject);
		
	}

	
}
