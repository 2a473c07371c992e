/*
 * Sends a present from the player to the friend shown in this ranking row. setUSRCode and
 * setFBCode must be called first, as objFacebookRanking.setInfo does. inStatus blocks a second
 * request until the current one finishes. On success, the row's send button is greyed and disabled
 * and the friend's cached ranking entry is updated.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class objRewardRequest : MonoBehaviour {
	
	private string USRCODE;
	private string FBCODE;
	
	private bool inStatus = true;
	
	public void setUSRCode(string n) {
		USRCODE = n;
	}
	
	public void setFBCode(string n) {
		FBCODE = n;
	}

	public void sendPresent() {
		if(inStatus) {
			StartCoroutine ("WaitSendPresentRequest");
		}
	}

	private IEnumerator WaitSendPresentRequest() {
		
		if(!inStatus) yield break;
		inStatus = false;
		
		Hashtable udata = new Hashtable();
		udata.Add ("USRCODE",dataSystem.getUserStats("USRCODE"));
		udata.Add ("TUSRCODE",USRCODE);
		udata.Add ("FBCODE",FBCODE);
		
		// POST to server
		WWW www = SimpleWWW.ConnWWW.url("/request/present", udata);
		
		yield return www;
		
		// request error
		if(www.error != null || www.text == string.Empty) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),0));
		} else {
		
			// server error
			JSONNode data = JSON.Parse(www.text);
			
			// The first JSON value must be 1 for success; any other value shows a server error
			// message.
			if(data[0].AsInt != 1) {
				dataLog.systemMessage(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),1));
			} else {

				// disable send button
				transform.FindChild("btnSend").GetComponent<UIButton>().enabled = false;
				Destroy (transform.FindChild("btnSend/Background").GetComponent<TweenColor>());
				transform.FindChild("btnSend/Background").GetComponent<UISprite>().color = new Color32(128,128,128,255);

				// data last
				string[] strArr = gameObject.name.Split ("_"[0]);
				dataSystem.dataRankingFacebook[1][0][int.Parse(strArr[1])-1][6] = "0";
			}
			
		}
		
		inStatus = true;
		
	}
}
