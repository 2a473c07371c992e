/*
 * Shows acquired score while status is true, counting up by one per frame toward dataSystem's
 * value and jumping down at once if that value drops.
 */
using UnityEngine;

public class objGameScore : MonoBehaviour {
	private int intNum;

	void Start () {
		this.intNum = dataSystem.getAcquiredScore();
	}
	
	void Update () {
		if (dataSystem.getStatus()){
			if (this.intNum < dataSystem.getAcquiredScore()) {
				this.intNum ++;
				GetComponent<UILabel>().text = this.intNum.ToString();
			} else if (this.intNum > dataSystem.getAcquiredScore()) {
				this.intNum = dataSystem.getAcquiredScore();
				GetComponent<UILabel>().text = this.intNum.ToString();
			}
		}
	}
}
