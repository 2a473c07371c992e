/*
 * Exercises the Main scene through the host as a player would: every test starts the game afresh
 * and joins a new player, then drives it with click and wait commands. It checks what labels,
 * sprites and panel heights show and what dataSystem holds, and some tests also check that
 * engineHost logged no errors. Changes the server must see as coming from elsewhere go through
 * post, after which reenter walks back into Main so the screen reflects them. Most checks follow a
 * wait long enough for a page or tween to settle.
 */
using System.Collections;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

// J8-J28: the Main scene.
public class mainTests : hostTest
{
	// objEnergy keeps the first start time of Main in a static field.
	public mainTests() { dataSystem.chkActionDate = 0; }

	// The player's own request made elsewhere (a round on another device, a paid store purchase).
	JSONNode post(string path, params string[] fields)
	{
		Hashtable h = new Hashtable();
		// Sent with the current player's code, so the server applies the request to this player.
		h.Add("USRCODE", dataSystem.getUserStats("USRCODE"));
		// Each field is split at '=': "G=5000" adds key G with value 5000, a value holding a
		// further '=' loses what follows, and a repeated name makes Hashtable.Add throw.
		foreach(string f in fields) h.Add(f.Split('=')[0], f.Split('=')[1]);
		return JSON.Parse(SimpleWWW.ConnWWW.url(path, h).text);
	}

	// Back to Start and in again: Main then shows what /user/get says now.
	void reenter() { engineHost.load("Start"); run("wait 1", "click btnGameStart", "wait 4"); }

	/// <summary>
	/// Two seconds covers the page change J8 times: under way at 0.3 s and done by 2 s.
	/// </summary>
	void page(string button) { run("click btn" + button, "wait 2"); }

	float y(string path) { return gameHost.find(path).transform.localPosition.y; }

	[Fact]
	public void J8_pages()
	{
		start();
		join();
		Assert.True(shown("PageUI/Items/Item_12"));
		// After join the page sits at -15 and btnShopPlay at 0; Setting moves the page up and
		// drops the shop list within 0.3 s, and by 2 s Options shows, with btnShopPlay lowered to
		// -50.
		Assert.Equal(-15f, y("GamePanel/Page"));
		Assert.Equal(0f, y("btnShopPlay"));
		run("click btnSetting", "wait 0.3");
		Assert.True(y("GamePanel/Page") > -15f);
		Assert.False(shown("PageUI"));
		run("wait 1.7");
		Assert.True(shown("PageUI/Options"));
		Assert.Equal(0f, y("btnPlay"));
		Assert.Equal(-50f, y("btnShopPlay"));
		page("Shop");

		GameObject shop = gameHost.find("PageUI");
		// Clicking Shop while it is already open must keep the same PageUI object.
		run("click btnShop", "wait 2");
		Assert.Same(shop, gameHost.find("PageUI"));
		foreach(string[] p in new string[][]{ new[]{ "Character", "Profile" }, new[]{ "Ranking", "Title" }, new[]{ "Message", "Messages" } })
		{
			page(p[0]);
			Assert.True(shown("PageUI/" + p[1]));
		}
		Assert.Empty(engineHost.errors);
	}

	[Fact]
	public void J9_playButton()
	{
		start();
		join();
		run("click btnShopPlay");
		Assert.Equal("inGame", scene());

		// Five rounds from elsewhere use the 5 points J10 shows at join, so after re-entering the
		// play button stays on Main with shop message 12.
		for(int i = 0; i < 5; i++) post("/game/ingame");
		reenter();
		run("click btnShopPlay");
		Assert.Equal("Main", scene());
		Assert.Equal(locale("shop_locale", 12), msg());
	}

	[Fact]
	public void J10_actionPoints()
	{
		start();
		join();
		Assert.Equal("5", label("Energy/ActionPoint"));
		Assert.Equal("MAX", label("Energy/RechargeTime"));

		post("/game/ingame");
		// One round spends a point; 1190 s later the timer must read 0:0 and one digit, so under
		// ten seconds remain and the 12 s wait refills it.
		server.advance(1190);
		reenter();
		Assert.Equal("4", label("Energy/ActionPoint"));
		Assert.Matches(@"^0:0\d$", label("Energy/RechargeTime"));
		// the server's clock follows the game's
		run("wait 12");
		Assert.Equal("5", label("Energy/ActionPoint"));
		Assert.Equal("MAX", label("Energy/RechargeTime"));
	}

	[Fact]
	public void J11_counters()
	{
		start();
		join();
		Assert.Equal("1", label("Status/Level"));
		page("Setting");
		Assert.Equal("1.0.1", label("Info/Version"));
		Assert.Equal(dataSystem.getUserStats("USRCODE"), label("Info/UserCode"));

		run("click Item_11", "click buyGold_1");
		// The gold label, sampled each frame for a second after buyGold_1, counts up from 1000
		// through 1100 and 1190 without going down and ends at 2000.
		var gold = watch("Status/Gold", 1f).Select(int.Parse).ToList();
		Assert.Equal(new[]{ 1000, 1100, 1190 }, gold.Take(3));
		Assert.Equal(gold.OrderBy(g => g), gold);
		Assert.Equal(2000, gold.Last());
		Assert.Equal("5", label("Status/Cash"));
	}

	[Fact]
	public void J12_shopList()
	{
		start();
		join();
		Assert.Equal(string.Empty, label("Item_01/Count"));
		run("click Item_01");
		Assert.True(shown("Item_01/Select"));
		Assert.Equal("Power I ", label("Info/Name"));
		Assert.Equal("Missile damage +20.", label("Info/Summary"));
		Assert.Equal("300", label("Pay/Value"));
		Assert.Equal(Color.yellow, gameHost.find("Pay/Value").GetComponent<UILabel>().color);
		Assert.False(shown("Info/Level"));

		run("click Item_07");
		Assert.False(shown("Item_01/Select"));
		Assert.Equal("paytype_cash", sprite("Info/Pay"));

		// Buying one Item_03 moves the panel on to Magazine II and turns both the price and the
		// level value red.
		run("click Item_03", "click btnBuy", "wait 0.1");
		Assert.Equal("1", label("Item_03/Count"));
		Assert.Equal("Magazine II ", label("Info/Name"));
		Assert.Equal(Color.red, gameHost.find("Pay/Value").GetComponent<UILabel>().color);
		Assert.Equal("3", label("Info/Level/Value"));
		Assert.Equal(Color.red, gameHost.find("Info/Level/Value").GetComponent<UILabel>().color);
	}

	[Fact]
	public void J13_buyItem()
	{
		start();
		join();
		run("click btnBuy");
		Assert.Equal(locale("shop_locale", 7), msg());

		run("click Item_02", "click btnBuy", "wait 0.1");
		// Item_02 takes 200 of the starting 1000 gold, sets Stat_8 to 1 and adds 200 to
		// PLAYUSEGOLD.
		Assert.Equal(800, dataSystem.getGold());
		Assert.Equal("1", dataSystem.getCharStats("Stat_8"));
		Assert.Equal("200", dataSystem.getPlayInfo("PLAYUSEGOLD"));
		Assert.Equal("1", label("Item_02/Count"));
		Assert.Equal("Range II ", label("Info/Name"));
		run("click btnBuy");
		Assert.Equal(dataUtil.loadLocale("shop_locale", "EN", 6, new[]{ "2" }), msg());

		run("click Item_01", "click btnBuy", "wait 0.1", "click btnBuy");
		Assert.Equal(dataUtil.loadLocale("shop_locale", "EN", 5, new[]{ "400" }), msg());
		run("click Item_05", "click btnBuy", "wait 0.1");
		Assert.Equal(1, dataSystem.getInven(67));
		Assert.Equal("1", label("Item_05/Count"));

		// The 5000 gold from this round lets Item_03 be bought twice until its count reads M; a
		// third try gives message 2.
		post("/game/outgame", "S=0", "G=5000", "E=300");
		reenter();
		run("click Item_03", "click btnBuy", "wait 0.1", "click btnBuy", "wait 0.1");
		Assert.Equal("M", label("Item_03/Count"));
		run("click btnBuy");
		Assert.Equal(locale("shop_locale", 2), msg());
		// The sum is every gold price paid in this test, 2600.
		Assert.Equal(200 + 300 + 100 + 500 + 1500, int.Parse(dataSystem.getPlayInfo("PLAYUSEGOLD")));
	}

	[Fact]
	public void J14_buyGold()
	{
		start();
		join();
		run("click Item_11");
		// buyGold_1 takes 5 of the 10 crystals for 1000 more gold; the earlier buyGold_3 click
		// takes none, since cash ends at 5.
		Assert.Equal("3500", label("buyGold_2/Value"));
		Assert.Equal("15", label("buyGold_2/Price"));
		run("click buyGold_3");
		Assert.Equal(dataUtil.loadLocale("shop_locale", "EN", 4, new[]{ "15" }), msg());
		run("click buyGold_1");
		Assert.Equal(5, dataSystem.getCash());
		Assert.Equal(2000, dataSystem.getGold());
	}

	[Fact]
	public void J15_buyActionPoints()
	{
		start();
		join();
		run("click Item_12");
		Assert.Equal("5", label("buyActionPoint_3/Value"));
		Assert.Equal("8", label("buyActionPoint_3/Price"));
		// buyActionPoint_3 pays 8 of 10 crystals for 5 points, 5 to 10; the 2 crystals left give
		// message 4 for buyActionPoint_2.
		run("click buyActionPoint_3");
		Assert.Equal(2, dataSystem.getCash());
		Assert.Equal(10, dataSystem.getActionPoint());
		run("click buyActionPoint_2");
		Assert.Equal(dataUtil.loadLocale("shop_locale", "EN", 4, new[]{ "3" }), msg());
	}

	[Fact]
	public void J16_buyCrystals()
	{
		start();
		join();
		// Cash stays 10 and the scene stays Main until Unibiller.completePurchase reports
		// crystal_100, which adds 100; a second later the game is at Start.
		run("click Item_10", "click buyCrystal_100", "wait 1");
		Assert.Equal(10, dataSystem.getCash());
		Assert.Equal("Main", scene());

		Unibiller.completePurchase("crystal_100");
		run("wait 0.1");
		Assert.Equal(110, dataSystem.getCash());
		run("wait 1");
		Assert.Equal("Start", scene());
	}

	[Fact]
	public void J17_shopPanels()
	{
		start();
		join();
		run("click Item_10");
		// A shop panel sits at 0 when shown and 500 when out of view, one at a time, and its close
		// button sends it back to 500.
		Assert.Equal(new[]{ 0f, 500f, 500f }, new[]{ y("shopCrystal"), y("shopGold"), y("shopActionPoint") });
		run("click Item_12");
		Assert.Equal(new[]{ 500f, 500f, 0f }, new[]{ y("shopCrystal"), y("shopGold"), y("shopActionPoint") });
		run("click shopActionPoint/Panel/btnClose");
		Assert.Equal(500f, y("shopActionPoint"));
	}

	[Fact]
	public void J18_prizeDraw()
	{
		start();
		join();
		// After btnCancel the prize box still appears and 3 of the 10 crystals are spent.
		run("click Item_09", "wait 0.5");
		Assert.Equal("Prize Draw", label("WrapBox/Wrap/Title"));
		run("click WrapBox/Wrap/btnCancel", "wait 1");
		Assert.True(shown("PrizeUI(Clone)/PrizeBox"));
		run("wait 7");
		// Single throws unless exactly one item reference from 81 to 90 has the name the prize
		// label shows.
		int prize = Enumerable.Range(81, 10).Single(i => dataSystem.getItemRefStats(i)["Name"].ToString() == label("PrizeItem/Label"));
		Assert.StartsWith("shop_item_", sprite("PrizeItem"));
		Assert.Equal(7, dataSystem.getCash());
		// Items 5 to 8 map to inventory ids 67, 68, 69 and 79; each count label shows the held
		// number, or nothing at zero.
		for(int i = 5; i <= 8; i++)
		{
			int n = dataSystem.getInven(new[]{ 67, 68, 69, 79 }[i - 5]);
			Assert.Equal(n > 0 ? n.ToString() : string.Empty, label("Item_0" + i + "/Count"));
		}
		run("wait 4");
		Assert.False(shown("PrizeUI(Clone)"));

		// The first buyGold_1 leaves 2 of the 7 crystals; the draw box then starts with message 4
		// and "1", and its btnCancel shows the crystal shop at 0.
		run("click Item_11", "click buyGold_1", "click buyGold_1", "click Item_09", "wait 0.5");
		Assert.StartsWith(dataUtil.loadLocale("shop_locale", "EN", 4, new[]{ "1" }), label("WrapBox/Wrap/Summary"));
		run("click WrapBox/Wrap/btnCancel", "wait 0.5");
		Assert.Equal(0f, y("shopCrystal"));
		Assert.Empty(engineHost.errors);
	}

	[Fact]
	public void J19_profile()
	{
		start();
		join();
		page("Character");
		Assert.Equal("Tester", label("DefaultInfo/Name"));
		Assert.Equal("Lv. 1", label("DefaultInfo/Level"));
		run("click Ability_2", "wait 0.5");
		Assert.StartsWith(dataUtil.loadLocale("shop_locale", "EN", 4, new[]{ "5" }), label("WrapBox/Wrap/Summary"));
		run("click WrapBox/Wrap/btnCancel", "wait 0.5");
		Assert.Equal(0f, y("shopCrystal"));

		// The purchase raises cash to 110; choosing both abilities costs 25, leaving 85, and
		// picking Ability_1 again only swaps the sprites, with no charge or box.
		post("/purchase/crystal/set", "ID=crystal_100");
		reenter();
		page("Character");
		run("click Ability_1", "wait 0.5", "click WrapBox/Wrap/btnCancel", "wait 0.5");
		Assert.Equal("ability_magnet_on", sprite("Ability_1"));
		run("click Ability_2", "wait 0.5", "click WrapBox/Wrap/btnCancel", "wait 0.5");
		Assert.Equal(new[]{ "ability_magnet_off", "ability_shield_on" }, new[]{ sprite("Ability_1"), sprite("Ability_2") });
		Assert.Equal(85, dataSystem.getCash());
		run("click Ability_1", "wait 0.5");
		Assert.Equal(new[]{ "ability_magnet_on", "ability_shield_off" }, new[]{ sprite("Ability_1"), sprite("Ability_2") });
		Assert.Equal(85, dataSystem.getCash());
		Assert.False(shown("WrapBox"));
	}

	[Fact]
	public void J20_playRecords()
	{
		start();
		// Written before join; the page then shows each record, PLAYTIME 3725 s as 1:02:05 (one
		// hour, two minutes, five seconds).
		File.WriteAllLines(Path.Combine(Application.dataPath, "userinfo.dat"), new[]{ "BESTWAVE=7", "BESTSCORE=12000", "BESTGAINGOLD=340",
			"PLAYGAME=12", "PLAYTIME=3725", "PLAYGAINGOLD=2100", "PLAYUSEGOLD=900", "DESTROYMETEOR=480" });
		join();
		page("Character");
		Assert.Equal(locale("charstats_locale", 4), label("PlayInfo/PlayTime"));
		Assert.Equal(new[]{ "7", "12000", "340", "12", "1:02:05", "2100", "900", "480" },
			new[]{ "BestWave", "BestScore", "BestGainGold", "PlayGame", "PlayTime", "PlayTotalGainGold", "PlayTotalUseGold", "DestroyMeteor" }.Select(n => label("PlayInfo/" + n + "/Value")));
	}

	[Fact]
	public void J21_worldRanking()
	{
		start();
		join();
		page("Ranking");
		// Row 00000 is the player, unranked and carrying a TweenColor; rows 1 and 2 come from the
		// server and there is no row 3.
		Assert.Equal("Tester", label("ItemWorldRanking_00000/Name"));
		Assert.Equal("-", label("ItemWorldRanking_00000/Ranking/Label"));
		Assert.NotNull(gameHost.find("ItemWorldRanking_00000").GetComponent<TweenColor>());
		Assert.Equal(new[]{ "Nova", "8,200", "ranking_best_1", "NATIONAL_FLAG_KR" }, new[]{ label("ItemWorldRanking_00001/Name"),
			label("ItemWorldRanking_00001/Score"), sprite("ItemWorldRanking_00001/Ranking"), sprite("ItemWorldRanking_00001/Flag") });
		Assert.Equal("NATIONAL_FLAG_US", sprite("ItemWorldRanking_00002/Flag"));
		Assert.False(shown("ItemWorldRanking_00003"));

		// With this endpoint down, leaving and returning to the page must still show the list
		// already fetched.
		server.down.Add("/ranking/world");
		page("Message");
		page("Ranking");
		Assert.Equal("Orbit", label("ItemWorldRanking_00002/Name"));
	}

	[Fact]
	public void J22_friendsRanking()
	{
		start();
		join();
		page("Ranking");
		run("click Ranking_Friend", "wait 1");
		Assert.True(shown("connectFacebook/btnFacebook"));
		Assert.False(shown("ItemWorldRanking_00000"));

		// signed in from Options, with the seeded players as friends
		FB.setAccount("fb_200001", "Sam Player", "sam@example.com", string.Empty,
			new string[][]{ new string[]{ "fb_100001", "Nova" }, new string[]{ "fb_100002", "Orbit" }, new string[]{ "fb_100003", "Pluto" } },
			new string[][]{ new string[]{ "fb_300001", "Rui" } });
		page("Setting");
		run("click grpConnect/Facebook", "wait 4");
		page("Ranking");
		run("click Ranking_Friend", "wait 1");
		// The three seeded friends and the player make four rows in this order, with no fifth.
		Assert.Equal(new[]{ "Nova", "Orbit", "Pluto", "Tester" }, Enumerable.Range(1, 4).Select(i => label("ItemFacebookRanking_0000" + i + "/Name")));
		Assert.False(shown("ItemFacebookRanking_00005"));
		Assert.Equal("8200", dataSystem.getFriend("fb_100001", "Score"));
		Assert.Equal("ranking_icon_send_gold", sprite("ItemFacebookRanking_00003/btnSend/Background"));
		Assert.Equal("ranking_icon_push_on", sprite("ItemFacebookRanking_00004/btnReceived/Background"));

		// Sending to row 1 disables its button and sets field 6 of that entry to "0"; the player's
		// own received button turns RECEIVED off.
		run("click ItemFacebookRanking_00001/btnSend");
		Assert.False(gameHost.find("ItemFacebookRanking_00001/btnSend").GetComponent<UIButton>().enabled);
		Assert.Equal("0", dataSystem.dataRankingFacebook[1][0][0][6].Value);
		run("click ItemFacebookRanking_00004/btnReceived");
		Assert.Equal("0", dataSystem.getOption("RECEIVED"));
		Assert.Equal("ranking_icon_push_off", sprite("ItemFacebookRanking_00004/btnReceived/Background"));
		run("click ItemFacebookRanking_99999/btnInvite");
		Assert.Equal(new[]{ "fb_300001" }, FB.invited);
		Assert.Empty(engineHost.errors);
	}

	[Fact]
	public void J23_inbox()
	{
		start();
		join();
		page("Message");
		Assert.Equal(new[]{ "message_icon_gold", "message_icon_point", "message_icon_crystal" }, Enumerable.Range(1, 3).Select(i => sprite("ItemMessage_" + i + "/btnReward/Background")));
		// Taking 500 gold raises 1000 to 1500 and the crystal reward raises 10 to 15; after
		// leaving and returning, the dropped and taken messages stay gone.
		Assert.Equal("500", label("ItemMessage_1/Value"));
		run("click ItemMessage_1/btnReward");
		Assert.Equal(1500, dataSystem.getGold());
		Assert.False(shown("ItemMessage_1/btnReward"));
		run("click ItemMessage_3/btnReward");
		Assert.Equal(15, dataSystem.getCash());
		run("click ItemMessage_2/btnDrop", "wait 0.1");
		Assert.False(shown("ItemMessage_2"));
		page("Setting");
		page("Message");
		Assert.False(shown("ItemMessage_3"));
		Assert.False(shown("ItemMessage_1/btnReward"));
	}

	[Fact]
	public void J25_options()
	{
		start();
		join();
		page("Setting");
		foreach(string o in new[]{ "BGM", "SOUND", "PUSH" })
		{
			run("click grpOptions/btn" + o);
			Assert.Equal("options_" + o.ToLower() + "_off", sprite("grpOptions/btn" + o));
			// Each option click turns its sprite off and writes NAME=0 to options.ini at once.
			Assert.Contains(o + "=0", File.ReadAllLines(Path.Combine(Application.dataPath, "options.ini")));
		}
		run("click grpOptions/btnTIPS");
		Assert.Equal("Tips Coming Soon.", msg());
		run("click grpOptions/btnHELP");
		Assert.Equal("Help Coming Soon.", msg());
		run("click grpOptions/btnTUTORIAL");
		Assert.True(shown("pageTutorial(Clone)"));

		// Without an account the click shows system message 3 and keeps the button usable; with
		// one, a later click logs out and returns to Start.
		run("click grpConnect/Facebook");
		Assert.Equal(locale("system_locale", 3), label("grpConnect/Message"));
		Assert.True(gameHost.find("grpConnect/Facebook/btnFacebook").GetComponent<UIButton>().enabled);
		FB.setAccount("fb_200001", "Sam Player", "sam@example.com", string.Empty, null, null);
		run("click grpConnect/Facebook", "wait 4");
		page("Setting");
		Assert.Equal("fb_200001", FB.UserId);
		Assert.Equal("facebook_icon_250_logout", sprite("grpConnect/Facebook/btnFacebook/Background"));
		run("click grpConnect/Facebook");
		Assert.Equal("Start", scene());
		Assert.Equal(string.Empty, FB.UserId);

		run("wait 1", "click btnGameStart", "wait 4");
		page("Setting");
		// A new language is stored as LANG and the game restarts from Intro.
		run("click grpLocale/Flag_KR");
		Assert.Equal("Intro", scene());
		Assert.Equal("KR", dataSystem.getOption("LANG"));
	}

	[Fact]
	public void J26_tutorialPages()
	{
		start();
		join();
		page("Setting");
		run("click grpOptions/btnTUTORIAL", "click btnPrev");
		Assert.Equal(locale("tutorial_locale", 0), label("grpPage/Page_1"));
		Assert.Equal(locale("tutorial_locale", 1), label("grpPage/Page_1/Summary"));
		Assert.False(shown("grpPage/Page_2"));
		run("click btnNext", "click btnNext", "click btnNext", "click btnNext");
		Assert.True(shown("grpPage/Page_4"));
		run("click btnPrev");
		Assert.Equal(locale("tutorial_locale", 4), label("grpPage/Page_3"));
		run("click pageTutorial(Clone)/btnClose");
		Assert.False(shown("pageTutorial(Clone)"));
	}

	[Fact]
	public void J27_localisedLabels()
	{
		start();
		join();
		page("Setting");
		run("click grpOptions/btnTUTORIAL");
		page("Message");
		Assert.Equal(locale("main_locale", 2), label("Title/Text"));
		page("Ranking");
		Assert.Equal(locale("main_locale", 0), label("Ranking_01_World/Label"));
		Assert.Equal("Shop", label("btnShop/Label"));

		// Setting LANG directly relabels, within one 0.1 s wait, the menu, the tutorial page
		// opened earlier and the crystal shop title.
		dataSystem.setOption("LANG", "KR");
		run("wait 0.1");
		Assert.Equal(locale("menu_locale", 3), label("btnShop/Label"));
		Assert.Equal(locale("tutorial_locale", 1), label("grpPage/Page_1/Summary"));
		Assert.Equal(locale("shop_locale", 8), label("shopCrystal/Panel/Title"));
		Assert.NotEqual("Shop", label("btnShop/Label"));
	}

	[Fact]
	public void J28_soundOptions()
	{
		start();
		join();
		page("Setting");
		AudioSource bgm = gameHost.find("UI Root/BGM").GetComponent<AudioSource>();
		UIPlaySound click = gameHost.find("btnShop").GetComponent<UIPlaySound>();
		Assert.True(bgm.enabled && !bgm.mute);
		Assert.Equal(0.15f, click.volume);
		// Turning BGM and SOUND off disables and mutes the music and drops the click volume from
		// 0.15 to 0; the options BGM button then enables the music again.
		run("click grpSound/btnBGM", "click grpOptions/btnSOUND");
		Assert.Equal("options_bgm_off", sprite("grpSound/btnBGM/Background"));
		Assert.False(bgm.enabled || !bgm.mute);
		Assert.Equal(0f, click.volume);
		run("click grpOptions/btnBGM");
		Assert.True(bgm.enabled);
	}
}
