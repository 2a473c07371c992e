/*
 * Eases a UILabel toward dataSystem.getGold, closing a tenth of the gap each frame while that
 * tenth is over 10, then snapping to the real value.
 */
using UnityEngine;

public class objGold : MonoBehaviour {
	
	int useGold;
	
	void Start() {
		useGold = dataSystem.getGold();
		(this.GetComponent<UILabel>()).text = useGold.ToString();
	}
	
	void Update() {
		
		int tmpGold = dataSystem.getGold();
		
		if(useGold > tmpGold) {
			
			// Example: shown 500 and actual 2000 give a step of 150 upward; any gap under 110
			// snaps straight to the real value.
			int updateUsedGold = (useGold - tmpGold) / 10;
			useGold = updateUsedGold > 10 ? useGold - updateUsedGold : tmpGold;
			(this.GetComponent<UILabel>()).text = useGold.ToString();
			
		} else if(useGold < tmpGold){
			
			int updateUsedGold = (tmpGold - useGold) / 10;
			useGold = updateUsedGold > 10 ? useGold + updateUsedGold : tmpGold;
			(this.GetComponent<UILabel>()).text = useGold.ToString();
			
		}
		
	}
	
}
