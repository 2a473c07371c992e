/*
 * Shows the player's action points and a recharge countdown. Remaining seconds are
 * getActionPointDate minus the seconds elapsed since the shared dataSystem.chkActionDate mark. A
 * positive value is shown as m:ss and -1 as MAX; any other value pauses the display while fresh
 * values are fetched from the server, after which updating resumes.
 */
using UnityEngine;
using System.Collections;

public class objEnergy : MonoBehaviour {
	
	bool inStatus = true;
	
	void Start() {
		// The mark is set only when unset, so a mark left by an earlier instance keeps counting.
		if(dataSystem.chkActionDate <= 0) {
			dataSystem.chkActionDate = (int)Time.time;
		}
	}
	
	void Update() {
		
		if(inStatus) {
			
			transform.Find("ActionPoint").GetComponent<UILabel>().text = dataSystem.getActionPoint().ToString();
			
			int tmpActionTime = dataSystem.getActionPointDate() - ((int)Time.time - dataSystem.chkActionDate);
			
			if(tmpActionTime > 0) {
				
				// Integer division already floors. For example, 125 seconds gives 2 minutes and 5
				// seconds, shown as 2:05 after the zero pad.
				int tmpActionMinute = (int)Mathf.Floor(tmpActionTime / 60);
				int tmpActionSecond = tmpActionTime - (tmpActionMinute * 60);
				
				transform.Find("RechargeTime").GetComponent<UILabel>().text = tmpActionMinute + ":" + (tmpActionSecond.ToString().Length > 1 ? string.Empty : "0") + tmpActionSecond;
				
			} else if(dataSystem.getActionPointDate() == -1) {
				
				transform.Find("RechargeTime").GetComponent<UILabel>().text = "MAX";
				
			} else {
				
				// Keeps Update from starting another request while this one is pending.
				inStatus = false;
				
				StartCoroutine("WaitUpdateRequest");
				
			}
			
		}
	}
	
	IEnumerator WaitUpdateRequest() {
		
		// Resets the mark so the new recharge seconds count from now.
		dataSystem.chkActionDate = (int)Time.time;
		
		Hashtable udata = new Hashtable();
		udata.Add("USRCODE", dataSystem.getUserStats("USRCODE"));
		
		WWW www = SimpleWWW.ConnWWW.url("/purchase/actionpoint/get", udata);
		yield return www;
		
		// On a failed or empty reply, inStatus stays false and the labels stop refreshing.
		if(www.error != null || www.text == string.Empty) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale", "EN", 3));
			yield break;
		}
		
		SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse(www.text);
		
		// Reply indices 2 and 3 carry the new point count and the recharge seconds.
		dataSystem.setActionPoint(data[2].AsInt);
		dataSystem.setActionPointDate(data[3].AsInt);
		
		inStatus = true;
	}
	
}
