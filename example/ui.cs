// Builds scene objects as the engine editor would: named objects on a path, their components,
// field values and button/tween wiring.
using System;
using UnityEngine;

public static class ui
{
	// "UI Root/Camera/Anchor", the parent of every screen; returns Anchor.
	public static GameObject root()
	{
		GameObject r = new GameObject("UI Root");
		r.AddComponent<UIRoot>();
		return add(r, "Camera/Anchor");
	}

	/// <summary>
	/// The path is walked one part at a time, and a part is reused when Transform.Find gives a
	/// child of that name, otherwise it is created. With a null parent the first part is always a
	/// new root object. For example, "Wrap/Title" under a box that already has Wrap creates only
	/// Title. The types are added to the last object on every call, so repeating a call adds them
	/// again.
	/// </summary>
	public static GameObject add(GameObject parent, string path, params Type[] types)
	{
		Transform t = parent != null ? parent.transform : null;
		foreach(string part in path.Split('/'))
		{
			Transform c = t != null ? t.Find(part) : null;
			if(c == null)
			{
				c = new GameObject(part).transform;
				c.parent = t;
			}
			t = c;
		}
		foreach(Type type in types) t.gameObject.AddComponent(type);
		return t.gameObject;
	}

	public static T add<T>(GameObject parent, string path) where T : Component
	{
		GameObject g = add(parent, path);
		// An existing T is reused, so label, sprite and button can be called again on one path
		// without adding a second component.
		return g.GetComponent<T>() ?? g.AddComponent<T>();
	}

	/// <summary>
	/// The text defaults to one space rather than an empty string.
	/// </summary>
	public static UILabel label(GameObject parent, string path, string text = " ")
	{
		UILabel l = add<UILabel>(parent, path);
		l.text = text;
		return l;
	}

	public static UISprite sprite(GameObject parent, string path, string name)
	{
		UISprite s = add<UISprite>(parent, path);
		s.spriteName = name;
		return s;
	}

	public static UIButton button(GameObject parent, string path, MonoBehaviour target, string method)
	{
		UIButton b = add<UIButton>(parent, path);
		// With a null target no EventDelegate is added, and method is ignored.
		if(target != null) b.onClick.Add(new EventDelegate(target, method));
		return b;
	}

	public static void onFinished(UITweener t, MonoBehaviour target, string method)
	{
		t.onFinished.Add(new EventDelegate(target, method));
	}

	public static GameObject hidden(GameObject g)
	{
		g.SetActive(false);
		return g;
	}
}
