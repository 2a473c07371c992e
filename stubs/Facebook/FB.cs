// Stand-in for the Facebook social SDK: FB answers from one account that the host sets up, never over a network.
using System.Collections.Generic;
using SimpleJSON;

namespace Facebook
{
	public enum HttpMethod { GET, POST }

	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);
	public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult(string text, string error) { Text = text; Error = error; }
}

public static class FB
{
	static string[] account;
	static string[][] friends;
	static string[][] invitable;

	public static string UserId { get; private set; } = "";
	public static List<string> invited = new List<string>();

	// Host and tests: the account Login signs in (friends and invitable as {id, name, picture}).
	public static void setAccount(string id, string name, string email, string picture, string[][] friends, string[][] invitable)
	{
		account = new string[] { id, name, email, picture };
		FB.friends = friends ?? new string[0][];
		FB.invitable = invitable ?? new string[0][];
	}

	public static void reset()
	{
		account = null;
		friends = invitable = null;
		UserId = "";
		invited.Clear();
	}

	/// <summary>
	/// This stub calls onInit at once and never uses onHideUnity, whereas the Facebook SDK calls
	/// onInit only after its asynchronous setup.
	/// </summary>
	public static void Init(Facebook.InitDelegate onInit, Facebook.HideUnityDelegate onHideUnity = null)
	{
		if (onInit != null) onInit();
	}

	/// <summary>
	/// No dialog is shown and scope is ignored, unlike the Facebook SDK's login dialog; the account
	/// from setAccount is signed in, or refused if none is set.
	/// </summary>
	public static void Login(string scope, Facebook.FacebookDelegate callback)
	{
		if (account == null) { Answer(callback, "", "login refused"); return; }
		UserId = account[0];
		JSONClass r = new JSONClass();
		r["user_id"] = UserId;
		Answer(callback, r.ToString(), null);
	}

	public static void Logout() { UserId = ""; }

	/// <summary>
	/// This stub only answers the callback with an empty result, while the SDK reports the install
	/// to Facebook.
	/// </summary>
	public static void PublishInstall(Facebook.FacebookDelegate callback) { Answer(callback, "", null); }

	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback)
	{
		if (UserId == "") { Answer(callback, "", "not logged in"); return; }
		string path = query.Split('?')[0].Trim('/');
		if (path == "me") {
			string name = account[1] ?? "";
			int space = name.IndexOf(' ');
			JSONClass me = new JSONClass();
			me["id"] = account[0];
			me["email"] = account[2];
			me["name"] = name;
			me["first_name"] = space < 0 ? name : name.Substring(0, space);
			me["last_name"] = space < 0 ? "" : name.Substring(space + 1);
			me["gender"] = "";
			me["locale"] = "en_US";
			me["picture"] = Picture(account[3]);
			Answer(callback, me.ToString(), null);
		} else if (path == "me/friends" || path == "me/invitable_friends") {
			JSONArray list = new JSONArray();
			foreach (string[] f in path == "me/friends" ? friends : invitable) {
				JSONClass p = new JSONClass();
				p["id"] = At(f, 0);
				p["name"] = At(f, 1);
				p["picture"] = Picture(At(f, 2));
				list.Add(p);
			}
			JSONClass r = new JSONClass();
			r["data"] = list;
			Answer(callback, r.ToString(), null);
		} else {
			Answer(callback, "", "unknown query " + query);
		}
	}

	// Invites the given ids; they are recorded in invited.
	public static void AppRequest(string message, string[] to, Facebook.FacebookDelegate callback = null)
	{
		if (UserId == "") { Answer(callback, "", "not logged in"); return; }
		JSONClass r = new JSONClass();
		JSONArray ids = new JSONArray();
		foreach (string id in to ?? new string[0]) { invited.Add(id); ids.Add(id); }
		r["to"] = ids;
		Answer(callback, r.ToString(), null);
	}

	static void Answer(Facebook.FacebookDelegate callback, string text, string error)
	{
		if (callback != null) callback(new FBResult(text, error));
	}

	static string At(string[] a, int i) { return a != null && i < a.Length && a[i] != null ? a[i] : ""; }

	static JSONNode Picture(string url)
	{
		JSONClass data = new JSONClass();
		data["url"] = url ?? "";
		JSONClass picture = new JSONClass();
		picture["data"] = data;
		return picture;
	}
}
