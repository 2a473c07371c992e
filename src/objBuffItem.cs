/*
 * Controls one buff icon for timer BuffNo. The icon is removed when the timer is not running or
 * reaches zero, and it blinks while four or fewer units remain.
 */
using UnityEngine;

public class objBuffItem : MonoBehaviour {

	public int BuffNo;
	/// <summary>
	/// True while no blink tween is attached. It stops Update from adding a new TweenAlpha every
	/// frame.
	/// </summary>
	private bool inStatus = true;
	
	void Start () {
		if (!dataAction.getTimer(BuffNo)) {
			Destroy(this.gameObject);
		}
	}
	
	void Update () {
		if (dataAction.getTimerInt(BuffNo) > 0) {
			if (dataAction.getTimerInt(BuffNo) <= 4) {
				if (inStatus) {
					inStatus = false;
					TweenAlpha tween = gameObject.AddComponent<TweenAlpha>();
					// With from 0, to 1 and a curve of 1, 0.2, 1, the alpha dips to 0.2 and back
					// every half second, looping.
					tween.animationCurve = new AnimationCurve(new Keyframe(0,1),new Keyframe(0.5f,0.2f),new Keyframe(1,1));
					tween.from = 0;
					tween.to = 1;
					tween.duration = 0.5f;
					tween.style = UITweener.Style.Loop;
			        tween.Play();
				}
			} else {
				// Above 4 again, the blink is removed, full alpha is restored and the guard is
				// re-armed.
				inStatus = true;
				Destroy(gameObject.GetComponent<TweenAlpha>());
				GetComponent<UIWidget>().alpha = 1f;
			}
		} else {
			Destroy(this.gameObject);
		}
	}
}
