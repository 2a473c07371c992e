/*
 * Sells action points for in-game cash. Start fills each price row's Value and Price labels from
 * the item reference stats. Each of the three buy buttons picks an item id and starts one purchase
 * coroutine. The coroutine checks the local cash balance, posts the purchase to the server, and on
 * success copies the returned Cash, Gold, ActionPoint and ActionPointDate into the user stats. The
 * inStatus flag blocks a second purchase until the running one finishes, and every exit path of
 * the coroutine sets it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class buyActionPoint : MonoBehaviour {
	
	/// <summary>
	/// Item ids in the same order as the child rows buyActionPoint_1, _2 and _3; the buy buttons
	/// read indexes 0 to 2.
	/// </summary>
	public int[] itemIdx;
	
	private int buyItemIdx;
	private bool inStatus = true;

	
	void Start() {
		for(int i = 0; i < itemIdx.Length; i++) {
			Hashtable _itemStats = dataSystem.getItemRefStats(itemIdx[i]);
			// An empty stats table leaves that row's labels unchanged.
			if(_itemStats.Count > 0) {
				this.transform.Find("buyActionPoint_" + (i+1) + "/Value").GetComponent<UILabel>().text = _itemStats["AppValue1"].ToString();
				this.transform.Find("buyActionPoint_" + (i+1) + "/Price").GetComponent<UILabel>().text = _itemStats["Cash"].ToString();
			}
		}
	}
	
	/// <summary>
	/// Closing only moves the parent panel to local position (0, 500, 0); nothing is destroyed or
	/// deactivated.
	/// </summary>
	public void onClose() {
		this.transform.parent.gameObject.transform.localPosition = new Vector3(0, 500, 0);
	}
	
	public void buyActionPoint_1() {
		if(inStatus == true) {
			inStatus = false;
			
			buyItemIdx = itemIdx[0];
			StartCoroutine("WaitPurchaseRequest");
		}
	}
	
	public void buyActionPoint_2() {
		if(inStatus == true) {
			inStatus = false;
			
			buyItemIdx = itemIdx[1];
			StartCoroutine("WaitPurchaseRequest");
		}
	}
	
	public void buyActionPoint_3() {
		if(inStatus == true) {
			inStatus = false;
			
			buyItemIdx = itemIdx[2];
			StartCoroutine("WaitPurchaseRequest");
		}
	}
	
	IEnumerator WaitPurchaseRequest() {
		
		Hashtable _itemStats = dataSystem.getItemRefStats(buyItemIdx);
		
		// Price is checked against the local balance before any request is sent; for example, a
		// price of 50 with cash of 30 shows the shop message filled with the shortfall 20.
		if(int.Parse(_itemStats["Cash"].ToString()) > dataSystem.getCash()) {
			dataLog.systemMessage(dataUtil.loadLocale("shop_locale", dataSystem.getOption("LANG"), 4, new string[]{ (int.Parse(_itemStats["Cash"].ToString()) - dataSystem.getCash()).ToString() }));
			inStatus = true;
			yield break;
		}
		
		Hashtable uData = new Hashtable();
		uData.Add("USRCODE", dataSystem.getUserStats("USRCODE"));
		uData.Add("ID", buyItemIdx.ToString());
		
		WWW www = SimpleWWW.ConnWWW.url("/purchase/actionpoint/set", uData);
		yield return www;
	
		if(www.error != null || www.text == string.Empty) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 0));
			inStatus = true;
			yield break;
		}
		
		JSONNode data = JSON.Parse(www.text);
		// The first response element is a status where 1 means success; otherwise the second
		// element holds an error text.
		if(data[0].AsInt != 1) {
			if(data[1].Value == "ERROR CRYSTAL") {
				dataLog.systemMessage(dataUtil.loadLocale("shop_locale", dataSystem.getOption("LANG"), 4, new string[]{ string.Empty }));
			}
			else {
				dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 1));
			}
			inStatus = true;
			yield break;
		}
		
		// On success the second element is an array ordered Cash, Gold, ActionPoint,
		// ActionPointDate.
		dataSystem.setUserStats("Cash", data[1][0].Value);
		dataSystem.setUserStats("Gold", data[1][1].Value);
		dataSystem.setUserStats("ActionPoint", data[1][2].Value);
		dataSystem.setUserStats("ActionPointDate", data[1][3].Value);

		inStatus = true;
	}
}
