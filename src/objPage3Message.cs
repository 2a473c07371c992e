/*
 * For a non-empty user code, Start posts USRCODE and LANG to /message/get. A network error, an
 * empty body, or a status field other than 1 shows a localized system message. Otherwise each
 * entry of data[1] becomes a Page/ItemMessage child whose objPage3Event receives six of its
 * fields. putMessage and clearMessage append to or empty the label on a ___logMsg object.
 */
using UnityEngine;
using System;
using System.Collections;

public class objPage3Message : MonoBehaviour {
	
	void Start() {
		// No request is sent for an empty user code.
		if(dataSystem.getUserStats("USRCODE") != string.Empty) {
			StartCoroutine("WaitMessageRequest");
		}
	}
	
	IEnumerator WaitMessageRequest() {
		
		Hashtable udata = new Hashtable();
		udata.Add("USRCODE", dataSystem.getUserStats("USRCODE"));
		udata.Add("LANG", dataSystem.getOption("LANG"));
		
		WWW www = SimpleWWW.ConnWWW.url("/message/get", udata);
		yield return www;
		
		if(www.error != null || www.text == string.Empty) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 0));
			yield break;
		}
		
		SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse(www.text);
		// data[0] is a status flag; any value other than 1 counts as failure.
		if(data[0].AsInt != 1) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 0));
			yield break;
		}
		
				for(int m=0;m<data[1].Count;m++) {
					
					GameObject item = NGUITools.AddChild(this.gameObject, Resources.Load("Page/ItemMessage") as GameObject);
					// Names are 1-based, so the first entry becomes ItemMessage_1.
					item.name = "ItemMessage_" + (m+1);
					item.GetComponent<objPage3Event>().setData(
						data[1][m]["MCODE"].Value,
						data[1][m]["Late"].Value,
						data[1][m]["Msg"].Value,
						data[1][m]["Type"].AsInt,
						data[1][m]["Value"].Value,
						data[1][m]["Status"].AsInt
					);
					
				}
		
	}
	
	void putMessage(string inMsg) {
		// Both log helpers do nothing when no ___logMsg object is found.
		if(GameObject.Find("___logMsg") != null) {
			GameObject labelLogMsg = GameObject.Find("___logMsg");
			UILabel myLabel = labelLogMsg.GetComponent<UILabel>();
			// Appends each message on its own line below the existing text.
			myLabel.text = (myLabel.text + "\n" + inMsg);
		}
	}
	
	void clearMessage() {
		if(GameObject.Find("___logMsg") != null) {
			UILabel myLabel = (GameObject.Find("___logMsg")).GetComponent<UILabel>();
			myLabel.text = string.Empty;
		}
	}
}
