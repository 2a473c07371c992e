/*
 * Sets the text of the UILabel on the child named Label.
 */
using UnityEngine;

public class plugTooltip : MonoBehaviour {

	public void setText(string n) {
		transform.FindChild("Label").GetComponent<UILabel>().text = n;
	}
}
