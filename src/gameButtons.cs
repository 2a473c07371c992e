/*
 * Button handlers for scene changes and the BGM and sound toggles. goAgain reloads the game only
 * while action points remain, otherwise shows a localized message. A toggle flips its stored
 * option between 0 and 1, then setOption redraws the button's sprite and label, as Start also does
 * when inStart is set.
 */
using UnityEngine;

public class gameButtons : MonoBehaviour {
	// Object
	public bool inStart;

	private bool inStatus = true;
	// Use this for initialization
	void Start () {
		if(inStart) {
			setOption("BGM",0);
			setOption("SOUND",1);
		}
	}
	
	public void goMain() {
		Application.LoadLevel("outGame");
	}
	
	public void goAgain() {
		if(dataSystem.getActionPoint() > 0) {
			Application.LoadLevel("inGame");
		} else {
			dataLog.systemMessage(dataUtil.loadLocale("shop_locale",dataSystem.getOption("LANG"),12));
		}
	}
	
	public void goQuit() {
		Application.Quit();
	}

	public void optBgm() {
		if(inStatus) {
			inStatus = false;
			changeOption("BGM",0);
			inStatus = true;
		}
	}
	
	public void optSound() {
		if(inStatus) {
			inStatus = false;
			changeOption("SOUND",1);
			inStatus = true;
		}
	}

	void changeOption(string n, int m) {
		// Any stored value other than 1 becomes 1.
		dataSystem.setOption(n,int.Parse(dataSystem.getOption(n)) == 1 ? "0" : "1");
		setOption(n, m);
	}

	void setOption(string n, int m) {
		// An unset option keeps the current sprite; the label is still set from locale entry m.
		if(dataSystem.getOption(n) != string.Empty) {
			transform.FindChild("btn" + n + "/Background").GetComponent<UISprite>().spriteName = "options_" + n.ToLower() + "_" + ( int.Parse(dataSystem.getOption(n)) == 1 ? "on" : "off");
		}
		transform.FindChild("btn" + n + "/Label").GetComponent<UILabel>().text = dataUtil.loadLocale("options_locale",dataSystem.getOption("LANG"),m);
	}
}
