/*
 * Drives the Intro and Start scenes through the host harness. Each test begins with start(), feeds
 * scripted commands to run(), and then checks the scene name, widget labels, sprites, saved files
 * and static game data. Between steps, the fake server fields (version, notice, down) and the
 * Application fields (internetReachability, urls, quit) are changed. This steers the start flow
 * into its version, notice, offline, server-failure and social-login branches.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// J1-J7: the Intro and Start scenes.
public class startTests : hostTest
{
	[Fact]
	public void J1_introFadesToStart()
	{
		start();
		// The intro is still showing after three seconds and has moved to Start by four, which is
		// why the other tests wait 4 before touching Start widgets.
		run("wait 3");
		Assert.Equal("Intro", scene());
		run("wait 1");
		Assert.Equal("Start", scene());
	}

	[Fact]
	public void J2_versionCheck()
	{
		start();
		run("wait 4");
		Assert.True(shown("btnGameStart"));
		Assert.Equal(" ", label("msgSystem"));

		// Each later block restarts and then changes one server setting before the Start scene
		// makes its check.
		start();
		// A server version other than the default hides the start button and raises a wrap box
		// whose cancel button opens exactly one url.
		server.version = "9.9.9";
		run("wait 4");
		Assert.False(shown("btnGameStart"));
		Assert.Equal(locale("system_locale", 19), label("WrapBox/Wrap/Title"));
		run("click WrapBox/Wrap/btnCancel");
		Assert.Contains("market://details", Application.urls.Single());

		start();
		// With notice set, cancelling the same wrap box sets Application.quit.
		server.notice = 1;
		run("wait 4", "click WrapBox/Wrap/btnCancel");
		Assert.True(Application.quit);
	}

	[Fact]
	public void J3_languageFlags()
	{
		start();
		run("wait 4");
		Assert.Equal("lang_EN_ON", sprite("grpLanguage/EN/Background"));
		Assert.Equal("lang_KR_OFF", sprite("grpLanguage/KR/Background"));
		// Picking a flag goes straight back to Intro and writes LANG=KR into options.ini in the
		// data folder. After the intro replays, the KR flag is lit and the start button text comes
		// from the KR menu locale.
		run("click grpLanguage/KR");
		Assert.Equal("Intro", scene());
		Assert.Contains("LANG=KR", File.ReadAllLines(Path.Combine(Application.dataPath, "options.ini")));
		run("wait 4");
		Assert.Equal("lang_KR_ON", sprite("grpLanguage/KR/Background"));
		Assert.Equal(dataUtil.loadLocale("menu_locale", "KR", 12), label("btnGameStart/Label"));
	}

	[Fact]
	public void J4_knownPlayerStarts()
	{
		start();
		join();
		engineHost.load("Start");
		run("wait 1", "click btnGameStart");
		// watch collects msgSystem values for four seconds. The check drops everything before the
		// first message 2 and every blank label, then expects these seven messages in this order.
		var seen = watch("msgSystem", 4f);
		Assert.Equal(new int[]{ 2, 14, 4, 6, 8, 12, 13 }.Select(i => locale("system_locale", i)), seen.Skip(seen.IndexOf(locale("system_locale", 2))).Where(s => s != " "));
		Assert.Equal("Main", scene());
		Assert.Equal("Tester", dataSystem.getUserStats("USRNAME"));

		engineHost.load("Start");
		// With no reachability, the click shows message 27 instead of loading the player.
		Application.internetReachability = NetworkReachability.NotReachable;
		run("wait 1", "click btnGameStart");
		Assert.Equal(locale("system_locale", 27), label("msgSystem"));

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// When /user/get fails, message 0 is left on screen after two seconds.
		server.down.Add("/user/get");
		run("click btnGameStart", "wait 2");
		Assert.Equal(locale("system_locale", 0), label("msgSystem"));

		// the start button is back for another try
		server.down.Clear();
		run("click btnGameStart", "wait 4");
		Assert.Equal("Main", scene());
	}

	[Fact]
	public void J5_newPlayerJoins()
	{
		start();
		run("wait 4", "click btnGameStart", "wait 1");
		Assert.True(shown("JoinBox"));
		// The tapped flag turns white and the other flags, such as FLAG_000_GO, turn gray.
		run("click Grid/FLAG_009_KR");
		Assert.Equal(Color.white, gameHost.find("Grid/FLAG_009_KR").GetComponent<UISprite>().color);
		Assert.Equal(Color.gray, gameHost.find("Grid/FLAG_000_GO").GetComponent<UISprite>().color);

		// Pressing okay before typing a nickname shows message 24 and adds a TweenScale to the
		// nickname group. The nickname Nova then gives message 25.
		run("click btnOkay");
		Assert.Equal(locale("system_locale", 24), msg());
		Assert.NotNull(gameHost.find("grpNickname").GetComponent<TweenScale>());
		run("input Nickname/Label Nova", "click btnOkay");
		Assert.Equal(locale("system_locale", 25), msg());

		run("click btnCancel");
		Assert.False(shown("JoinBox"));
		Assert.True(shown("btnGameStart"));

		// No flag is tapped on this second pass, yet the saved language is still KR from the first
		// pass.
		run("click btnGameStart", "wait 1", "input Nickname/Label Tester", "click btnOkay", "wait 3");
		Assert.Equal("Main", scene());
		Assert.Equal("KR", dataSystem.getUserStats("USRLANG"));
	}

	[Fact]
	public void J6_quitConfirmation()
	{
		start();
		run("wait 4");
		// The first line of userinfo.dat has the form key=value, and on a first start its value is
		// 0.
		Assert.Equal("0", File.ReadAllLines(Path.Combine(Application.dataPath, "userinfo.dat")).First().Split('=')[1]);
		// Holding Pause opens exactly one wrap box, and the okay click waits half a second after
		// it.
		run("press Pause 0.5");
		Assert.Single(engineHost.rootObjects().SelectMany(r => r.GetComponentsInChildren<plugWrapBox>()));
		Assert.Equal(locale("system_locale", 20), label("WrapBox/Wrap/Summary"));
		run("wait 0.5", "click WrapBox/Wrap/btnOkay");
		Assert.True(Application.quit);
	}

	[Fact]
	public void J7_socialLogin()
	{
		start();
		run("wait 4", "click btnFacebook");
		// Before any account is set, the button shows EN system message 3 and stays enabled for
		// another try.
		Assert.Equal(dataUtil.loadLocale("system_locale", "EN", 3), label("msgSystem"));
		Assert.True(gameHost.find("btnFacebook").GetComponent<UIButton>().enabled);

		// the social login hands over to the game start, which loads the player and comes back
		FB.setAccount("fb_200001", "Sam Player", "sam@example.com", "http://127.0.0.1:1/sam.png",
			new string[][]{ new string[]{ "fb_100001", "Nova", "http://127.0.0.1:1/nova.png" } },
			new string[][]{ new string[]{ "fb_300001", "Rui", "http://127.0.0.1:1/rui.png" } });
		// The display name is stored without its space. The friend from the first list is readable
		// through getFriend, and the id from the second list becomes a key of dataInviteFriends.
		run("click btnFacebook", "wait 5");
		Assert.Equal("Main", scene());
		Assert.Equal(new[]{ "5", "10", "1000", "1" }, new[]{ label("Energy/ActionPoint"), label("Status/Cash"), label("Status/Gold"), label("Status/Level") });
		Assert.Equal("SamPlayer", dataSystem.getUserStats("USRNAME"));
		Assert.Equal("Nova", dataSystem.getFriend("fb_100001", "Name"));
		Assert.True(dataSystem.dataInviteFriends.ContainsKey("fb_300001"));
		Assert.Empty(engineHost.errors);

		engineHost.load("Start");
		// The logout message keeps the Start scene and empties FB.UserId.
		run("send Access OnFacebookLogout");
		Assert.Equal("Start", scene());
		Assert.Equal(string.Empty, FB.UserId);
	}
}
