/*
 * Fills one row of the friend ranking board. setInfo hands the player and friend codes to an
 * objRewardRequest on the same object, and setUser writes the name, level, score, rank badge and
 * avatar URL into named child widgets. setUser also renames the GameObject with a five-digit
 * zero-padded rank, which objRewardRequest later parses to find the row's entry in the cached
 * ranking data. The btnOpen methods then reveal the row's action button (push toggle, send or
 * invite), greyed out and disabled when it is not usable.
 */
using UnityEngine;
using System.Collections;

public class objFacebookRanking : MonoBehaviour {
	
	public string USRCODE;
	public string FBID;
	
	private bool inStatus;
	private int rewGold = 100;
	
	// Use this for initialization
	void Start () {
		StartCoroutine ("checkRequest");
	}
	
	public void setInfo(string _USRCODE, string _FBCODE) {
		
		USRCODE = _USRCODE;
		FBID = _FBCODE;
		
		// The codes are forwarded only when an objRewardRequest sits on the same GameObject, since
		// it needs them to build its present request.
		if(GetComponent<objRewardRequest>() != null) {
			GetComponent<objRewardRequest>().setUSRCode(USRCODE);
			GetComponent<objRewardRequest>().setFBCode(FBID);
		}
	}
	
	public void setUser(string _name,string _level,string _profile,string _score,string _ranking, bool _u_type) {
		
		setName(_name);
		setLevel(_level);
		setScore(_score);
		// A rank is shown only when one is given and the score is positive; an empty rank or a
		// score of 0 or -1 becomes 0, which setRanking draws as "-".
		setRanking(_ranking != string.Empty ? int.Parse(_score) > 0 ? int.Parse(_ranking) : 0 : 0);
		setProfile(_profile);
		
		// Left-pads the rank with zeros to five characters, e.g. "7" becomes "00007" and the row
		// is named ItemFacebookRanking_00007; an empty rank becomes "00000".
		for(int i=_ranking.Length; i<5; i++) _ranking = "0" + _ranking;
		
		this.name = "ItemFacebookRanking_" + _ranking;
		// Background variant 02 marks rows whose _u_type is true, variant 01 the rest.
		GetComponent<UISprite>().spriteName = "board_background_type_a_0" + (_u_type ? "2" : "1");
	}
	
	public void setName(string n) {
		transform.FindChild("Name").GetComponent<UILabel>().text = n;
	}
	
	public void setLevel(string n) {
		transform.FindChild("Level").GetComponent<UILabel>().text = n;
	}
	
	public void setProfile(string n) {
		if(n != null && n != string.Empty)
			transform.FindChild ("Profile").GetComponent<objLoadProfile>().url = n;
	}
	
	public void setScore(string n) {
		// A score of "-1" shows "-" instead of a formatted number.
		transform.FindChild("Score").GetComponent<UILabel>().text = n != "-1" ? dataUtil.number_format(n) : "-";
	}
	
	public void btnOpenMe() {
		transform.FindChild("btnReceived").gameObject.SetActive(true);
		// The push icon mirrors the stored RECEIVED option, where "1" means on.
		transform.FindChild("btnReceived/Background").GetComponent<UISprite>().spriteName = "ranking_icon_push_" + (int.Parse(dataSystem.getOption("RECEIVED")) == 1 ? "on" : "off");
	}
	
	public void btnOpenFriend(int _score, int _request) {
		
		GameObject useObject = transform.FindChild("btnSend").gameObject;
		useObject.SetActive(true);
		
		// Friends with a positive score get the action-point gift icon; others get the gold icon,
		// labelled with the rewGold amount of 100.
		if(_score > 0) {
			useObject.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ranking_icon_send_actionpoint";
		} else {
			useObject.transform.FindChild("Label").gameObject.SetActive(true);
			useObject.transform.FindChild("Label").GetComponent<UILabel>().text = rewGold.ToString ();
			useObject.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ranking_icon_send_gold";
		}
		
		// A request count of zero or less greys the button and disables its UIButton so it cannot
		// be clicked.
		if(_request <= 0) {
			useObject.transform.FindChild("Background").GetComponent<UISprite>().color = new Color32(128,128,128,255);
			useObject.GetComponent<UIButton>().enabled = false;
		}
		
	}
	
	public void btnOpenInvite(int n) {
		
		transform.FindChild("btnInvite").gameObject.SetActive(true);
		transform.FindChild("Level").gameObject.SetActive(false);
		
		// Only a value of 1 leaves the invite button usable.
		inStatus = n == 1;
		
		if(!inStatus) {
			transform.FindChild("btnInvite/Background").GetComponent<UISprite>().color = new Color32(128,128,128,255);
			transform.FindChild("btnInvite").GetComponent<UIButton>().enabled = false;
		}
	}
	
	public void setRanking(int n) {
		
		GameObject objectRanking = transform.FindChild("Ranking").gameObject;
		
		// Ranks 1 to 3 use a medal sprite and hide the number label; other ranks hide the sprite
		// and print the number, or "-" for 0 or less.
		if(1 <= n && n <= 3) {
			objectRanking.GetComponent<UISprite>().spriteName = "ranking_best_" + n.ToString ();
			objectRanking.transform.FindChild("Label").gameObject.SetActive(false);
		} else {
			objectRanking.GetComponent<UISprite>().enabled = false;
			objectRanking.transform.FindChild("Label").GetComponent<UILabel>().text = n > 0 ? n.ToString () : "-";
		}
		
	}
	
	public void checkReceived() {
		
		// Flips the stored RECEIVED option between "0" and "1", then redraws the icon from the new
		// value exactly as btnOpenMe does.
		dataSystem.setOption("RECEIVED",int.Parse (dataSystem.getOption("RECEIVED")) == 1 ? "0" : "1");
		transform.FindChild("btnReceived/Background").GetComponent<UISprite>().spriteName = "ranking_icon_push_" + (int.Parse(dataSystem.getOption("RECEIVED")) == 1 ? "on" : "off");
		
	}
	
	/// <summary>
	/// Expects plugFacebook on the row's great-grandparent in the hierarchy and asks it to run the
	/// invite flow.
	/// </summary>
	public void sendFacebookInvited() {
		
		// Send Request
		transform.parent.parent.parent.gameObject.GetComponent<plugFacebook>().RunInvite ();
		
	}
	
	// -------------------------------------------------------- Coroutine for Request
	
	private void checkCallback(FBResult result) {
		if(result.Error != null) inStatus = true;
		else inStatus = false;
	}
	
	private IEnumerator checkRequest() {
		yield return new WaitForSeconds(1.0f);
	}
	
}
