// Stand-in for the Unibill billing plug-in: products come from Resources "unibillInventory.json"; every purchase answers unpaid.
using System.Collections.Generic;
using SimpleJSON;

public enum UnibillState { SUCCESS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id { get; private set; }

	public PurchasableItem(string id) { Id = id; }
}

public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; private set; }

	public PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }
}

public static class Unibiller
{
	public static event System.Action<UnibillState> onBillerReady;
#pragma warning disable CS0067 // no restore and no cancel here
	public static event System.Action<bool> onTransactionsRestored;
	public static event System.Action<PurchasableItem> onPurchaseCancelled;
#pragma warning restore CS0067
	public static event System.Action<PurchasableItem> onPurchaseFailed;
	public static event System.Action<PurchaseEvent> onPurchaseCompleteEvent;

	public static PurchasableItem[] AllPurchasableItems { get; private set; } = new PurchasableItem[0];

	public static void Initialise()
	{
		UnityEngine.TextAsset inventory = UnityEngine.Resources.Load("unibillInventory.json") as UnityEngine.TextAsset;
		if (inventory == null) {
			if (onBillerReady != null) onBillerReady(UnibillState.CRITICAL_ERROR);
			return;
		}
		List<PurchasableItem> items = new List<PurchasableItem>();
		JSONClass list = JSON.Parse(inventory.text)["purchasableItems"].AsObject;
		if (list != null) {
			foreach (KeyValuePair<string, JSONNode> p in list) {
				string id = p.Value["@id"].Value != "" ? p.Value["@id"].Value : p.Key;
				items.Add(new PurchasableItem(id));
			}
		}
		AllPurchasableItems = items.ToArray();
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	// No store here: the purchase is not paid.
	public static void initiatePurchase(PurchasableItem item)
	{
		// Unibill hands the purchase to the platform store and reports the outcome later; this
		// stub raises onPurchaseFailed at once, before initiatePurchase returns, and calls no
		// store.
		if (onPurchaseFailed != null) onPurchaseFailed(item);
	}

	// Tests only: the store reports the product paid. False for an unknown id.
	public static bool completePurchase(string id)
	{
		foreach (PurchasableItem item in AllPurchasableItems) {
			if (item.Id != id) continue;
			if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item));
			return true;
		}
		return false;
	}
}
