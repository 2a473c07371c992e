// The Main scene and the prefabs its pages load.
using UnityEngine;

public static class mainScene
{
	public static void register()
	{
		engineHost.scene("Main", main);
	}

	static void main()
	{
		GameObject anchor = ui.root();
		anchor.transform.parent.parent.gameObject.AddComponent<mainControl>();
	}
}
