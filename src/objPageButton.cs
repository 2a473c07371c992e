/*
 * Slides a menu button between its lowered position at y -50 and its raised position at y 0. It
 * moves 3 units every 0.01 seconds and snaps to the exact end point when done. OnEnabled stops the
 * opposite coroutine before starting its own, so the two never move the button at once.
 * OnGameStart loads the inGame scene only while action points remain.
 */
using UnityEngine;
using System.Collections;

public class objPageButton : MonoBehaviour {
	
	// Game Start btn speed 
	private float btnSpeed = 3.0f;
	
	public void OnGameStart() {
		
		if(dataSystem.getActionPoint() > 0) {
			Application.LoadLevel ("inGame");
		} else {
			dataLog.systemMessage(dataUtil.loadLocale("shop_locale",dataSystem.getOption("LANG"),12));
		}
		
	}
	
	public void OnClear() {
		transform.localPosition = new Vector3(0,-50,0);
	}
	
	public void OnEnabled(bool n) {
		
		if(n) {
			StopCoroutine("WaitFalse");
			StartCoroutine("WaitTrue");
		}
		else {
			StopCoroutine("WaitTrue");
			StartCoroutine("WaitFalse");
		}
		
	}
	
	private IEnumerator WaitTrue() {
		
		yield return new WaitForSeconds(0.1f);
		
		while(transform.localPosition.y < 0) {
			transform.localPosition += new Vector3(0,btnSpeed,0);
			yield return new WaitForSeconds(0.01f);
		}
		
		transform.localPosition = new Vector3(0,0,0);
	}
	
	
	private IEnumerator WaitFalse() {
		
		// From y 0, the button reaches -51 after 17 steps and is then snapped back to -50.
		while(transform.localPosition.y >= -50) {
			transform.localPosition -= new Vector3(0,btnSpeed,0);
			yield return new WaitForSeconds(0.01f);
		}
		
		transform.localPosition = new Vector3(0,-50,0);
	}
	
}
