/*
 * Logs in to Facebook and collects the profile, friends and invitable friends into FBUser. It then
 * registers them with the game server and loads the player's data before switching to the Main
 * scene. Each Graph API callback starts the next step, from OnFacebookInfo to OnFacebookFriends to
 * OnFacebookInvites to chkAuth. When no player code is stored yet, chkAuth calls
 * checkAccess.onGameStart on the same object, and that flow starts OnFacebookInfo again once the
 * player is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;

public class plugFacebook : MonoBehaviour {
	
	public UILabel system_msg;
	/// <summary>
	/// When set, an already logged-in session starts fetching as soon as initialisation succeeds.
	/// </summary>
	public bool inAuto;
	
	private bool isInit;
	
	/// <summary>
	/// Blocks a second login while one is pending. It is reset in the login callback whatever the
	/// result.
	/// </summary>
	private bool isLoginStatus = true;
	
	/// <summary>
	/// Holds the profile fields, friend ids and invites for the current pass. It is cleared at the
	/// start of each pass because Hashtable.Add throws on a key that is already present.
	/// </summary>
	Hashtable FBUser = new Hashtable();
	
	void Start () {
		this.initFacebook();
	}
	
	void btnEnabled (bool n) {
		transform.FindChild("btnFacebook").GetComponent<UIButton>().enabled = n;
		transform.FindChild("btnFacebook/Background").GetComponent<UISprite>().enabled = n;
	}
	
	
	void initFacebook() {
		if (!isInit) FB.Init(this.initTrueCallback, this.initFalseCallback);
	}
	void initTrueCallback() {
		if (FB.UserId != string.Empty && inAuto) {
			btnEnabled(false);
			StartCoroutine("OnFacebookInfo");
		}
	}
	void initFalseCallback(bool isGameShown) {}
	
	public void OnFacebookLogin () {
		if (isLoginStatus) {
			isLoginStatus = false;
			btnEnabled(false);
			system_msg.text = dataUtil.loadLocale("system_locale","EN",2);
			// Requests email, publishing and friend-list permissions, and continues in
			// loginFacebook.
			FB.Login("email, publish_actions, user_friends", loginFacebook);
		}
	}
	
	void loginFacebook(FBResult result) {
		if (result.Error != null) {
			btnEnabled(true);
			system_msg.text = dataUtil.loadLocale("system_locale","EN",3);
		} else {
			system_msg.text = dataUtil.loadLocale("system_locale","EN",14);
			StartCoroutine("OnFacebookInfo");
		}
		
		isLoginStatus = true;
	}
	
	public void OnFacebookLogout () {
		FB.Logout();
		Application.LoadLevel("Start");
	}
	
	public void OnTest () {
	}
	
	IEnumerator OnFacebookInfo () {
		FBUser.Clear();
		system_msg.text = dataUtil.loadLocale("system_locale","EN",2);
		// Waits until the end of the frame so the status text is drawn before the request goes
		// out.
		yield return new WaitForEndOfFrame();
		FB.API("me?fields=id,email,name,first_name,last_name,gender,locale,picture", Facebook.HttpMethod.GET, callbackFacebookInfo);
	}
	IEnumerator OnFacebookFriends () {
		system_msg.text = dataUtil.loadLocale("system_locale","EN",15);
		yield return new WaitForEndOfFrame();
		FB.API("me/friends?fields=id,name,picture", Facebook.HttpMethod.GET, callbackFacebookFriends);
	}
	IEnumerator OnFacebookInvites () {
		system_msg.text = dataUtil.loadLocale("system_locale","EN",17);
		yield return new WaitForEndOfFrame();
		FB.API("me/invitable_friends?fields=id,name,picture", Facebook.HttpMethod.GET, callbackFacebookInvites);
	}
	
	void callbackComplete(FBResult result) {
		if (!string.IsNullOrEmpty(result.Error)) {
			btnEnabled(true);
			system_msg.text = dataUtil.loadLocale("system_locale","EN",4);
		} else {
			FB.PublishInstall(callbackFacebookInfo);
		}
	}

	void callbackFacebookInfo(FBResult result) {
		// An empty response stops the chain and re-enables the button.
		if (result.Text != string.Empty) {
			JSONNode data = JSON.Parse(result.Text);

			FBUser.Add("id", data["id"].Value);
			FBUser.Add("email", data["email"].Value);
			FBUser.Add("name", data["name"].Value);
			FBUser.Add("first_name", data["first_name"].Value);
			FBUser.Add("last_name", data["last_name"].Value);
			FBUser.Add("gender", data["gender"].Value);
			FBUser.Add("locale", data["locale"].Value);
			FBUser.Add("picture", data["picture"]["data"]["url"].Value);
			
			StartCoroutine("OnFacebookFriends");
		} else {
			btnEnabled(true);
			system_msg.text = dataUtil.loadLocale("system_locale","EN",4);
		}
	}
	void callbackFacebookFriends (FBResult result) {
		if (result.Text != string.Empty) {
			JSONNode data = JSON.Parse(result.Text);
			// Starts empty so the loop below can append friend ids.
			FBUser.Add("friends_all", string.Empty);
			Hashtable tmpFriends = new Hashtable();
			
			for (int j=0; j<data["data"].Count; j++) {
				Hashtable tmpInfo = new Hashtable();
				tmpInfo.Add("id", data["data"][j]["id"].Value);
				tmpInfo.Add("name", data["data"][j]["name"].Value);
				tmpInfo.Add("picture", data["data"][j]["picture"]["data"]["url"].Value);
				// Keyed by friend id, so a repeated id in one response would make Add throw.
				tmpFriends.Add(data["data"][j]["id"].Value, tmpInfo);
				
				Hashtable tmpFriend = new Hashtable();
				tmpFriend.Add("Name", tmpInfo["name"]);
				tmpFriend.Add("Picture", tmpInfo["picture"]);
				tmpFriend.Add("FRIMAGE", tmpInfo["picture"]);
				tmpFriend.Add("Score", "0");
				// Gives each friend an entry in dataSystem.dataFriends with a score of 0,
				// overwriting any entry with the same id.
				dataSystem.dataFriends[data["data"][j]["id"].Value] = tmpFriend;
				
				// Builds a colon-separated list of ids. Ids 11 then 22 give "11:22", because the
				// separator is added only once the list is non-empty.
				FBUser["friends_all"] += (FBUser["friends_all"].ToString() != string.Empty ? ":" : string.Empty) + data["data"][j]["id"].Value;
			}
			FBUser.Add("friends", tmpFriends);
			
			StartCoroutine("OnFacebookInvites");
		} else {
			btnEnabled(true);
			system_msg.text = dataUtil.loadLocale("system_locale","EN",16);
		}
	}
	
	
	void callbackFacebookInvites (FBResult result) {
		if (result.Text != string.Empty) {
			JSONNode data = JSON.Parse(result.Text);
			
			Hashtable tmpInvites = new Hashtable();
			
			for (int j=0; j<data["data"].Count; j++) {

				Hashtable tmpInfo = new Hashtable();
				tmpInfo.Add("id", data["data"][j]["id"].Value);
				tmpInfo.Add("name", data["data"][j]["name"].Value);
				tmpInfo.Add("picture", data["data"][j]["picture"]["data"]["url"].Value);
				
				tmpInvites.Add(data["data"][j]["id"].Value, tmpInfo);
				dataSystem.dataInviteFriends[data["data"][j]["id"].Value] = tmpInfo;

			}
			FBUser.Add("invites", tmpInvites);
			
			StartCoroutine("chkAuth");
		} else {
			// Even when the invites request fails, the chain still goes on to chkAuth.
			StartCoroutine("chkAuth");
		}
	}

	public void RunInvite () {
		// Every invitable friend id is sent in a single request.
		string[] tmpInvites = new string[dataSystem.dataInviteFriends.Count];
		dataSystem.dataInviteFriends.Keys.CopyTo(tmpInvites, 0);
		FB.AppRequest(dataUtil.loadLocale("facebook_locale",dataSystem.getOption("LANG"),6), tmpInvites);
	}

	IEnumerator chkAuth () {
		
		system_msg.text = dataUtil.loadLocale("system_locale","EN",2);
		
		Hashtable udata = new Hashtable();
		udata.Add("USRID", FBUser["id"]);
		udata.Add("name", FBUser["name"]);
		udata.Add("first_name", FBUser["first_name"]);
		udata.Add("last_name", FBUser["last_name"]);
		udata.Add("email", FBUser["email"]);
		udata.Add("gender", FBUser["gender"]);
		udata.Add("locale", FBUser["locale"]);
		// Sends the colon-separated friend id list built in callbackFacebookFriends.
		udata.Add("fd", FBUser["friends_all"]);
		
		WWW www = SimpleWWW.ConnWWW.url("/check/user", udata);
		
		yield return www;
		
		if (www.error != null || www.text == string.Empty) {
			btnEnabled(true);
			system_msg.text = dataUtil.loadLocale("system_locale","EN",3);
			yield break;
		}
		
		// no player loaded yet: the game start identifies the social player and comes back here
		if (dataSystem.getUserStats("USRCODE") == string.Empty) {
			GetComponent<checkAccess>().onGameStart();
			yield break;
		}
		
		// request data/cdata
		udata = new Hashtable();
		udata.Add("USRCODE", dataSystem.getUserStats("USRCODE"));
		udata.Add("USRNAME", FBUser["name"]);
		udata.Add("USRIMAGE", FBUser["picture"]);
		JSONNode data = JSON.Parse(www.text);
		string tmpFriends = string.Empty;
		// The values in the server's fd object are joined with colons into FD. FD is left out when
		// that object is missing.
		if (data["fd"].AsObject != null) {
			foreach (KeyValuePair<string, JSONNode> friend in data["fd"].AsObject) {
				tmpFriends += (tmpFriends != string.Empty ? ":" : string.Empty) + (string)friend.Value;
			}
			udata.Add("FD", tmpFriends);
		}
		
		system_msg.text = dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),4);

		www = SimpleWWW.ConnWWW.url("/user/data", udata);
		
		yield return www;
		
		if (www.error != null || www.text == string.Empty) {
			btnEnabled(true);
			system_msg.text = dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),5);
			yield break;
		}
		
		dataSystem.setUserStats("ImageURL", FBUser["picture"].ToString());
		
		// cdata - stage
		system_msg.text = dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),6);
		
		www = SimpleWWW.ConnWWW.url("/cdata/stage");
		
		yield return www;
		
		if (www.error != null || www.text == string.Empty) {
			btnEnabled(true);
			system_msg.text = dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),7);
			yield break;
		}
		
		// The whole response is stored as the stage table, not just its second element.
		dataSystem.setOpenDataStage(JSON.Parse(www.text));
		
		// cdata - item
		udata = new Hashtable();
		udata.Add("lang", dataSystem.getOption("LANG"));
		system_msg.text = dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),8);
		
		www = SimpleWWW.ConnWWW.url("/cdata/item", udata);
		
		yield return www;
		
		if (www.error != null || www.text == string.Empty) {
			btnEnabled(true);
			system_msg.text = dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),9);
			yield break;
		}
		
		dataSystem.setOpenDataItem(JSON.Parse(www.text));
		
		system_msg.text = dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),10);
		
		system_msg.text = dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),12);
		// Each message stays up for the same time that is passed to ConnWWW.wait before the next
		// step.
		SimpleWWW.ConnWWW.wait(1.7f);
		yield return new WaitForSeconds(1.7f);
		system_msg.text = dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),13);
		SimpleWWW.ConnWWW.wait(0.2f);
		yield return new WaitForSeconds(0.2f);
		Application.LoadLevel("Main");
	}
	
}
