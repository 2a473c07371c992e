using System.Linq;
using UnityEngine;
using Xunit;

// J48-J50: messages and dialogs, the device bridge, the small behaviours (the example's Test scene).
public class smallTests : hostTest
{
	plugWrapBox box(string summary, bool confirm = false)
	{
		plugWrapBox b = NGUITools.AddChild(gameHost.find("Anchor"), Resources.Load("WrapBox") as GameObject).GetComponent<plugWrapBox>();
		b.setConfirmType(confirm);
		b.setText("Title", summary, "OK", "Cancel");
		return b;
	}

	int count(string name) { return engineHost.rootObjects().SelectMany(r => r.GetComponentsInChildren<Transform>()).Count(t => t.name == name); }

	[Fact]
	public void J48_messagesAndDialogs()
	{
		start("device-test", "Test");
		dataLog.systemMessage("first");
		run("wait 0.1");
		dataLog.systemMessage("second");
		run("wait 0.1");
		Assert.Equal(1, count("_sysMessage"));
		Assert.Equal("second", msg());

		plugWrapBox b = box(new string('x', 60), true);
		b.setOkayEvent(new EventDelegate(gameHost.find("Tester").GetComponent<_TestScript>(), "onRun"));
		Assert.Equal(0f, b.GetComponent<UIPanel>().alpha);
		run("wait 0.3");
		Assert.Equal(1f, b.GetComponent<UIPanel>().alpha);
		Assert.Equal(60 * 10 + 100, gameHost.find("WrapBox/Wrap").GetComponent<UISprite>().width);
		box("again");
		run("wait 0.1");
		Assert.Equal(1, count("WrapBox"));
		run("click WrapBox/Wrap/btnOkay", "wait 0.3");
		Assert.Contains("log: RUN OK!", printed);
		Assert.Equal(0, count("WrapBox"));

		b = box("short");
		b.setWidth = 500;
		b.setCloseType(false);
		b.setCancelEvent(new EventDelegate(gameHost.find("Tester").GetComponent<_TestScript>(), "onRun"));
		b.runResize();
		Assert.Equal(500, gameHost.find("WrapBox/Wrap").GetComponent<UISprite>().width);
		Assert.Equal(280, gameHost.find("WrapBox/Wrap").GetComponent<UISprite>().height);
		printed.Clear();
		run("click WrapBox/Wrap/btnClose", "wait 0.3");
		Assert.Contains("log: RUN OK!", printed);
		Assert.Equal(1, count("WrapBox"));
	}

	[Fact]
	public void J49_deviceBridge()
	{
		start("device-test", "Test");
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
		Assert.Equal(new Vector2(0.75f, 0f).x, sheet.mainTextureOffset.x, 3);
		run("wait 0.15");
		Assert.Equal(0f, sheet.mainTextureOffset.x);
		ani.aniMotion = 1;
		run("wait 0.35");
		Assert.Equal(0.1f, sheet.mainTextureOffset.y, 3);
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
		Assert.Equal(2, Enumerable.Range(0, 20).Select(i => { engineHost.frame(); return gameHost.find("Blink").GetComponent<Renderer>().enabled; }).Distinct().Count());
		run("wait 2");
		Assert.False(shown("Waiting"));
		Assert.False(shown("BlinkOut"));
		Assert.True(gameHost.find("Blink").GetComponent<Renderer>().enabled);
		Assert.Null(gameHost.find("Blink").GetComponent<objBlink>());

		Assert.Contains("log: 1,234,567,890", printed);
		Assert.Contains("log: device-test", printed);
		run("click btnWrapBox", "wait 0.3", "click WrapBox/Wrap/btnCancel");
		Assert.Contains("log: RUN OK!", printed);
		Assert.Empty(engineHost.errors);
	}
}
