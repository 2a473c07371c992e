/*
 * Switches the menu page shown in this panel. Each On handler records the chosen page name and
 * restarts runRequest, which plays the transition. runRequest hides the shop panels, flares and
 * buttons and destroys the PageUI child, then slides the panel up and back down. It then loads the
 * prefab Page/page plus the page name from Resources as the new PageUI child, raises one button
 * and blinks the flares. Choosing the page already shown does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class objPageEvent : MonoBehaviour {
	
	public string startPage = "Setting";
	private string usePage;
	
	public GameObject[] arrButton;
	public GameObject[] arrFlare;
	
	private bool inStatus;
	
	// Use speed
	private float maxSpeed = 30f;
	private float accSpeed = 0.15f;
	
	void Start () {
		
		inStatus = false;
		
		// usePage starts null, so on first start this branch always runs: it parks the panel at y
		// 400, drops every button and shows startPage.
		if(usePage != startPage) {
			
			transform.localPosition = new Vector3(-30,400,0);
			foreach(GameObject obj in arrButton) {
				obj.GetComponent<objPageButton>().OnClear();
			}
			
			usePage = startPage;
			StartCoroutine ("runRequest");
		}
		
	}
	
	public void OnShop() {
		
		string c = "Shop";
				
		// Restarting the coroutine by name cancels an unfinished transition, so only the latest
		// choice gets loaded.
		if(usePage != c) {
			usePage = c;
			StopCoroutine("runRequest");
			StartCoroutine ("runRequest");
		}
		
	}
	
	public void OnCharacter() {
		
		string c = "CharInfo";
		
		if(usePage != c) {
			usePage = c;
			StopCoroutine("runRequest");
			StartCoroutine ("runRequest");
		}
		
	}
	
	public void OnRanking() {
		
		string c = "Ranking";
		
		if(usePage != c) {
			usePage = c;
			StopCoroutine("runRequest");
			StartCoroutine ("runRequest");
		}
		
	}
	
	public void OnMessage() {
		
		string c = "Message";
		
		if(usePage != c) {
			usePage = c;
			StopCoroutine("runRequest");
			StartCoroutine ("runRequest");
		}
		
	}
	
	public void OnSetting() {
		
		string c = "Setting";
		
		if(usePage != c) {
			usePage = c;
			StopCoroutine("runRequest");
			StartCoroutine ("runRequest");
		}
		
	}
	
	private IEnumerator runRequest() {
		
		if(!inStatus) {
			inStatus = true;
		} else {
			inStatus = false;
		}
		
		// Initialize
		if(GameObject.Find("shopCrystal") != null) GameObject.Find("shopCrystal").transform.localPosition = new Vector3(0,500,0);
		if(GameObject.Find("shopGold") != null) GameObject.Find("shopGold").transform.localPosition = new Vector3(0,500,0);
		if(GameObject.Find("shopActionPoint") != null) GameObject.Find("shopActionPoint").transform.localPosition = new Vector3(0,500,0);
		
		// Flare off & Button off
		foreach(GameObject obj in arrFlare) {
			obj.SetActive(false);
		}
		
		foreach(GameObject obj in arrButton) {
			obj.GetComponent<objPageButton>().OnEnabled(false);
		}
		
		// Close Page
		if(transform.FindChild("PageUI") != null) {
			GameObject dropObject = transform.FindChild("PageUI").gameObject;
			// Deactivating first hides the page at once, because Destroy only takes effect at the
			// end of the frame.
			dropObject.SetActive(false);
			Destroy (dropObject);
		}
		
		// Page On position
		float useSpeed = 1.0f;
		
		// Speed grows by 15% per step until it reaches at least 30: 1, 1.15, 1.32 and so on,
		// passing 30 after about 25 steps.
		while(transform.localPosition.y <= 400) {
			if(useSpeed < maxSpeed) {
				useSpeed += useSpeed * accSpeed;
			}
			
			transform.localPosition += new Vector3(0,useSpeed,0);
			yield return new WaitForSeconds(0.0001f);
		}
		
		// Position Init
		transform.localPosition = new Vector3(-30,400,0);
		useSpeed = 1.0f;
		
		// Drops from y 400 to just below -15 with the same acceleration, then snaps to -15.
		while(transform.localPosition.y >= -15) {
			if(useSpeed < maxSpeed) {
				useSpeed += useSpeed * accSpeed;
			}
			
			transform.localPosition -= new Vector3(0,useSpeed,0);
			yield return new WaitForSeconds(0.0001f);
		}
		
		// Page Off position
		transform.localPosition = new Vector3(-30,-15,0);
		
		yield return new WaitForSeconds(0.01f);
		
		// For example, the Shop page loads Resources/Page/pageShop; the name PageUI is what the
		// next transition looks for in order to remove it.
		GameObject pageUI = NGUITools.AddChild (gameObject, Resources.Load ("Page/page" + usePage) as GameObject);
		pageUI.name = "PageUI";
		
		// Button Toggle
		switch(usePage) {
			
			// Shop raises arrButton[1]; every other page raises arrButton[0].
			case "Shop" :
				arrButton[1].GetComponent<objPageButton>().OnEnabled(true);
				break;
			
			default:
				arrButton[0].GetComponent<objPageButton>().OnEnabled(true);
				break;
		}
		
		int useFlare = 0;
		// Integer Range excludes its maximum, so the flares blink 5 to 8 times. They are lit on
		// even counts and dark on odd ones, and each state lasts 0.05 to 0.45 seconds.
		int maxFlare = Random.Range(5,9);
		
		while(useFlare < maxFlare) {
			
			foreach(GameObject obj in arrFlare) {
				obj.SetActive(useFlare%2 == 0);
			}
			
			yield return new WaitForSeconds(Random.Range(1, 10) * 0.05f);
			
			useFlare++;
		}
		
		// Flares end lit whatever the parity of the count.
		foreach(GameObject obj in arrFlare) {
			obj.SetActive(true);
		}
	}
	
}
