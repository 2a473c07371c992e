/*
 * Fills three gold shop rows with amount and price from item reference data, then buys gold for
 * the row the player taps. Each buy handler stores the chosen item id and starts
 * WaitPurchaseRequest. That coroutine checks the local Cash balance, posts the purchase, and on
 * success writes the returned Cash and Gold into user stats. inStatus lets only one purchase run
 * at a time and is set back to true on every exit path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using SimpleJSON;

/*******************************************
 * SkyDrop - 상점 - 골드 구매
 *******************************************/
public class buyGold : MonoBehaviour
{
	/// <summary>
	/// Item reference ids; entry i fills child "buyGold_(i+1)", and the three buy handlers read
	/// entries 0 to 2, so at least three are needed.
	/// </summary>
	public int[]	itemIdx;
	private int		buyItemIdx		= 0;
	/// <summary>
	/// True while no purchase request is running.
	/// </summary>
	private bool	inStatus		= true;
	
	private void Start()
	{
		for(int i=0;i<itemIdx.Length;i++)
		{
			Hashtable itemdata = dataSystem.getItemRefStats(itemIdx[i]);
			// A row whose lookup returns an empty table keeps its existing labels.
			if(itemdata.Count > 0) {
				transform.Find("buyGold_" + (i+1) + "/Value").GetComponent<UILabel>().text	= itemdata["AppValue1"].ToString();
				transform.Find("buyGold_" + (i+1) + "/Price").GetComponent<UILabel>().text	= itemdata["Cash"].ToString();
			}
		}
	}
	
	public void onClose() { transform.parent.gameObject.transform.localPosition	= new Vector3(0f, 500f, 0f); }
	public void buyGold_1() { if(inStatus) { inStatus = false; buyItemIdx = itemIdx[0]; StartCoroutine("WaitPurchaseRequest"); } }
	
	public void buyGold_2() { if(inStatus) { inStatus = false; buyItemIdx = itemIdx[1]; StartCoroutine("WaitPurchaseRequest"); } }
	
	public void buyGold_3() { if(inStatus) { inStatus = false; buyItemIdx = itemIdx[2]; StartCoroutine("WaitPurchaseRequest"); } }
	
	private IEnumerator WaitPurchaseRequest()
	{
		Hashtable itemdata	= dataSystem.getItemRefStats(buyItemIdx);
		
		// Local check before any request: with price 30 and cash 20 the message shows a shortfall
		// of 10 and nothing is sent.
		if(int.Parse(itemdata["Cash"].ToString()) > dataSystem.getCash()) {
			dataLog.systemMessage(dataUtil.loadLocale("shop_locale",dataSystem.getOption("LANG"),4,new string[] { (int.Parse(itemdata["Cash"].ToString()) - dataSystem.getCash()).ToString() }));
			inStatus = true;
			yield break;
		}
		
		Hashtable udata		= new Hashtable();
		udata.Add("USRCODE"	, dataSystem.getUserStats("USRCODE"));
		udata.Add("ID"		, buyItemIdx.ToString());
		
		WWW www				= SimpleWWW.ConnWWW.url("/purchase/gold/set",udata);
		yield return www;
		
		if(www.error != null || www.text == string.Empty) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),0));
			inStatus = true;
			yield break;
		}
		
		JSONNode data	= JSON.Parse(www.text);
		// Any status other than 1 is a rejection; an "ERROR CRYSTAL" reply reuses the shortfall
		// message with an empty amount.
		if(data[0].AsInt != 1) {
			if(data[1].Value == "ERROR CRYSTAL") dataLog.systemMessage(dataUtil.loadLocale("shop_locale",dataSystem.getOption("LANG"),4,new string[] { string.Empty }));
			else dataLog.systemMessage(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),1));
			inStatus = true;
			yield break;
		}
		
		// data[1] holds the new Cash value first, then Gold.
		dataSystem.setUserStats("Cash", data[1][0].Value);
		dataSystem.setUserStats("Gold", data[1][1].Value);
		
		inStatus = true;
	}
}
