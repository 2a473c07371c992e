/*
 * Every frame copies the build version and the user code from dataSystem into the two assigned
 * labels.
 */
using UnityEngine;

public class objPage4Info : MonoBehaviour {
	
	public GameObject verObject;
	public GameObject userObject;
	void Update() {
		verObject.GetComponent<UILabel>().text = dataSystem.buildVersion;
		userObject.GetComponent<UILabel>().text = dataSystem.getUserStats("USRCODE");
	}
	
}
