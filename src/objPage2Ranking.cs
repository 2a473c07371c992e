/*
 * Builds the ranking list inside a clipped grid and switches between the world ranking and the
 * Facebook friend ranking. Each tab's coroutine fetches JSON once and caches it in dataSystem, so
 * later tab switches rebuild from the cache without a request. Rows are created from Resources
 * prefabs and tracked in objList, so clearList can destroy them before the next build.
 * selectRanking and each coroutine set inStatus to false, and only the end of a coroutine path
 * sets it back, so clicks during a load are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;

/*******************************************
 * SkyDrop - 페이지 2 랭킹
 *******************************************/
public class objPage2Ranking : MonoBehaviour
{
	private GameObject objGrid;
	/// <summary>
	/// Every row GameObject added to the grid since the last clearList.
	/// </summary>
	private ArrayList objList	= new ArrayList();
	private bool inStatus = true;
	
	private void Awake() {
		transform.FindChild("Title/Ranking_World/Label").GetComponent<UILabel>().text	= dataUtil.loadLocale("main_locale",dataSystem.getOption("LANG"),0);
		transform.FindChild("Title/Ranking_Friend/Label").GetComponent<UILabel>().text	= dataUtil.loadLocale("main_locale",dataSystem.getOption("LANG"),1);
		
		objGrid		= transform.FindChild("Ranking (Clipped View)/Grid").gameObject;
	}
	/// <summary>
	/// The world ranking is shown first.
	/// </summary>
	private void Start() { StartCoroutine("WaitWorldRequest"); }
	
	public void selectRanking() {
		if(inStatus) {
			inStatus = false;
			// Hides the Facebook connect prompt that the friend tab may have shown.
			transform.FindChild("connectFacebook").gameObject.SetActive(false);
			transform.FindChild("Title/Ranking_World/Background").GetComponent<UISprite>().enabled	= false;
			transform.FindChild("Title/Ranking_Friend/Background").GetComponent<UISprite>().enabled	= false;
			// Highlights only the clicked tab; UIButton.current is the button whose click called
			// this method.
			UIButton.current.transform.FindChild("Background").GetComponent<UISprite>().enabled	= true;
			
			switch(UIButton.current.name) {
				case "Ranking_World"	:
					StartCoroutine("WaitWorldRequest");
					break;
				case "Ranking_Friend"	:
					StartCoroutine("WaitFriendRequest");
					break;
			}
		}
	}
	
	private IEnumerator WaitWorldRequest()
	{
		inStatus = false;
		
		// Requests only while nothing is cached; a failed request leaves the cache null, so the
		// next visit tries again.
		if(dataSystem.dataRankingWorld == null) {
			Hashtable udata = new Hashtable();
			udata.Add("USRCODE"	, dataSystem.getUserStats("USRCODE"));
			
			WWW www				= SimpleWWW.ConnWWW.url("/ranking/world",udata);
			yield return www;
			
			if(www.error != null || www.text == string.Empty) {
				dataLog.systemMessage(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),0));
				inStatus = true;
				yield break;
			}
			
			dataSystem.dataRankingWorld = JSON.Parse(www.text);
		}
		
		// Whether cached or fresh, a response whose first element is not 1 shows the network
		// message and builds no rows.
		if(dataSystem.dataRankingWorld[0].AsInt != 1) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),0));
			inStatus = true;
			yield break;
		}
		
		clearList();
		
		// 유저 정보
		GameObject defObj	= Resources.Load("Page/ItemWorldRanking") as GameObject;
		// The first row is the player's own entry from dataRankingWorld[1][0].
		GameObject userObj	= NGUITools.AddChild(objGrid,defObj);
		userObj.GetComponent<objWorldRanking>().setUser(
			dataSystem.dataRankingWorld[1][0][0].Value,		//CODE
			dataSystem.dataRankingWorld[1][0][1].Value,		//NAME
			dataSystem.dataRankingWorld[1][0][2].Value,		//SCORE
			dataSystem.dataRankingWorld[1][0][3].Value,		//FACEBOOK CODE
			dataSystem.dataRankingWorld[1][0][4].Value);	//LEVEL
		
		addList(userObj);
		
		// 세계 TOP 리스트
		if(dataSystem.dataRankingWorld[1][1].Count > 0) {
			for(int i=0;i<dataSystem.dataRankingWorld[1][1].Count;i++) {
				JSONNode worldRank	= dataSystem.dataRankingWorld[1][1][i];
				GameObject obj		= NGUITools.AddChild(objGrid,defObj);
				obj.GetComponent<objWorldRanking>().setWorld(
					worldRank[0].Value,	//NAME
					worldRank[1].Value,	//LEVEL
					worldRank[2].Value,	//SCORE
					worldRank[3].Value,	//FACEBOOK CODE
					(i+1).ToString());		//RANK
				addList(obj);
			}
		}
		
		// Moves the clipped view back to its start position and clip area after rebuilding.
		transform.FindChild("Ranking (Clipped View)").transform.localPosition	= new Vector3(0f,108f,0f);
		transform.FindChild("Ranking (Clipped View)").GetComponent<UIPanel>().clipRange		= new Vector4(-0.5f, -130.0f, 601.0f, 320.0f);
		// Short pause before unlocking, so a tab cannot be clicked again straight away.
		yield return new WaitForSeconds(0.5f);
		
		inStatus = true;
	}
	
	private IEnumerator WaitFriendRequest()
	{
		inStatus = false;
		// Clears first so the connect prompt appears over an empty list.
		clearList();
		yield return new WaitForSeconds(0.1f);
		// An empty FB.UserId stops here and shows the connect prompt instead of requesting.
		if(FB.UserId == string.Empty) {
			transform.FindChild("connectFacebook").gameObject.SetActive(true);
			inStatus = true;
			yield break;
		}
		
		if(dataSystem.dataRankingFacebook == null) {
			Hashtable udata = new Hashtable();
			udata.Add("USRCODE"				, dataSystem.getUserStats("USRCODE"));
			// Sends the player's Facebook id and every known friend id as TG[id] entries.
			udata.Add("TG[" + FB.UserId + "]"	, FB.UserId);
			foreach (DictionaryEntry friends in dataSystem.dataFriends) {
				udata.Add("TG[" + friends.Key.ToString() + "]", friends.Key.ToString());
			}
						
			WWW www				= SimpleWWW.ConnWWW.url("/ranking/facebook",udata);
			yield return www;
			
			if(www.error != null || www.text == string.Empty) {
				dataLog.systemMessage(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),0));
				inStatus = true;
				yield break;
			}
			
			dataSystem.dataRankingFacebook = JSON.Parse(www.text);
		}
		
		if(dataSystem.dataRankingFacebook[0].AsInt != 1) {
			dataLog.systemMessage(dataUtil.loadLocale("system_locale",dataSystem.getOption("LANG"),0));
			inStatus = true;
			yield break;
		}
		
		// Clears again to remove anything added while the request was pending.
		clearList();
		
		GameObject defObj	= Resources.Load("Page/ItemFacebookRanking") as GameObject;
		if(dataSystem.dataRankingFacebook[1][0].Count > 0) {
			for(int i=0;i<dataSystem.dataRankingFacebook[1][0].Count;i++) {
				JSONNode facebookRank	= dataSystem.dataRankingFacebook[1][0][i];
				GameObject wrObj		= NGUITools.AddChild(objGrid,defObj);
				objFacebookRanking wr	= wrObj.GetComponent<objFacebookRanking>();
				wr.setInfo(facebookRank[0].Value,facebookRank[1].Value);
				
				// Entry 0 is a user code; the player's own row uses local stats instead of server
				// fields and opens the self view.
				if(facebookRank[0].Value == dataSystem.getUserStats("USRCODE")) {
					wr.setUser(
							dataSystem.getUserStats("USRNAME"),				// NAME
							dataSystem.getCharStats("Level"),				// LEVEL
							dataSystem.getUserStats("ImageURL"),			// IMAGEURL
							dataSystem.getUserStats("Score"),				// SCORE
							(i+1).ToString(),								// RANK
							true);
					wr.btnOpenMe();
				} else {
					// Other rows look up the friend by Facebook id in entry 1, store server score
					// entry 5 locally, and take the image URL from the local "FRIMAGE" field.
					Hashtable fd = dataSystem.getFriend(facebookRank[1].Value);
					dataSystem.setFriend(facebookRank[1].Value, "Score", facebookRank[5].Value);
					wr.setUser(
							facebookRank[2].Value,				// NAME
							facebookRank[3].Value,				// LEVEL
							fd["FRIMAGE"].ToString(),			// IMAGEURL
							facebookRank[5].Value,				// SCORE
							(i+1).ToString(),					// RANK
							false);
					// Passes entries 5 and 6 as integers to btnOpenFriend.
					wr.btnOpenFriend(facebookRank[5].AsInt,facebookRank[6].AsInt);
				}
				
				addList(wrObj);
			}
		}
		
		// The invite row is added after all friend rows and tracked like them, so clearList
		// removes it too.
		GameObject inviteObj	= NGUITools.AddChild(objGrid,Resources.Load("Page/ItemFacebookInvite") as GameObject);
		inviteObj.name			= "ItemFacebookRanking_99999";
		inviteObj.transform.FindChild("Label").GetComponent<UILabel>().text	= dataUtil.loadLocale("facebook_locale",dataSystem.getOption("LANG"),6);
		addList(inviteObj);
		
		transform.FindChild("Ranking (Clipped View)").transform.localPosition	= new Vector3(0f,108f,0f);
		transform.FindChild("Ranking (Clipped View)").GetComponent<UIPanel>().clipRange		= new Vector4(-0.5f, -130.0f, 601.0f, 320.0f);
		yield return new WaitForSeconds(0.5f);
		
		inStatus = true;
	}
	
	private void addList(GameObject n) { objList.Add(n); }
	
	/// <summary>
	/// Destroys each tracked row and empties the list; Unity carries out Destroy at the end of the
	/// frame.
	/// </summary>
	private void clearList() {
		foreach(GameObject go in objList) {
			Destroy(go);
		}
		objList.Clear();
	}
}
