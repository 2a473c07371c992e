// Stand-in for the UI toolkit on top of the engine: widgets (sprites, labels, textures, panels),
// buttons with onClick and UIButton.current, EventDelegate, NGUITools.AddChild and tweens that move
// their value over time. State only: nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100, height = 100, depth;
	public float alpha { get { return color.a; } set { color.a = value; } }
	public virtual Vector2 localSize { get { return new Vector2(width, height); } }
	/// <summary>
	/// An empty body in this stub. In NGUI it sets the widget to whole-pixel values, and sprites
	/// and textures also take their source size.
	/// </summary>
	public void MakePixelPerfect() {}
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public UIAtlas atlas;
	public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
	string mText = string.Empty;
	// The toolkit keeps a null text as empty.
	public string text { get { return mText; } set { mText = value ?? string.Empty; } }
	public int fontSize = 20;
	public override Vector2 localSize
	{
		get
		{
			int w = 0;
			string[] lines = text.Split('\n');
			foreach(string l in lines) w = Math.Max(w, l.Length);
			return new Vector2(w * fontSize / 2, lines.Length * fontSize);
		}
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour {}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector4 clipRange;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 640;
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	public float cellHeight = 200f;
	void Update()
	{
		if(!repositionNow) return;
		repositionNow = false;
		Reposition();
	}
	public void Reposition()
	{
		int i = 0;
		// Only active children are placed, in one column and in their current order, each
		// cellHeight lower than the one before. NGUI's grid also offers rows, cell widths, items
		// per line and sorting.
		foreach(Transform t in transform)
			if(t.gameObject.activeSelf) t.localPosition = new Vector3(0, -cellHeight * i++, 0);
	}
}

public class UIPlaySound : MonoBehaviour
{
	public float volume = 1f;
}

public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = string.Empty;
	public int framesPerSecond = 30;
	public bool loop = true;
}

public class UICamera : MonoBehaviour
{
	public class Touch { public Vector2 pos; }
	/// <summary>
	/// Always zero in this stub, and GetTouch gives an empty touch, unlike NGUI, which reports the
	/// touches that are active.
	/// </summary>
	public static int touchCount { get { return 0; } }
	public static Vector2 lastTouchPosition;
	public static Touch GetTouch(int i) { return new Touch(); }
	/// <summary>
	/// Always misses and leaves hit at its default, unlike NGUI, which finds the UI collider under
	/// the given screen point.
	/// </summary>
	public static bool Raycast(Vector3 p, out RaycastHit hit) { hit = new RaycastHit(); return false; }
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public Color defaultColor = Color.white;

	void OnClick()
	{
		if(!enabled) return;
		UIButton before = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = before;
	}
}

public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if(target != null) target.invoke(methodName, null);
	}

	public static void Add(List<EventDelegate> list, EventDelegate d)
	{
		foreach(EventDelegate e in list) if(e.target == d.target && e.methodName == d.methodName) return;
		list.Add(d);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach(EventDelegate d in list.ToArray()) d.Execute();
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		GameObject g = new GameObject("GameObject");
		place(parent, g);
		return g;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject g = UnityEngine.Object.Instantiate(prefab) as GameObject;
		place(parent, g);
		return g;
	}

	static void place(GameObject parent, GameObject g)
	{
		if(parent != null)
		{
			g.transform.parent = parent.transform;
			g.layer = parent.layer;
		}
		g.transform.localPosition = Vector3.zero;
		g.transform.rotation = Quaternion.identity;
		g.transform.localScale = Vector3.one;
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop }
	public static UITweener current;

	public Style style = Style.Once;
	public float duration = 1f, delay;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor, wait;
	bool forward = true, begun;

	public void Play() { Play(true); }
	public void Play(bool f)
	{
		forward = f;
		enabled = true;
	}

	void Update()
	{
		float dt = engineHost.step;
		if(!begun) { begun = true; wait = delay; }
		if(wait > 0f) { wait -= dt; return; }
		factor += (duration > 0f ? dt / duration : 1f) * (forward ? 1f : -1f);
		if(style == Style.Loop && factor > 1f) factor -= 1f;
		bool end = style == Style.Once && (factor >= 1f || factor <= 0f);
		if(end) factor = Mathf.Clamp01(factor);
		sample();
		if(end)
		{
			enabled = false;
			begun = false;
			UITweener before = current;
			current = this;
			EventDelegate.Execute(onFinished);
			current = before;
		}
	}

	void sample() { apply(animationCurve.Evaluate(factor)); }
	protected abstract void apply(float f);
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void apply(float f)
	{
		float v = from + (to - from) * f;
		UIWidget w = GetComponent<UIWidget>();
		if(w != null) w.alpha = v;
		UIPanel p = GetComponent<UIPanel>();
		if(p != null) p.alpha = v;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void apply(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void apply(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	protected override void apply(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if(w != null) w.color = Color.Lerp(from, to, f);
	}
}
