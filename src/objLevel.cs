/*
 * Refreshes this label every frame with the character's current Level stat.
 */
using UnityEngine;

public class objLevel : MonoBehaviour {
	
	void Update () {
		GetComponent<UILabel>().text = dataSystem.getCharStats("Level");
	}
	
}
