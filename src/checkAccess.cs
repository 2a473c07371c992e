/*
 * Runs the title screen: it applies the stored language, then a version check decides whether the
 * start button appears. Pressing start runs GameStartRequest, a coroutine that walks numbered
 * steps kept in inStep: identify the device or social account, register a new player through the
 * join box, load the player record, then the stage and item tables, then the world ranking. It
 * then switches to the Main scene or hands off to plugFacebook. inStatus blocks repeat clicks
 * while a request runs and is set back on each early exit, and runStep_1 resumes the coroutine at
 * the registration step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;

public class checkAccess : MonoBehaviour {
	
	/// <summary>
	/// Click gate. It is false while a start request runs and true again after the request ends or
	/// fails. setStatus flips it.
	/// </summary>
	private bool inStatus = true; // check access in click.
	/// <summary>
	/// Set false by checkVersionRequest when the server reports a build other than
	/// dataSystem.buildVersion. While it is false, start only shows the update dialog again.
	/// </summary>
	private bool inVersionStatus = true;
	
	// checking : network, datas
	
	private string USRCODE; // userdata : USRCODE
	
	private GameObject objGameStart;
	private GameObject objJoinBox;
	
	private UILabel objMsgbox;
	
	/// <summary>
	/// Step reached in GameStartRequest: 1 identify, 2 register, 3 load user, 4 load stage and item
	/// tables, 5 ranking. Each block runs only while inStep is in its range and then advances it,
	/// so an entry at 1 runs identify, jumps to 3 and skips registration.
	/// </summary>
	private int inStep = 0; // in step
	
	// fnc
	
	void Awake () {
		// Resets the time scale when this scene loads, so the WaitForSeconds pauses used below run
		// even if an earlier scene changed it.
		Time.timeScale = 1f;
		
		// language
		if (dataSystem.getOption("LANG") == null) dataSystem.setOption("LANG", "EN");
		// Called after LANG has a value (EN by default), so the language buttons are highlighted
		// from it.
		checkLanguage();
		
		// setup
		objGameStart = transform.FindChild("grpButton/btnGameStart").gameObject;
		objJoinBox = transform.FindChild("JoinBox").gameObject;
		objMsgbox = transform.FindChild("grpMessage/msgSystem").GetComponent<UILabel>();
		
		// The start button label is read from the locale table in the current language.
		objGameStart.transform.FindChild("Label").GetComponent<UILabel>().text = dataUtil.loadLocale("menu_locale", dataSystem.getOption("LANG"), 12);
		transform.FindChild("grpMessage/Version").GetComponent<UILabel>().text = "v"+ dataSystem.buildVersion;
	}
	
	// Use this for initialization
	void Start () {
		// The version check runs before any start request and decides whether the start button is
		// shown.
		checkVersion();
	}
	

	/// <summary>
	/// Called when the join box closes. It shows the start button again and blanks the message
	/// label with a single space.
	/// </summary>
	public void reset () {
		objGameStart.SetActive(true);
		objMsgbox.text = " ";
	}
	
	void checkVersion () {
		// Started by name, so the coroutine is looked up by this string.
		StartCoroutine("checkVersionRequest");
	}

	void checkLanguage () {
		GameObject useLangObj = transform.FindChild("grpButton/grpLanguage").gameObject;
		foreach (Transform langButton in useLangObj.GetComponentsInChildren<Transform>()) {
			// GetComponentsInChildren also returns the group itself and every button's Background
			// child, so both names are skipped. Each remaining name is a language code compared
			// with LANG.
			if (langButton.name != "grpLanguage" && langButton.name != "Background") {
				// The sprite name is split on underscores and its third part is replaced with ON
				// or OFF. For example, A_B_OFF becomes A_B_ON on the button that matches LANG, so
				// names need at least three parts.
				string[] imgname = langButton.FindChild("Background").GetComponent<UISprite>().spriteName.Split("_"[0]);
				imgname[2] = (dataSystem.getOption("LANG") == langButton.name ? "ON" : "OFF");
				langButton.FindChild("Background").GetComponent<UISprite>().spriteName = string.Join("_", imgname);
			}
		}
	
	}
	
	public void changeLanguage () {
		// The clicked button's name is stored as the language code. Intro is then reloaded so that
		// Awake sets every label again.
		dataSystem.setOption("LANG", UIButton.current.name);
		Application.LoadLevel("Intro");
	}
	
	public void setStatus () {
		// Flips the value instead of setting it, so each call must be paired with another to
		// restore the state.
		inStatus = !inStatus;
	}
	
	bool checkInternet () {
		// The reachability value is compared by its enum name. With no network, a message is shown
		// and the start request never begins.
		if (Application.internetReachability.ToString() == "NotReachable") {
			objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 27);
			return false;
		}
		return true;
	}
	
	// game start
	public void onGameStart () {
		// Start proceeds only when no request is running and the network is reachable. A stale
		// build reruns the version check instead, which shows the update dialog again.
		if (inStatus && checkInternet()) { // click refer : network, stats
			if (inVersionStatus) {
				inStatus = false;
				inStep = 1;
				StartCoroutine("GameStartRequest");
			} else {
				checkVersion();
			}
		}
	}
	public void runStep_1 () {
		// Entry from registration: skips the identify step and begins at step 2 with the values in
		// the join box.
		inStatus = false;
		inStep = 2;
		StartCoroutine("GameStartRequest");
	}
	
	IEnumerator GameStartRequest () {
		Hashtable udata = new Hashtable();
		checkJoinBox joinScript = objJoinBox.GetComponent<checkJoinBox>();
		
		// If a player code is already known from an earlier pass, the flow jumps straight to
		// loading the user, unless registration was asked for.
		if (USRCODE != null && inStep != 2) inStep = 3;
		
		objGameStart.SetActive(false);
		
		if (inStep <= 1) {
			objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 2);
			udata.Clear();
			// Sends the social account id when one is logged in, and the device id otherwise.
			udata.Add("USRID", (FB.UserId != string.Empty ? FB.UserId : SystemInfo.deviceUniqueIdentifier));
			WWW www = SimpleWWW.ConnWWW.url("/check/identify", udata);
			
			yield return www;
			
			// A network error or empty body shows the error and brings back the start button.
			if (www.error != null || www.text == string.Empty) {
				objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 0);
				objGameStart.SetActive(true);
				inStatus = true;
				yield break;
			}
			
			JSONNode data = JSONNode.Parse(www.text);
			// The first element is the status. Any value other than 1 means no account was found,
			// so the join box opens for registration.
			if (data[0].AsInt != 1) {
				objJoinBox.SetActive(true);
				inStatus = true;
				yield break;
			}
			yield return new WaitForSeconds(0.5f);
			
			
			
			objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 14);
			// The second element is the player code used by every later step.
			USRCODE = data[1].Value;
			inStep = 3;
			yield return new WaitForSeconds(0.5f);
		}
		
		if (inStep <= 2) {
			udata.Clear();
			// Registration sends the device id together with the language and nickname read from
			// the join box.
			udata.Add("USRID", SystemInfo.deviceUniqueIdentifier);

			udata.Add("USRLANG", joinScript.getLang());
			udata.Add("USRNAME", joinScript.getNickname());
			if (udata["USRLANG"] == null) {
				dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 26));
				inStatus = true;
				yield break;
			}
			
			// getNickname removes spaces, so a blank name arrives empty. It is rejected here and
			// the nickname field shakes.
			if (udata["USRNAME"] == null || udata["USRNAME"].ToString() == string.Empty) {
				dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 24));
				joinScript.errorNickname();
				inStatus = true;
				yield break;
			}
			
			WWW www = SimpleWWW.ConnWWW.url("/check/access", udata);
			
			yield return www;
			
			if (www.error != null || www.text == string.Empty) {
				objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 0);
				inStatus = true;
				yield break;
			}
			
			JSONNode data = JSONNode.Parse(www.text);
			if (data[0].AsInt != 1) {
				// Only these two rejection codes show a message. Any other reason just re-enables
				// clicks and leaves inStep at 2.
				switch (data[1].Value) {
					case "ERROR USENICK" :
						dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 25));
						break;
					case "ERROR NICK" :
						dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 24));
						break;
				}
				
				inStatus = true;
				yield break;
			}
			
			objJoinBox.SetActive(false);
			USRCODE = data[1].Value;
			inStep = 3;
		}
		
		
		
		// Every path that got a player code reaches this step. On success the code, the chosen
		// language and the returned record are stored in dataSystem.
		if (inStep >= 3) {
			objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 4);
			udata.Clear();
			udata.Add("USRCODE", USRCODE);
			WWW www = SimpleWWW.ConnWWW.url("/user/get", udata);
			
			yield return www;
			
			if (www.error != null || www.text == string.Empty) {
				objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 0);
				objGameStart.SetActive(true);
				inStatus = true;
				yield break;
			}
			
			JSONNode data = JSONNode.Parse(www.text);
			
			if (data[0].AsInt != 1) {
				objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 5);
				inStatus = true;
				yield break;
			}
			yield return new WaitForSeconds(0.5f);
			
			dataSystem.setUserStats("USRCODE", USRCODE);
			dataSystem.setUserStats("USRLANG", dataSystem.getOption("LANG"));
			dataSystem.setOpenUserData(data[1]);
			
			inStep = 4;
		}
		
		

		// Loads the stage table first, then the item table in the current language, storing the
		// second element of each response.
		if (inStep <= 4) {
			objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 6);
			WWW www = SimpleWWW.ConnWWW.url("/refer/stage");
			
			yield return www;
			if (www.error != null || www.text == string.Empty) {
				objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 0);
				inStatus = true;
				objGameStart.SetActive(true);
				yield break;
			}
			
			JSONNode data = JSONNode.Parse(www.text);
			
			if (data[0].AsInt != 1) {
				objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 7);
				inStatus = true;
				yield break;
			}
			dataSystem.setOpenDataStage(data[1]);
			yield return new WaitForSeconds(0.5f);
			
			// A new table replaces the earlier one, so only the language parameter is sent.
			udata = new Hashtable();
			udata.Add("lang", dataSystem.getOption("LANG"));
			objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 8);
			www = SimpleWWW.ConnWWW.url("/refer/item", udata);
			
			yield return www;
			if (www.error != null || www.text == string.Empty) {
				objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 0);
				inStatus = true;
				objGameStart.SetActive(true);
				yield break;
			}
			data = JSONNode.Parse(www.text);
			
			if (data[0].AsInt != 1) {
				objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 9);
				inStatus = true;
				yield break;
			}
			dataSystem.setOpenDataItem(data[1]);
			
			yield return new WaitForSeconds(0.5f);
			inStep = 5;
		}
		
		// A ranking failure goes to the system log instead of the message label. On success the
		// Facebook ranking is set back to null.
		if (inStep <= 5) { // refer : receive ranking data
			udata.Clear();
			udata.Add("USRCODE", dataSystem.getUserStats("USRCODE"));
			WWW www = SimpleWWW.ConnWWW.url("/ranking/world", udata);
			
			yield return www;
			if (www.error != null || www.text == string.Empty) {
				dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 0));
				inStatus = true;
				objGameStart.SetActive(true);
				yield break;
			}
			dataSystem.dataRankingWorld = JSONNode.Parse(www.text);
			dataSystem.dataRankingFacebook = null;
		}

		// With a social login, the flow continues in plugFacebook.OnFacebookInfo, whose chkAuth
		// loads the scene. On that path inStatus stays false.
		if (FB.UserId != string.Empty) { // Cross Platform wait.
			objMsgbox.text = dataUtil.loadLocale("facebook_locale", dataSystem.getOption("LANG"), 3);
			plugFacebook plugfb = this.GetComponent<plugFacebook>();
			
			plugfb.StartCoroutine("OnFacebookInfo");
		} else { // refer complete - > load
			objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 12);
			yield return new WaitForSeconds(0.25f);
			
			objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 13);
			yield return new WaitForSeconds(0.25f);
			Application.LoadLevel("Main");
			inStatus = true;
		}
	}
	
	// version check
	
	IEnumerator checkVersionRequest () {
		// The status request runs only while the build is still current. After a mismatch, later
		// calls go straight to the update dialog.
		if (inVersionStatus) {
			objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 28).Replace("<br />","\n");
			WWW www = SimpleWWW.ConnWWW.url("/check/status");
			yield return www;
			
			if (www.error != null || www.text == string.Empty) {
				objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 0);
				yield break;
			}
			
			JSONNode data = JSONNode.Parse(www.text);
			
			// A non-zero status means the service is open and the second element is the current
			// build string. Zero means it is closed, and the second element is a notice type.
			if (data[0].AsInt != 0) {
				if (data[1].Value != dataSystem.buildVersion) {
					inVersionStatus = false;
				}
			} else {
				string textTitle = string.Empty;
				string textSummary = string.Empty;
				// Only notice type 1 has text. Any other type opens the dialog with an empty title
				// and summary.
				switch(data[1].AsInt) {
					case 1 : // event
						textTitle = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 30);
						textSummary = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 31);
						break;
				}
				GameObject tmpObj = NGUITools.AddChild(GameObject.Find("UI Root/Camera/Anchor"), Resources.Load("WrapBox") as GameObject);
				tmpObj.GetComponent<plugWrapBox>().setText(textTitle, textSummary.Replace("<br />", "\n"), dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 21), dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 22));
				// The dialog's okay button quits the application, and the start button stays
				// hidden.
				tmpObj.GetComponent<plugWrapBox>().setOkayEvent(new EventDelegate(this,"runQuit"));
				
				objMsgbox.text = textSummary.Replace("<br />", " ");
				yield break;
			}
		}
		// A build mismatch opens the update dialog, whose okay button opens the store page. The
		// start button is shown only when the build matches.
		if (!inVersionStatus) {
			GameObject tmpObj = NGUITools.AddChild(GameObject.Find("UI Root/Camera/Anchor"), Resources.Load("WrapBox") as GameObject);
			
			tmpObj.GetComponent<plugWrapBox>().setText(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 19), dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 29).Replace("<br />","\n"), dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 21), dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 22));
			tmpObj.GetComponent<plugWrapBox>().setOkayEvent(new EventDelegate(this,"runMarket"));
			
			objMsgbox.text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 29).Replace("<br />"," ");
		} else {
			objGameStart.SetActive(true);
			objMsgbox.text = " ";
		}
	}
	
	void runMarket () {
		Application.OpenURL("market://details?id=com.TalroTra.ShootingStar");
	}
	
	void runQuit () {
		Application.Quit();
	}
	
}
