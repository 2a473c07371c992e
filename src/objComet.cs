/*
 * Drops a comet after a delay. Until dropTime, dropLine jitters sideways by -1, 0 or 1 each step.
 * After that the line hides and the comet falls by dropSpeed per step until its y reaches minus
 * the play height, where it is destroyed.
 */
using UnityEngine;

public class objComet : MonoBehaviour {
    public float dropSpeed = 5F;
    public float dropDelay = 3F;
    private float dropTime;
    private GameObject dropLine;

    void Start() {
        dropLine = transform.FindChild("dropLine").gameObject;
        dropTime = this.dropDelay + Time.time;
    }

    void FixedUpdate() {
        if (dataSystem.getStatus()) {
            if (dropTime < Time.time) {
                 dropLine.SetActive(false);
                if ((-1 * dataSystem.getHeight()) < transform.localPosition.y) {
                    transform.localPosition = transform.localPosition - new Vector3(0, dropSpeed, 0);
                } else {
                    Destroy(gameObject);
                }
            } else {
                dropLine.transform.localPosition = new Vector3(Random.Range(-1,2), 0, 0);
            }
        }
    }
}
