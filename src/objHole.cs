/*
 * Reacts to meteors in the hole. On first contact it resets the sound if sound is enabled and
 * calls objMeteor.checkMove on the meteor. triggerObject holds meteors already handled, so each
 * contact acts once until OnTriggerExit removes the meteor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class objHole : MonoBehaviour {
    private System.Collections.ArrayList triggerObject = new System.Collections.ArrayList();

    void Start() {
        GetComponent<UISprite>().enabled = true;
    }

    void OnTriggerStay(Collider hit) {
        switch (hit.gameObject.tag) {
            case "Meteor":
                if (checkObject(hit.gameObject)) {
                    triggerObject.Add(hit.gameObject);
                    if (int.Parse(dataSystem.getOption("SOUND")) == 1) {
                        // Turning the AudioSource off first gives each new meteor a fresh enable,
                        // even if the source is already on.
                        GetComponent<AudioSource>().enabled = false;
                        GetComponent<AudioSource>().enabled = true;
                    }
                    hit.GetComponent<objMeteor>().checkMove();
                }
                break;
        }
    }

    void OnTriggerExit(Collider hit) {
        if (triggerObject.Count > 0) {
            foreach (GameObject obj in triggerObject) {
                if (obj == hit.gameObject) {
                    // The break after Remove is needed, because the ArrayList enumerator throws
                    // once the list changes.
                    triggerObject.Remove(obj);
                    break;
                }
            }
        }
    }

    private bool checkObject(GameObject m) {
        if (triggerObject.Count > 0) {
            foreach (GameObject obj in triggerObject) {
                if (obj == m) {
                    return false;
                }
            }
            return true;
        } else {
            return true;
        }
    }
}
