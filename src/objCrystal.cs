/*
 * Click handler with an empty body, so clicking this object does nothing.
 */
using UnityEngine;

public class objCrystal : MonoBehaviour {
	
	public void OnClick() {
	}
	
}
