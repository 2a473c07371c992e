/*
 * Runs the Test scene of the device-test project, and once the game itself, to check dialog boxes,
 * device bridge messages and small animation, button and timing scripts. count walks every root
 * and all its children and counts objects by name, so a duplicate box shows up as 2.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J48-J50: messages and dialogs, the device bridge, the small behaviours (the example's Test scene).
public class smallTests : hostTest
{
	int count(string name) { return engineHost.rootObjects().SelectMany(r => r.GetComponentsInChildren<Transform>()).Count(t => t.name == name); }

	[Fact]
	public void J48_messagesAndDialogs()
	{
		// the test script's box, one at a time: the X closes it; its OK runs the event and closes it
		start("device-test", "Test");
		// Clicking twice still leaves only one box.
		run("click btnWrapBox", "click btnWrapBox");
		Assert.Equal(1, count("WrapBox"));
		run("click WrapBox/Wrap/btnClose", "wait 0.3");
		Assert.Equal(0, count("WrapBox"));
		run("click btnWrapBox", "click WrapBox/Wrap/btnCancel", "wait 0.3");
		// Exactly one RUN OK line shows that the event ran once.
		Assert.Equal(1, printed.Count(l => l == "log: RUN OK!"));
		Assert.Equal(0, count("WrapBox"));

		// the shop's messages, one at a time; the quit confirmation sizes itself, fades and scales in, and its Cancel closes it
		start();
		join();
		run("click btnBuy", "wait 0.1", "click btnBuy");
		Assert.Equal(1, count("_sysMessage"));
		run("press Pause 0.02");
		Assert.True(gameHost.find("WrapBox").GetComponent<UIPanel>().alpha < 1f);
		run("wait 0.3");
		Assert.Equal(1f, gameHost.find("WrapBox").GetComponent<UIPanel>().alpha);
		Assert.Equal(1f, gameHost.find("WrapBox/Wrap").transform.localScale.x);
		// The confirmation's width is ten per character of its text plus 100, e.g. 400 for 30
		// characters.
		Assert.Equal(locale("system_locale", 20).Length * 10 + 100, gameHost.find("WrapBox/Wrap").GetComponent<UISprite>().width);
		run("click WrapBox/Wrap/btnCancel", "wait 0.3");
		Assert.Equal(0, count("WrapBox"));
		Assert.False(Application.quit);
	}

	[Fact]
	public void J49_deviceBridge()
	{
		start("device-test", "Test");
		// OnLoad calls CheckTest on the Android current activity, which the host prints as a
		// device line.
		run("send Device OnLoad");
		Assert.Contains("device: com.unity3d.player.UnityPlayer.currentActivity.CheckTest()", printed);
		run("send Device AndroidMessage paid ok");
		Assert.Equal("paid ok", label("MsgLabel/Label"));
		Assert.Equal("paid ok", msg());
	}

	[Fact]
	public void J50_smallBehaviours()
	{
		start("device-test", "Test");
		Material sheet = gameHost.find("Sheet").GetComponent<Renderer>().material;
		objAnimation ani = gameHost.find("Sheet").GetComponent<objAnimation>();
		run("wait 0.5");
		// The sheet offset steps with time: 0.75 at 0.5 s and back to 0 at 0.65 s; motion 1 moves
		// it to row 0.5, and rewind steps x back.
		Assert.Equal(new Vector2(0.75f, 0f).x, sheet.mainTextureOffset.x, 3);
		run("wait 0.15");
		Assert.Equal(0f, sheet.mainTextureOffset.x);
		ani.aniMotion = 1;
		run("wait 0.35");
		Assert.Equal(0.5f, sheet.mainTextureOffset.y, 3);
		Assert.Equal(0.5f, sheet.mainTextureOffset.x, 3);
		ani.aniRewind = true;
		run("wait 0.15");
		Assert.Equal(0.25f, sheet.mainTextureOffset.x, 3);
		Assert.Equal(0.5f, gameHost.find("Frame").GetComponent<Renderer>().material.mainTextureOffset.x, 3);

		run("send Button OnHover");
		Assert.Equal("btn_hover", sprite("Button"));
		run("send Button OnIdle", "click Crystal");
		Assert.Equal("btn_idle", sprite("Button"));
		Assert.Equal(-200f, gameHost.find("Grid/Row_2").transform.localPosition.y);

		run("wait 0.2");
		Assert.False(shown("Timed"));
		Assert.True(shown("Waiting"));
		// Across 20 frames the Blink renderer is seen both on and off.
		Assert.Equal(2, Enumerable.Range(0, 20).Select(i => { engineHost.frame(); return gameHost.find("Blink").GetComponent<Renderer>().enabled; }).Distinct().Count());
		run("wait 2");
		Assert.False(shown("Waiting"));
		Assert.False(shown("BlinkOut"));
		Assert.True(gameHost.find("Blink").GetComponent<Renderer>().enabled);
		// Once done, the blink script removes itself and leaves the renderer on.
		Assert.Null(gameHost.find("Blink").GetComponent<objBlink>());

		// The printed number has thousands separators.
		Assert.Contains("log: 1,234,567,890", printed);
		Assert.Contains("log: device-test", printed);
		Assert.Empty(engineHost.errors);
	}
}
