/*
 * Mutes and disables this object's AudioSource at start, then checks the BGM option after each
 * frame and plays the source only when that option parses to 1.
 */
using UnityEngine;

public class UISoundBGM : MonoBehaviour {

    /// <summary>
    /// Starts at 0, so a BGM value of 0 on the first check changes nothing and keeps the state set
    /// in Start.
    /// </summary>
    private int inSound = 0;
    private float inVolume = 0.2f;

    void Start() {

        GetComponent < AudioSource > ().volume = inVolume;
        GetComponent < AudioSource > ().mute = true;
        GetComponent < AudioSource > ().enabled = false;
    }

    void LateUpdate() {
        
        if (int.Parse(dataSystem.getOption("BGM")) != inSound) {

            inSound = int.Parse(dataSystem.getOption("BGM"));

            GetComponent < AudioSource > ().mute = inSound != 1;
            GetComponent < AudioSource > ().enabled = inSound == 1;
        }
    }
}
