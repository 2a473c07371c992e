// A small scene of the example that holds the device bridge and the small behaviours:
// dotnet run --project example -- --scene Test
using UnityEngine;

public static class testScene
{
	public static void register()
	{
		// The Test scene is registered under that name, with build as its builder.
		engineHost.scene("Test", build);
	}

	static void build()
	{
		GameObject anchor = ui.root();
		ui.add(anchor, "Device", typeof(AndroidManager));
		ui.label(anchor, "MsgLabel/Label");

		objAnimation sheet = ui.add(anchor, "Sheet", typeof(Renderer)).AddComponent<objAnimation>();
		sheet.numberOfFrame = 4f;
		sheet.numberOfMotion = 2f;
		sheet.aniType = 2;
		objFrame frame = ui.add(anchor, "Frame", typeof(Renderer)).AddComponent<objFrame>();
		frame.max_x = 4f;
		frame.x = 7f;
		ui.add(anchor, "Blink", typeof(Renderer), typeof(objBlink));
		// BlinkOut is built like Blink, but with destroyStatus set to true on its objBlink.
		ui.add(anchor, "BlinkOut", typeof(Renderer)).AddComponent<objBlink>().destroyStatus = true;
		ui.sprite(anchor, "Button", "btn_idle").gameObject.AddComponent<objControl>();
		ui.add(anchor, "Timed", typeof(timeDestroy));
		ui.add(anchor, "Waiting").AddComponent<waitDestroy>().waitTime = 3f;
		GameObject grid = ui.add(anchor, "Grid", typeof(UIGrid), typeof(objGrid));
		// Both rows are UILabel children of Grid, holding the texts "one" and "two".
		ui.label(grid, "Row_1", "one");
		ui.label(grid, "Row_2", "two");
		ui.add(anchor, "Crystal", typeof(objCrystal), typeof(onText), typeof(UIControl));
		GameObject tester = ui.add(anchor, "Tester", typeof(objTest));
		// ui.add finds the Tester object made above by name, so btnWrapBox becomes its child, and
		// a click calls onWrapBox on the _TestScript added to Tester.
		ui.button(anchor, "Tester/btnWrapBox", tester.AddComponent<_TestScript>(), "onWrapBox");
	}
}
