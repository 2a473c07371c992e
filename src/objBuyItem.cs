/*
 * Buy button action: for a positive ItemNo whose objItem still reports a buyable status, it asks
 * dataInven to buy one unit; otherwise it shows one of two localized shop messages.
 */
using UnityEngine;

public class objBuyItem : MonoBehaviour {
	
	public GameObject ItemObject;
	public int ItemNo;
	
	public void buyItem() {
		if(ItemNo > 0) {
			if(ItemObject.GetComponent<objItem>().getStatus()) {
				dataInven.buyItem(ItemNo, 1, ItemObject);
			} else {
				dataLog.systemMessage(dataUtil.loadLocale("shop_locale", dataSystem.getOption("LANG"), 2));
			}
		} else {
			dataLog.systemMessage(dataUtil.loadLocale("shop_locale", dataSystem.getOption("LANG"), 7));
		}
	}
	
}
