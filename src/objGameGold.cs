/*
 * Shows acquired gold in the label while status is true, counting up by one per frame toward the
 * dataSystem value and jumping straight down if that value falls.
 */
using UnityEngine;

public class objGameGold : MonoBehaviour {
    private int intNum;

    void Start () {
        this.intNum = dataSystem.getAcquiredGold();
	}
	
	void Update () {
        if (dataSystem.getStatus()){
            if (this.intNum < dataSystem.getAcquiredGold()) {
                this.intNum ++;
                GetComponent<UILabel>().text = this.intNum.ToString();
            } else if (this.intNum > dataSystem.getAcquiredGold()) {
                this.intNum = dataSystem.getAcquiredGold();
                GetComponent<UILabel>().text = this.intNum.ToString();
            }
        }
    }
}
