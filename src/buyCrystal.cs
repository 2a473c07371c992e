/*
 * Sells crystals through Unibiller store purchases and then reports each completed purchase to the
 * game server. Start registers the biller callbacks and initialises the biller, and the four buy
 * buttons start a store purchase by catalogue index. onPurchased queues the bought item id. Update
 * polls that queue, and when it is idle and the queue is non-empty it runs one coroutine. The
 * coroutine posts every queued id, copies the returned Cash and Gold into the user stats, clears
 * the queue and loads the Start scene after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class buyCrystal : MonoBehaviour {
	
	private bool inStatus = true;

	/// <summary>
	/// Queue of purchased item ids, filled by onPurchased and emptied by WaitPurchaseRequest only
	/// after every post succeeds.
	/// </summary>
	private ArrayList inData = new ArrayList();
	
	void Start() {
		
		// Without the inventory resource no handlers are registered and the biller is never
		// initialised.
		if (Resources.Load("unibillInventory.json") == null) {
	        Debug.LogError("You must define your purchasable inventory within the inventory editor!");
	        return;
	    }
		
		Unibiller.onBillerReady 				+= onBillerReady;
	    Unibiller.onTransactionsRestored 		+= onTransactionsRestored;
	    Unibiller.onPurchaseCancelled 			+= onCancelled;
	    Unibiller.onPurchaseFailed 				+= onFailed;
	    Unibiller.onPurchaseCompleteEvent 		+= onPurchased;
		
	    Unibiller.Initialise();		
	}
	
	void Update() {
		// inStatus is set to false before the coroutine starts, so Update does not launch a second
		// one on later frames.
		if(inStatus == true && inData.Count > 0) {
			inStatus = false;
			StartCoroutine("WaitPurchaseRequest");
		}
	}
	
	public void onClose() {
		this.transform.parent.gameObject.transform.localPosition = new Vector3(0, 500, 0);
	}
	
	#region on-events
    void onBillerReady(UnibillState state) {
	}

    void onTransactionsRestored(bool success) {
    }

    void onCancelled(PurchasableItem item) {
    }

    void onFailed(PurchasableItem item) {
    }

    /// <summary>
    /// Only completed purchases are acted on; the other biller callbacks are empty.
    /// </summary>
    void onPurchased(PurchaseEvent e) {
        inData.Add(e.PurchasedItem.Id);
    }
    #endregion
	
	IEnumerator WaitPurchaseRequest() {
		
		foreach (string idx in inData) {
			Hashtable uData = new Hashtable();
			uData.Add("USRCODE", dataSystem.getUserStats("USRCODE"));
			uData.Add("ID", idx);
			
			WWW www = SimpleWWW.ConnWWW.url("/purchase/crystal/set", uData);
			yield return www;
		
			// A network error, an empty body or a status other than 1 shows a message and stops
			// the loop before the queue is cleared.
			if(www.error != null || www.text == string.Empty) {
				dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 3));
				yield break;
			}
	
			JSONNode data = JSON.Parse(www.text);
			if(data[0].AsInt != 1) {
				dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 3));
				yield break;
			}
			
			dataSystem.setUserStats("Cash", data[1][0].Value);
			dataSystem.setUserStats("Gold", data[1][1].Value);
		}
	
		inData.Clear();
		
		yield return new WaitForSeconds(1.0f);
		Application.LoadLevel("Start");
	}
	
	public void buyCrystal_100() {
		clearMessage();
		// Indexes 0 to 3 follow the order of the items in the biller's inventory.
		Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[0]);
	}
	
	public void buyCrystal_300() {
		clearMessage();
		Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[1]);
	}
	
	public void buyCrystal_500() {
		clearMessage();
		Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[2]);
	}
	
	public void buyCrystal_2000() {
		clearMessage();
		Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[3]);
	}
	
	private void putMessage(string n) {
	}
	
	private void clearMessage() {
		// The label is looked up by the name ___logMsg, and nothing happens if it is absent.
		if(GameObject.Find("___logMsg") != null) {
			GameObject.Find("___logMsg").GetComponent<UILabel>().text = string.Empty;
		}
	}
}
