using UnityEngine;

public class objBuffItem : MonoBehaviour {

	public int BuffNo;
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
					TweenAlpha tmp = gameObject.AddComponent<TweenAlpha>();
					tmp.animationCurve = new AnimationCurve(new Keyframe(0,1),new Keyframe(0.5f,0.2f),new Keyframe(1,1));
					tmp.from = 0;
					tmp.to = 1;
					tmp.duration = 0.5f;
					tmp.style = UITweener.Style.Loop;
			        tmp.Play();
				}
			} else {
				inStatus = true;
				Destroy(gameObject.GetComponent<TweenAlpha>());
				GetComponent<UIWidget>().alpha = 1f;
			}
		} else {
			Destroy(this.gameObject);
		}
	}
}
