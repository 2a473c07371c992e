/*
 * Follows the SOUND option for one sound effect: on a button it sets the UIPlaySound volume to
 * inVolume or zero, otherwise it enables the AudioSource only when sound is on and inEnabled is
 * set.
 */
using UnityEngine;

public class UISoundEFT : MonoBehaviour {

    public bool inButton = false;
    public bool inEnabled = false;
    public float inVolume = 0.15f;

    /// <summary>
    /// -1 differs from a SOUND value of 0 or 1, so the first LateUpdate applies the current
    /// setting.
    /// </summary>
    private int inSound = -1;

    void Start() {

        if (inButton) {

            GetComponent < UIPlaySound > ().volume = 0;
        } else
        {

            if (!inEnabled) {

                GetComponent < AudioSource > ().enabled = false;
            }
        }
    }

    void LateUpdate() {
        
        if (int.Parse(dataSystem.getOption("SOUND")) != inSound) {

            inSound = int.Parse(dataSystem.getOption("SOUND"));

            if (inButton) {

                GetComponent < UIPlaySound > ().volume = (inSound == 1) ? inVolume : 0;
            } else
            {

                GetComponent < AudioSource > ().enabled = inSound == 1 && inEnabled;
            }
        }
    }
}
