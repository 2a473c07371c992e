/*
 * Shows the profile panel with name, level and three abilities numbered 1 to 3 (magnet, shield,
 * double coin). Choosing an owned ability sets AbilityUse and posts it to the server. Choosing one
 * that is not owned opens a WrapBox dialog. If the player has enough cash, the dialog shows the
 * price and its OK calls runSelect to buy; otherwise it shows the shortfall and its OK calls
 * runPurchase. useAbilityNumber carries the choice from selectAbility to the request coroutine,
 * and checkAbility redraws the icons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using SimpleJSON;

/*******************************************
 * SkyDrop - 프로필
 *******************************************/
public class objProfile : MonoBehaviour
{
	/// <summary>
	/// 0 until an ability is chosen, then 1 to 3.
	/// </summary>
	private int useAbilityNumber;

	// 아이템 관련
	private Hashtable itemTree = new Hashtable();
	
	private void Start()
	{
		// Maps ability number to the shop item id used for the price lookup and the ITEMID request
		// field; these entries exist only after Start.
		itemTree.Add(1,74);
		itemTree.Add(2,73);
		itemTree.Add(3,75);
		
		// user & character INFO.
		transform.Find("DefaultInfo/Name").GetComponent<UILabel>().text		= dataSystem.getUserStats("USRNAME");
		transform.Find("DefaultInfo/Level").GetComponent<UILabel>().text	= "Lv. " + dataSystem.getCharStats("Level");
		
		// check abiltiy
		checkAbility();
	}
	
	public void selectMagnet()		{ selectAbility(1); }
	public void selectShield()		{ selectAbility(2); }
	public void selectDoubleCoin()	{ selectAbility(3); }
	
	private void selectAbility(int n) {
		// An AbilityStatus above 0 means the ability is owned.
		if(int.Parse(dataSystem.getCharStats("AbilityStatus" + n)) > 0) {
			// Choosing the ability already in use does nothing.
			if(useAbilityNumber != n) {
				dataSystem.setCharStats("AbilityUse",n.ToString());
				useAbilityNumber = n;
				// The coroutine first waits 0.1s, so checkAbility below redraws with the new
				// AbilityUse at once, and it redraws again after the server replies.
				StartCoroutine("WaitPurchaseAbilityRequest");
				checkAbility();
			}
		} else {
			Hashtable itemdata	= dataSystem.getItemRefStats(int.Parse(itemTree[n].ToString()));
			
			if (dataSystem.getCash() >= int.Parse(itemdata["Cash"].ToString())) {
				GameObject boxObj = NGUITools.AddChild(GameObject.Find("UI Root/Camera/Anchor"),Resources.Load("WrapBox") as GameObject);
				boxObj.GetComponent<plugWrapBox>().setText(itemdata["Name"].ToString(),itemdata["Summary"] + "\n\n" + dataUtil.loadLocale("shop_locale",dataSystem.getOption("LANG"),16 ) + itemdata["Cash"].ToString() + " " + dataUtil.loadLocale("shop_locale",dataSystem.getOption("LANG"),11),dataUtil.loadLocale("menu_locale",dataSystem.getOption("LANG"),2),dataUtil.loadLocale("menu_locale",dataSystem.getOption("LANG"),1));
				boxObj.GetComponent<plugWrapBox>().setOkayEvent(new EventDelegate(this,"runSelect"));
				// Set only on the affordable path, so runSelect buys this ability.
				useAbilityNumber = n;
			} else {
				// Shortfall as a positive number: cash 20 and price 50 give 30.
				int inNeedCrystal = Mathf.Abs(dataSystem.getCash() - int.Parse(itemdata["Cash"].ToString()));
				GameObject boxObj = NGUITools.AddChild(GameObject.Find("UI Root/Camera/Anchor"),Resources.Load("WrapBox") as GameObject);
				boxObj.GetComponent<plugWrapBox>().setText(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),19),dataUtil.loadLocale("shop_locale",dataSystem.getOption("LANG"),4,new string[] { inNeedCrystal.ToString() }) + "\n" + dataUtil.loadLocale("shop_locale",dataSystem.getOption("LANG"),11),dataUtil.loadLocale("menu_locale",dataSystem.getOption("LANG"),2),dataUtil.loadLocale("menu_locale",dataSystem.getOption("LANG"),1));
				boxObj.GetComponent<plugWrapBox>().setOkayEvent(new EventDelegate(this,"runPurchase"));
			}
		}
	}
	
	private void checkAbility() {
		for(int i=1;i<=3;i++) {
			// Only owned abilities are redrawn; the others keep their sprite.
			if(int.Parse(dataSystem.getCharStats("AbilityStatus" + i)) > 0) {
				GameObject objAbility	= transform.Find("grpAbility/Ability_" + i).gameObject;
				// Splits the sprite name at '_' and replaces the third part, so a name like
				// a_b_off becomes a_b_on; the name needs at least three parts.
				string[] abilityHolder	= objAbility.GetComponent<UISprite>().spriteName.Split("_"[0]);
				abilityHolder[2]		= int.Parse(dataSystem.getCharStats("AbilityUse")) == i ? "on" : "off";
				objAbility.GetComponent<UISprite>().spriteName = string.Join("_",abilityHolder);
			}
		}
	}
	
	public void runSelect() {
		// Closes the dialog, found by the name "WrapBox", before sending.
		GameObject.Find("WrapBox").GetComponent<plugWrapBox>().onClose();
		StartCoroutine("WaitPurchaseAbilityRequest");
	}
	
	private IEnumerator WaitPurchaseAbilityRequest()
	{
		yield return new WaitForSeconds(0.1f);
		
		Hashtable udata		= new Hashtable();
		udata.Add("USRCODE"	, dataSystem.getUserStats("USRCODE"));
		udata.Add("ITEMID"		, itemTree[useAbilityNumber].ToString());
		
		WWW www				= SimpleWWW.ConnWWW.url("/item/ability",udata);
		yield return www;
		
		// On failure useAbilityNumber and the local stats stay unchanged.
		if(www.error != null || www.text == string.Empty) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),0));
			yield break;
		}
		
		JSONNode data	= JSON.Parse(www.text);
		if(data[0].AsInt != 1) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),0));
			yield break;
		}
		
		dataSystem.setUserStats("Cash"				, data[1][0].Value);
		dataSystem.setUserStats("Gold"				, data[1][1].Value);
		// On success the ability is marked owned and in use, then the icons are redrawn.
		dataSystem.setCharStats("AbilityStatus" + useAbilityNumber	, "1");
		dataSystem.setCharStats("AbilityUse"	, useAbilityNumber.ToString());
		checkAbility();
	}
	
	public void runPurchase() {
		GameObject.Find("WrapBox").GetComponent<plugWrapBox>().onClose();
		// Moves the object named shopCrystal to its local origin after closing the dialog.
		GameObject.Find("shopCrystal").transform.localPosition	= new Vector3(0f, 0f, 0f);
	}
}
