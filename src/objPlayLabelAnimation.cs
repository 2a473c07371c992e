/*
 * Pops up a spawned label: it scales in with an overshoot, waits, then drifts upward while fading
 * out and destroys itself. The same tweens go on a child named DoubleStatus if present, and the
 * (Clone) suffix is stripped from the name.
 */
using System;
using UnityEngine;

public class objPlayLabelAnimation:MonoBehaviour
{
	private void	Start()
	{
		base.name = base.name.Replace("(Clone)", string.Empty);
		this.setEvent(base.gameObject);
		if (base.transform.Find("DoubleStatus") != null)
		{
			this.setEvent(base.transform.Find("DoubleStatus").gameObject);
		}
		base.StartCoroutine("WaitDestroyRequest");
	}

	private System.Collections.IEnumerator	WaitDestroyRequest()
	{
		yield return new WaitForSeconds(1.5f);
		// Rises 0.5 units per step until it passes 25 units above the start, which takes 51 steps.
		float y = base.transform.localPosition.y;
		while (base.transform.localPosition.y <= y + 25f)
		{
            yield return new WaitForSeconds(0.01f);
            base.transform.localPosition += new Vector3(0f, 0.5f, 0f);
        }
		yield return new WaitForSeconds(0.5f);
		UnityEngine.Object.Destroy(base.gameObject);
	}
	
	private void	setEvent(GameObject obj)
	{
		obj.transform.localScale = new Vector3(0f, 0f, 1f);
		TweenScale tweenScale = obj.gameObject.AddComponent<TweenScale>();
        tweenScale.from = new Vector3(0f, 0f, 1f);
        tweenScale.to = new Vector3(1f, 1f, 1f);
        // The curve peaks at 1.2 halfway through, so the label briefly overshoots full size before
        // settling at 1.
        tweenScale.animationCurve = new AnimationCurve(new UnityEngine.Keyframe[]
		{
			new UnityEngine.Keyframe(0f, 0f),
			new UnityEngine.Keyframe(0.5f, 1.2f),
			new UnityEngine.Keyframe(1f, 1f)
		});
		tweenScale.style = UITweener.Style.Once;
        tweenScale.duration = 0.25f;
		tweenScale.delay = 0f;

		TweenAlpha tweenAlpha = obj.gameObject.AddComponent<TweenAlpha>();
        tweenAlpha.from = 1f;
        tweenAlpha.to = 0f;
        tweenAlpha.animationCurve = new AnimationCurve(new UnityEngine.Keyframe[]
		{
			new UnityEngine.Keyframe(0f, 0f),
			new UnityEngine.Keyframe(1f, 1f)
		});
		tweenAlpha.style = UITweener.Style.Once;
        tweenAlpha.duration = 0.75f;
		// The fade waits 1.5 seconds, the same as the coroutine's first wait, so it begins with
		// the upward drift.
		tweenAlpha.delay = 1.5f;
	}
}
