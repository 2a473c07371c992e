/*
 * Options page. Start passes the current language to changeLanguage, which refreshes flag sprites
 * and option labels without reloading, because inLanguage already equals it. The toggle handlers
 * flip a stored option between 0 and 1 through changeOption, and setOption redraws its button.
 * Picking a different language stores it and loads the Intro scene, and the Facebook button logs
 * out or logs in depending on FB.UserId.
 */
using UnityEngine;
using System;

public class objPage4Options : MonoBehaviour {
	
	public GameObject[] langObject;
	public GameObject[] connObject;
	
	string inLanguage;
	bool inStatus = true;
	
	void Start() {
		
		inLanguage = dataSystem.getOption("LANG");
		
		changeLanguage(inLanguage);
		
		(transform.FindChild("grpOptions/Title/Text")).GetComponent<UILabel>().text = dataUtil.loadLocale("options_locale", dataSystem.getOption("LANG"), 6);
		(transform.FindChild("grpLocale/Title/Text")).GetComponent<UILabel>().text = dataUtil.loadLocale("options_locale", dataSystem.getOption("LANG"), 7);
		(transform.FindChild("grpConnect/Title/Text")).GetComponent<UILabel>().text = dataUtil.loadLocale("options_locale", dataSystem.getOption("LANG"), 8);
		
		(connObject[0].transform.FindChild("Background")).GetComponent<UISprite>().spriteName = "facebook_icon_250_" + (FB.UserId != string.Empty ? "logout" : "login");
		
	}
	
	void changeOption(string m, int p) {
		
		// A stored 1 becomes 0 and any other integer becomes 1; a non-numeric stored value makes
		// int.Parse throw.
		dataSystem.setOption(m, int.Parse(dataSystem.getOption(m)) == 1 ? "0" : "1");
		
		setOption(m, p);
		
	}
	
	void setOption(string m, int p) {
		
		// The sprite is updated only when the option has a value, and never for TUTORIAL; the
		// label is always set from options_locale index p.
		if(dataSystem.getOption(m) != string.Empty) {
			
			switch(m) {
				case "TUTORIAL":
					break;
				default:
					(transform.FindChild("grpOptions/btn" + m)).GetComponent<UISprite>().spriteName = "options_" + m.ToLower() + "_" + (int.Parse(dataSystem.getOption(m)) == 1 ? "on" : "off");
					break;
			}
			
		}
		
		(transform.FindChild("grpOptions/btn" + m + "/Label")).GetComponent<UILabel>().text = dataUtil.loadLocale("options_locale", dataSystem.getOption("LANG"), p);
		
	}
	
	public void optBgm() {
		if(inStatus) {
			// Each handler clears inStatus for the length of its body and sets it back afterward.
			inStatus = false;
			changeOption("BGM", 0);
			inStatus = true;
		}
	}
	
	public void optSound() {
		if(inStatus) {
			inStatus = false;
			changeOption("SOUND", 1);
			inStatus = true;
		}
	}
	
	public void optPush() {
		if(inStatus) {
			inStatus = false;
			changeOption("PUSH", 2);
			inStatus = true;
		}
	}
	
	public void optTutorial() {
		if(inStatus) {
			inStatus = false;
			NGUITools.AddChild(GameObject.Find("UI Root/Camera/Anchor"), Resources.Load("Page/pageTutorial") as GameObject);
			inStatus = true;
		}
	}
	
	public void optTips() {
		if(inStatus) {
			inStatus = false;
			dataLog.systemMessage("Tips Coming Soon.");
			inStatus = true;
		}
	}
	
	public void optHelp() {
		if(inStatus) {
			inStatus = false;
			dataLog.systemMessage("Help Coming Soon.");
			inStatus = true;
		}
	}
	
	public void onLanguage() {
		// Takes the text after the first underscore of the clicked button's name, so X_EN gives
		// EN.
		string[] m = (UIButton.current.name).Split("_"[0]);
		changeLanguage(m[1]);
	}
	
	void changeLanguage(string tmpLang) {
		
		if(inStatus) {
			
			inStatus = false;
			
			dataSystem.setUserStats("USRLANG", tmpLang);
			dataSystem.setOption("LANG", tmpLang);
			
			foreach(GameObject tmpObject in langObject) {
				
				// Every flag object must also carry its language code after the first underscore,
				// or m[1] is out of range.
				string[] m = (tmpObject.name).Split("_"[0]);
				
				if(m[1] == tmpLang) {
					tmpObject.GetComponent<UISprite>().spriteName = "FLAG_" + tmpLang + "_ON";
				} else {
					tmpObject.GetComponent<UISprite>().spriteName = "FLAG_" + m[1] + "_OFF";
				}
				
			}
			
			// The scene reloads only when the language actually changes, which is why Start's call
			// does not reload.
			if(inLanguage != tmpLang) {
				Application.LoadLevel("Intro");
			}
			
			inLanguage = tmpLang;
			
			// Label indices 0 to 5 must match the p values passed by the toggle handlers.
			setOption("BGM", 0);
			setOption("SOUND", 1);
			setOption("PUSH", 2);
			setOption("TUTORIAL", 3);
			setOption("TIPS", 4);
			setOption("HELP", 5);
			
			inStatus = true;
		}
		
	}
	
	
	public void onFacebook() {
		
		// A non-empty FB.UserId counts as logged in: logging out returns to the Start scene, and
		// otherwise the clicked button's plugFacebook starts a login.
		if(FB.UserId != string.Empty) {
			
			FB.Logout();
			
			Application.LoadLevel("Start");
			
		} else {
			
			UIButton.current.gameObject.GetComponent<plugFacebook>().OnFacebookLogin();
		}
		
	}
	
}
