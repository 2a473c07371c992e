/*
 * Drives one message row on the inbox page. setData fills the date and message, and shows the
 * reward icon and amount only for unclaimed rewards of type 3 or below. onReward and onDrop post
 * the message code to the server through coroutines. A successful reward updates Cash, Gold and
 * ActionPoint and hides the reward controls, while a successful drop destroys the row. A non-null
 * inCode and inStatus together let only one request run at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;

/*******************************************
 * SkyDrop - 페이지 3 EVENT
 *******************************************/
public class objPage3Event : MonoBehaviour
{
	private string inCode;
	private bool inStatus = true;
	
	/// <summary>
	/// Type 1, 2 and 3 pick the crystal, point and gold icons; status 0 means not yet claimed, and
	/// any other combination hides the reward button and value.
	/// </summary>
	public void setData(string __code, string __time, string __message, int __type, string __value, int __status) {
		inCode = __code;
		
		transform.Find("Date").GetComponent<UILabel>().text	= __time;
		transform.Find("Msg").GetComponent<UILabel>().text	= __message;
		
		// A type of 0 or below also passes, leaving _coin empty and the sprite name
		// "message_icon_".
		if(__type <= 3 && __status == 0) {
			string _coin	= string.Empty;
			switch(__type) {
				case 1	: _coin = "crystal";	break;
				case 2	: _coin = "point";		break;
				case 3	: _coin = "gold";		break;
			}
			
			transform.Find("btnReward/Background").GetComponent<UISprite>().spriteName	= "message_icon_" + _coin;
			transform.Find("Value").GetComponent<UILabel>().text					= __value;
		} else {
			rewardDisabled();
		}
	}
	
	// 보상
	public void onReward() {
		// inCode stays null until setData runs, so clicks before that do nothing.
		if(inCode != null && inStatus) {
			inStatus = false;
			StartCoroutine("WaitRewardRequest");
		}
	}
	
	// 삭제
	public void onDrop() {
		if(inCode != null && inStatus) {
			inStatus = false;
			StartCoroutine("WaitDropRequest");
		}
	}
	
	private IEnumerator WaitRewardRequest() {
		Hashtable udata = new Hashtable();
		udata.Add("USRCODE"			, dataSystem.getUserStats("USRCODE"));
		udata.Add("CODE"			, inCode);
					
		WWW www	= SimpleWWW.ConnWWW.url("/request/reward",udata);
		yield return www;
		
		if(www.error != null || www.text == string.Empty) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),0));
			inStatus = true;
			yield break;
		}
		
		JSONNode data = JSON.Parse(www.text);
		if(data[0].AsInt != 1) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),1));
		} else {
			dataSystem.setUserStats("Cash"			, data[1][0].Value);
			dataSystem.setUserStats("Gold"			, data[1][1].Value);
			dataSystem.setUserStats("ActionPoint"	, data[1][2].Value);
			
			// Sets chkActionDate to -1 once the new action points reach maxActionPoint.
			if(int.Parse(data[1][2].Value) >= dataSystem.maxActionPoint) {
				dataSystem.chkActionDate	= -1;
			}
			// Hides the same controls as rewardDisabled after a claim.
			transform.Find("btnReward").gameObject.SetActive(false);
			transform.Find("Value").gameObject.SetActive(false);
		}
		
		inStatus = true;
	}
	
	private IEnumerator WaitDropRequest() {
		Hashtable udata = new Hashtable();
		udata.Add("USRCODE"			, dataSystem.getUserStats("USRCODE"));
		udata.Add("CODE"			, inCode);
					
		WWW www	= SimpleWWW.ConnWWW.url("/message/drop",udata);
		yield return www;
		
		if(www.error != null || www.text == string.Empty) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),0));
			inStatus = true;
			yield break;
		}
		
		JSONNode data = JSON.Parse(www.text);
		if(data[0].AsInt != 1) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),1));
		} else {
			// The row is removed from the scene; inStatus below is still reset for the rest of
			// this frame.
			Destroy(this.gameObject);
		}
		
		inStatus = true;
	}

	
	private void rewardDisabled() {
		transform.Find("btnReward").gameObject.SetActive(false);
		transform.Find("Value").gameObject.SetActive(false);
	}
}
