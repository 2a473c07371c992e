/*
 * Shows the stage number as up to four digit sprites; stage 12 shows 1 and 2, and the last two
 * sprites are set to none.
 */
using UnityEngine;

public class objStage : MonoBehaviour {
    public UISprite[] childSprite;

	void Start () {
        string arrStage = dataSystem.getStage().ToString();
        for (int i = 0; i < 4; i++) {
            if (i + 1 <= arrStage.Length) {
                childSprite[i].spriteName = "text_stage_number_" + arrStage[i];
            } else {
                childSprite[i].spriteName = "none";
            }
        }
	}

    public void OnDestroy() {
        Destroy(gameObject);
    }
}
