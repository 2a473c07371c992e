/*
 * Drives one friend row on the ranking page. The setters fill the name and score labels and store
 * two codes. OnSend posts a gift with inCode as target and, on success, records the next send time
 * for the friend keyed by outCode. OnReceived flips a stored push option and its icon, and
 * inStatus keeps sends from overlapping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;

/*******************************************
 * SkyDrop - 페이지 2 Event
 *******************************************/
public class objPage2Event : MonoBehaviour
{
	private string inCode;
	private string outCode;
	private bool inStatus = true;
	
	/// <summary>
	/// n is sent as the request target "TG"; m is the key used when updating local friend data.
	/// </summary>
	public void setCode(string n, string m) { inCode = n; outCode	= m; }
	
	public void setName(string n)			{ transform.FindChild("Name").GetComponent<UILabel>().text = n; }
	
	/// <summary>
	/// A score of zero or below shows "No Score".
	/// </summary>
	public void setScore(int n)				{ transform.FindChild("Score").GetComponent<UILabel>().text = n > 0 ? n.ToString() : "No Score"; }
	
	public void OnReceived() {
		
		// Toggles the stored "RECEIVED" option between "0" and "1".
		dataSystem.setOption("RECEIVED",int.Parse(dataSystem.getOption("RECEIVED")) == 1 ? "0" : "1");
		// Reads the option back after toggling it, so the icon matches the new value.
		transform.FindChild("btnReceived/Background").GetComponent<UISprite>().spriteName = "ranking_icon_push_" + (int.Parse(dataSystem.getOption("RECEIVED")) == 1 ? "on" : "off");
	}
	
	// 선물 보내기
	public void OnSend() {
		if(inStatus) {
			StartCoroutine("WaitSend");
		}
	}
	
	private IEnumerator WaitSend() {
		inStatus	= false;
		
		Hashtable udata = new Hashtable();
		udata.Add("USRCODE"	, dataSystem.getUserStats("USRCODE"));
		udata.Add("TG"		, inCode);
					
		WWW www	= SimpleWWW.ConnWWW.url("/request/send",udata);
		yield return www;
		
		if(www.error != null || www.text == string.Empty) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),0));
		} else {
			// The send button is disabled once any response body arrives, whether or not the
			// server reports success.
			transform.FindChild("btnSend/Disabled").gameObject.SetActive(true);
			transform.FindChild("btnSend").GetComponent<UIButton>().enabled = false;
			
			JSONNode data = JSON.Parse(www.text);
			if(data[0].AsInt != 1) {
				dataLog.systemMessage(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),1));
			} else {
				// Stores the time of the next allowed send: the current unix time plus
				// checkSendPointTime.
				dataSystem.setFriend(outCode,"Point",(dataSystem.checkUnixtime() + dataSystem.checkSendPointTime).ToString());
			}
		}
		inStatus = true;
	}
}
