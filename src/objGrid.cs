/*
 * Makes the sibling UIGrid re-lay out its children on every frame.
 */
using UnityEngine;

public class objGrid : MonoBehaviour {
	
	void Update () {
		GetComponent<UIGrid>().repositionNow = true;
	}
	
}
