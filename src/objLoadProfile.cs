using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the picture at url in this object's UITexture, loaded once url is set.
/// </summary>
public class objLoadProfile : MonoBehaviour {

	public string url = string.Empty;

	private string loadUrl = string.Empty;

	void Update() {
		if(url != loadUrl) {
			loadUrl = url;
			StartCoroutine("WaitLoadRequest");
		}
	}

	IEnumerator WaitLoadRequest() {
		if(loadUrl == null || loadUrl == string.Empty)
			yield break;

		WWW www = new WWW(loadUrl);
		yield return www;

		if(www.error == null)
			GetComponent<UITexture>().mainTexture = www.texture;
	}
}
