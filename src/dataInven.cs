using UnityEngine;
using System.Collections;

using SimpleJSON;

public class dataInven : MonoBehaviour
{
	/// <summary>
	/// Buys c of item n for the shop slot itemObject: the price in cash or gold (cash first, as
	/// objInfo shows it) and the item's level are checked here, then the server is asked.
	/// </summary>
	public static void buyItem(int n, int c, GameObject itemObject)
	{
		Hashtable itemdata = dataSystem.getItemRefStats(n);
		int tPrice = int.Parse(itemdata["Cash"].ToString()) * c;
		int gPrice = int.Parse(itemdata["Price"].ToString()) * c;

		if(tPrice > 0 && tPrice > dataSystem.getCash()) {
			dataLog.systemMessage(dataUtil.loadLocale("shop_locale", dataSystem.getOption("LANG"), 4, new string[] { (tPrice - dataSystem.getCash()).ToString() }));
			return;
		}
		if(tPrice <= 0 && gPrice > dataSystem.getGold()) {
			dataLog.systemMessage(dataUtil.loadLocale("shop_locale", dataSystem.getOption("LANG"), 5, new string[] { (gPrice - dataSystem.getGold()).ToString() }));
			return;
		}
		if(int.Parse(itemdata["GainLevel"].ToString()) > int.Parse(dataSystem.getCharStats("Level"))) {
			dataLog.systemMessage(dataUtil.loadLocale("shop_locale", dataSystem.getOption("LANG"), 6, new string[] { itemdata["GainLevel"].ToString() }));
			return;
		}

		itemObject.GetComponent<objItem>().StartCoroutine(WaitPurchaseRequest(n, c, itemObject));
	}

	static IEnumerator WaitPurchaseRequest(int n, int c, GameObject itemObject)
	{
		Hashtable itemdata = dataSystem.getItemRefStats(n);

		Hashtable udata = new Hashtable();
		udata.Add("USRCODE", dataSystem.getUserStats("USRCODE"));
		udata.Add("ID", n.ToString());
		udata.Add("COUNT", c.ToString());

		WWW www = SimpleWWW.ConnWWW.url("/purchase/item/set", udata);
		yield return www;

		if(www.error != null || www.text == string.Empty) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 0));
			yield break;
		}

		JSONNode data = JSON.Parse(www.text);
		if(data[0].AsInt != 1) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 1));
			yield break;
		}

		int gold = dataSystem.getGold();
		dataSystem.setUserStats("Cash", data[1][0].Value);
		dataSystem.setUserStats("Gold", data[1][1].Value);

		switch(itemdata["Type"].ToString()) {
			case "USE":
			case "SHOP":
				dataSystem.setInven(n, c);
				break;
			case "UP":
				dataSystem.setCharStats("Stat_" + itemdata["Group"].ToString(), itemdata["Level"].ToString());
				break;
		}

		// Gold spent in the shop counts toward the play records.
		if(gold > dataSystem.getGold())
			dataSystem.setPlayInfo("PLAYUSEGOLD", (int.Parse(dataSystem.getPlayInfo("PLAYUSEGOLD")) + gold - dataSystem.getGold()).ToString());

		// The slot may move on to the next level of an upgrade; Info and the buy button follow it.
		objItem item = itemObject.GetComponent<objItem>();
		item.loadData();
		Transform info = itemObject.transform.parent.parent.FindChild("Info");
		info.GetComponent<objInfo>().setItemInfo(dataSystem.getItemRefStats(item.ItemNo));
		info.FindChild("btnBuy").GetComponent<objBuyItem>().ItemNo = item.ItemNo;
	}
}
