/*
 * Fades the intro panel in and out once on wake, and onGame loads the "Start" scene.
 */
using UnityEngine;

/*******************************************
 * SkyDrop - 소개 화면
 *******************************************/
public class objIntro : MonoBehaviour 
{
	private void Awake()
	{
		TweenAlpha twAlpha		= GetComponent<TweenAlpha>();
		twAlpha.from			= 0.0f;
		twAlpha.to				= 1.0f;
		// Alpha rises to full by 35% of the tween, holds until 65%, then falls back to 0; over 3
		// seconds that holds from about 1.05s to 1.95s after the 0.5s delay.
		twAlpha.animationCurve	= new AnimationCurve(new Keyframe(0.0f, 0.0f),new Keyframe(0.35f, 1.0f),new Keyframe(0.65f, 1.0f),new Keyframe(1.0f, 0.0f));
		twAlpha.duration		= 3.0f;
		twAlpha.delay			= 0.5f;
		twAlpha.Play();
	}
	
	public void onGame() { Application.LoadLevel("Start"); }
}
