/*
 * Blinks the renderer until blinkTime seconds after Start, switching visibility every sixth of a
 * second. It then either destroys the object or re-enables rendering and removes only this
 * component.
 */
using UnityEngine;

public class objBlink : MonoBehaviour {
    public bool destroyStatus;
    public float blinkTime = 2.0f;

    void Start(){
        blinkTime += Time.time;
    }

    void Update(){
        if (blinkTime > Time.time) {
            gameObject.renderer.enabled = (Mathf.Ceil(Time.time*6) % 2) != 0;
        }
        else {
            if (destroyStatus) {
                Destroy(gameObject);
            }
            else {
                gameObject.renderer.enabled = true;
                Destroy(this);
            }
        }
    }
}
