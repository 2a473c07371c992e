/*
 * Destroys its object waitTime seconds after Start, or after a later runDestroy call if waitTime
 * was not positive at Start.
 */
using UnityEngine;							

public class waitDestroy : MonoBehaviour {							

    public float waitTime;
	private float inTime;							

	private void Start() {
		if (waitTime > 0)
            runDestroy();
	}
	private void Update() {
		if (inTime > 0 && inTime <= Time.time) {
			Destroy(gameObject);
		}	
	}

	public void runDestroy() {
        this.inTime = Time.time + waitTime;
	}
}
