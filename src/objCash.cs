/*
 * Eases a UILabel toward dataSystem.getCash, closing a tenth of the gap each frame while that
 * tenth is over 10, then snapping to the real value.
 */
using UnityEngine;

public class objCash : MonoBehaviour {
	
	int useCash;
	
	void Start() {
		useCash = dataSystem.getCash();
		(this.GetComponent<UILabel>()).text = useCash.ToString();
	}
	
	void Update() {
		
		int tmpCash = dataSystem.getCash();
		
		if(useCash > tmpCash) {
			
			// Example: shown 1000 and actual 0 give a step of 100, so the label shows 900; any gap
			// under 110 gives a step of 10 or less and snaps.
			int updateUsedCash = (useCash - tmpCash) / 10;
			useCash = updateUsedCash > 10 ? useCash - updateUsedCash : tmpCash;
			(this.GetComponent<UILabel>()).text = useCash.ToString();
			
		} else if(useCash < tmpCash){
			
			int updateUsedCash = (tmpCash - useCash) / 10;
			useCash = updateUsedCash > 10 ? useCash + updateUsedCash : tmpCash;
			(this.GetComponent<UILabel>()).text = useCash.ToString();
			
		}
		
	}
	
}
