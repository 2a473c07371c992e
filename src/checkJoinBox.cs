/*
 * Runs the registration panel that checkAccess opens when no account is found. It translates its
 * labels, builds one flag button for each entry of dataSystem.ServiceCountry, and tracks the
 * selected country code. checkAccess reads the choice through getLang and getNickname and calls
 * errorNickname on a rejected name. OnClose hands control back to checkAccess.reset.
 */
using UnityEngine;

using SimpleJSON;

public class checkJoinBox : MonoBehaviour {
	
	/// <summary>
	/// Holds one button per ServiceCountry entry, in the same order. checkFlag recolors all of
	/// them.
	/// </summary>
	private GameObject[] flagObject;
	/// <summary>
	/// Code compared with the third part of each flag name. Only OnClickFlag changes it.
	/// </summary>
	private string useLang = "GO";
	
	
	void Start () {
		transform.FindChild("Wrap/Title").GetComponent<UILabel>().text = dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),23);
		transform.FindChild("Wrap/grpInput/grpNickname/Summary").GetComponent<UILabel>().text = dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),24);
		transform.FindChild("Wrap/grpInput/grpCountry/Summary").GetComponent<UILabel>().text = dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),26);
		
		transform.FindChild("Wrap/grpButton/btnOkay/Label").GetComponent<UILabel>().text = dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),21);
		transform.FindChild("Wrap/grpButton/btnCancel/Label").GetComponent<UILabel>().text = dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),22);
		
		loadFlag();
	}

	public void OnClose () {
		transform.parent.GetComponent<checkAccess>().reset();
		gameObject.SetActive(false);
	}
	
	public string getNickname() {
		// Removes every space, so a name made only of spaces comes back empty.
		return transform.FindChild("Wrap/grpInput/grpNickname/Nickname/Label").GetComponent<UILabel>().text.Replace(" ", string.Empty);
	}
	
	public void errorNickname () {
		GameObject useObj = transform.FindChild("Wrap/grpInput/grpNickname").gameObject;
		// Removing any earlier tween first stops repeated errors from stacking several TweenScale
		// components.
		Destroy(useObj.GetComponent<TweenScale>());
		TweenScale tween = useObj.AddComponent<TweenScale>();
		tween.from = new Vector3(1.2f,1.2f,1f);
		// The curve goes 1, 0, 1. Over 0.3 seconds the scale starts at the tween's end value,
		// reaches the from value of 1.2 at the midpoint, and returns.
		tween.animationCurve = new AnimationCurve(new Keyframe(0,1),new Keyframe(0.5f,0),new Keyframe(1,1));
		tween.duration = 0.3f;
        tween.Play();
		
	}
	
	public string getLang () {
		return useLang;
	}
	
	// flag sprite : national code
	void loadFlag () {
		GameObject flagSprite = Resources.Load("Flags/FLAG_60") as GameObject;
		GameObject scrollList = transform.FindChild("Wrap/grpInput/grpCountry/Country (Clipped View)/Grid").gameObject;
		
		flagObject = new GameObject[dataSystem.ServiceCountry.Length];
		
		for (int i=0; i<dataSystem.ServiceCountry.Length; i++) {
			// Only the text before the first colon, the country code, is used.
			string[] country = dataSystem.ServiceCountry[i].Split(":"[0]);
			
			flagObject[i] = NGUITools.AddChild(scrollList, flagSprite.gameObject);
			string s;
			
			// Pads the index with zeros to three digits. Index 7 with code KR gives FLAG_007_KR,
			// and the code is read back as the third underscore-separated part, so codes must not
			// contain underscores.
			if (i < 10) {
				s = "00";
			} else if (i < 100) {
				s = "0";
			} else {
				s = string.Empty;
			}
			
			flagObject[i].name = "FLAG_" + s + i.ToString() +"_"+country[0];
			flagObject[i].GetComponent<UISprite>().spriteName = "NATIONAL_FLAG_"+ (country[0]);
			EventDelegate.Add(flagObject[i].GetComponent<UIButton>().onClick, new EventDelegate(this, "OnClickFlag"));
		}
		checkFlag();
	}
	
	void OnClickFlag () {
		string[] nameParts = UIButton.current.name.Split("_"[0]);
		useLang = nameParts[2];
		checkFlag();
	}
	
	void checkFlag () {
		foreach(GameObject obj in flagObject) {
			string[] nameParts = obj.name.Split("_"[0]);
			// The selected flag is white and all others are gray. defaultColor is set as well, so
			// the button returns to the same color after hover or press.
			Color flagColor = (nameParts[2] == useLang ? Color.white : Color.gray);
			obj.GetComponent<UISprite>().color = flagColor;
			obj.GetComponent<UIButton>().defaultColor = flagColor;
		}
	}
}
