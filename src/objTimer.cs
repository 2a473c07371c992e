/*
 * Shows the meteor time, rounded up and floored at zero, as digit sprites in objNumbers, hiding
 * positions past its length. A time of 12.3 becomes 13, so the first two sprites show 1 and 3 and
 * the rest are hidden.
 */
using UnityEngine;

public class objTimer : MonoBehaviour {
    private float maxTimer = 999.999F;
	
	void Update () {
        if (dataSystem.getStatus() && dataSystem.metTime > 0) {
            float fTime = Mathf.Ceil(dataSystem.getMeteorTime());
            fTime = fTime > 0 ? fTime : 0;
            string sTime = fTime.ToString();
            if (fTime < this.maxTimer) {
                int i = 0;
                foreach (GameObject objNumber in objNumbers) {
                    // Strings longer than three characters leave the digits as they were.
                    if (sTime.Length > 3) {
                        break;
                    } else if (sTime.Length > i) {
                        objNumber.GetComponent<UISprite>().enabled = true;
                        objNumber.GetComponent<UISprite>().spriteName = "timer_numbers_" + sTime[i];
                    } else {
                        objNumber.GetComponent<UISprite>().enabled = false;
                    }
                    i++;
                }
            } else {
                // From 1000 up, the time is reset to 999.999 and every digit shows 9.
                dataSystem.resetMeteorTime();
                dataSystem.addMeteorTime(this.maxTimer);
                foreach (GameObject objNumber in this.objNumbers) {
                    objNumber.GetComponent<UISprite>().spriteName = "timer_numbers_9";
                }
            }
        }
	}

    public GameObject[] objNumbers;
}
