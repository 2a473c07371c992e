/*
 * Drives whole rounds through run, whose steps click, hold an input for some seconds, wait, send a
 * message to an object, or report a hit or leave between two named objects; the tests then check
 * scenes, positions, sprites, labels and the game's data class. buy starts a fresh game, joins a
 * player and buys items from the test server. enter goes on to seed Random if seed was set, press
 * Play and pass the tutorial. xUnit builds a new instance for each test, so seed is -1 again every
 * time, and Dispose checks the shared error list after each test. Adding a path to server.down
 * makes the game's later requests to it fail.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// J29-J46: a round, from Main through inGame, Play and outGame back to Main.
public class playTests : hostTest, System.IDisposable
{
	// No script fails along the way.
	public void Dispose() { Assert.Empty(engineHost.errors); }

	// A new player joins and buys items in the shop (J13's request), one a number.
	void buy(params int[] items)
	{
		// Because buy starts the game itself, it can only open a test, and every test that calls
		// buy or enter gets a fresh game and player.
		start();
		join();
		foreach(int n in items)
		{
			// One request per listed number with COUNT 1, so buy(67, 67, 69) sends two purchases
			// of 67 and one of 69; USRCODE is read only after join.
			Hashtable f = new Hashtable { { "USRCODE", dataSystem.getUserStats("USRCODE") }, { "ID", n.ToString() }, { "COUNT", "1" } };
			Assert.Null(SimpleWWW.ConnWWW.url("/purchase/item/set", f).error);
			dataSystem.setInven(n, 1);
		}
	}

	// Main's play button loads inGame; past the first round's tutorial until the meteors move.
	void enter(params int[] items)
	{
		buy(items);
		// Seeding after buy and before the play button makes the round's random choices start from
		// the seed; the default -1 leaves Random unseeded by the test.
		if(seed >= 0) UnityEngine.Random.seed(seed);
		// The first 1.1 s covers the loading that J29 sees end within that time, Continue closes
		// the tutorial, and 1.6 s is longer than the 0.6 s J30 needs before the two meteors
		// appear.
		run("click btnPlay", "wait 1.1", "click Continue", "wait 1.6");
	}

	// Where chance decides (themes, drops, comets), the round starts from this seed.
	int seed = -1;

	GameObject find(string path) { return gameHost.find(path); }
	Vector3 at(string path) { return find(path).transform.localPosition; }
	int count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }
	/// <summary>
	/// Sorting by name lets tests compare whole lists, duplicates included, without depending on
	/// the order the objects were created in.
	/// </summary>
	string[] names(string tag) { return GameObject.FindGameObjectsWithTag(tag).Select(g => g.name).OrderBy(n => n).ToArray(); }

	// Fires one missile and breaks the first meteor of two hits with it.
	void breakMeteor() { run("press Fire 0.1", "wait 0.2", "hit Meteor_1_1_2 Missile_1", "leave Meteor_1_1_2 Missile_1", "hit Meteor_1_1_2 Missile_1"); }

	/// <summary>
	/// Playing moves the bought 67s into the round inventory, leaves ActionPoint at 4 and shows the
	/// loading label before Play; with /game/ingame failing, a later play shows system message 0
	/// and ends back in Main.
	/// </summary>
	[Fact]
	public void J29_enterRound()
	{
		buy(67, 67, 69);
		run("click btnPlay", "wait 0.1");
		Assert.Equal(locale("system_locale", 12), label("Loading/Label"));
		Assert.Equal(2, dataSystem.getGameInven(67));
		Assert.Equal(0, dataSystem.getInven(67));
		Assert.Equal("4", dataSystem.getUserStats("ActionPoint"));
		run("wait 1");
		Assert.Equal("Play", scene());

		server.down.Add("/game/ingame");
		run("click Continue", "press Pause 0.1", "click btnMain", "wait 1.1", "click btnPlay", "wait 0.1");
		Assert.Equal(locale("system_locale", 0), msg());
		run("wait 1.5");
		Assert.Equal("Main", scene());
	}

	/// <summary>
	/// Calls buy and seeds Random itself instead of calling enter, so it can look at the tutorial
	/// before Continue closes it.
	/// </summary>
	[Fact]
	public void J30_roundStart()
	{
		buy(67, 68);
		UnityEngine.Random.seed(2);
		run("click btnPlay", "wait 1.1");
		Assert.True(shown("GamePanel/Character"));
		Assert.False(shown("PausePanel") || shown("GameoverPanel") || shown("ReconnectPanel"));
		Assert.Equal(new float[]{ 0, 85 }, new float[]{ at("Items/ItemU_67").y, at("Items/ItemU_68").y }.OrderBy(y => y));
		Assert.Equal("game_theme_3", find("GamePanel/Background").GetComponent<UISprite>().atlas.name);
		Assert.Equal(locale("tutorial_locale", 0), label("Tutorial_01/Tutorial/Label"));
		// The tutorial stops time, so even the 2 s wait below spawns no meteor until Continue sets
		// the time scale back to 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("0", dataSystem.getOption("TUTORIAL"));
		run("wait 2");
		Assert.Equal(0, count("Meteor"));

		run("click Continue", "wait 0.6");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(shown("TutorialPanel"));
		Assert.Equal(2, count("Meteor"));

		// A second round started from Main skips the tutorial and runs at normal speed straight
		// away.
		run("press Pause 0.1", "click btnMain", "wait 1.1", "click btnPlay", "wait 1.1");
		Assert.Equal("Play", scene());
		Assert.False(shown("TutorialPanel"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void J31_waves()
	{
		seed = 2;
		enter(69);
		Assert.Equal(1, dataSystem.getStage());
		Assert.Equal(new string[]{ "Meteor_1_1_2", "Meteor_1_1_2" }, names("Meteor"));
		run("wait 19");
		Assert.Equal(2, dataSystem.getStage());
		Assert.Equal(new string[]{ "Meteor_1_1_2", "Meteor_1_1_2", "Meteor_1_1_3", "Meteor_1_1_3" }, names("Meteor"));
		Assert.Equal(new string[]{ "Block_1" }, names("Block"));

		// the bomb clears the field, and the next wave comes at once
		run("wait 1", "press UseItem3 0.1", "wait 4");
		Assert.Equal(3, dataSystem.getStage());
		Assert.Equal(new string[]{ "Meteor_1_2_2", "Meteor_1_2_2", "Meteor_2_1_3" }, names("Meteor"));
		Assert.Equal(2, count("Block"));
		// Comets come by chance, so frames are stepped one at a time until one appears, with a cap
		// of 1000 so that no comet fails the assertion instead of hanging.
		for(int i = 0; i < 1000 && count("Comet") == 0; i++) engineHost.frame();
		Assert.True(count("Comet") > 0);
	}

	[Fact]
	public void J32_player()
	{
		enter(67, 67);
		run("press Fire 0.5");
		// Holding fire for 0.5 s spends both bullets; the missile stands 25 bullet-speed steps
		// above -200, e.g. at -100 with speed 4.
		Assert.Equal(new Vector3(0, -200 + 25 * dataSystem.getBulletSpeed(), 0), at("Missile_1"));
		Assert.Equal(0, dataSystem.getBullet());
		Assert.True(shown("Character/charEnergyEmpty"));

		run("press Horizontal- 0.3");
		Assert.True(at("GamePanel/Character").x < 0);
		Assert.Equal("character_1_02_1", sprite("GamePanel/Character"));
		run("press Horizontal- 2");
		Assert.Equal(-375f, at("GamePanel/Character").x);

		run("press UseItem1 0.1");
		Assert.Equal("1", label("ItemU_67/Count"));

		run("press Pause 0.1");
		Assert.True(shown("PausePanel"));
		Assert.False(shown("Control/btnFire"));
		Assert.Equal(0f, Time.timeScale);
		run("click btnResume");
		Assert.False(shown("PausePanel"));
		Assert.True(shown("Control/btnFire"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void J33_bulletsRecharge()
	{
		enter();
		run("wait 2");
		Assert.Equal(2, dataSystem.getBullet());
		run("press Fire 0.1", "wait 1");
		Assert.Equal(1, dataSystem.getBullet());
		Transform gauge = find("Bullet_2/Gauge").transform;
		float filled = gauge.localScale.y;
		Assert.InRange(filled, 1.5f, 3f);
		run("press Pause 0.1", "wait 5", "click btnResume");
		// Five paused seconds leave the gauge where it was, to one decimal, so the recharge
		// follows game time.
		Assert.Equal(filled, gauge.localScale.y, 1);
		run("wait 1.5");
		Assert.Equal(1, dataSystem.getBullet());
		run("wait 0.6");
		// The bullet returns between 1.5 and 2.1 s after Resume, and a full gauge has a y scale of
		// 6.5.
		Assert.Equal(2, dataSystem.getBullet());
		Assert.Equal(6.5f, gauge.localScale.y);
	}

	[Fact]
	public void J34_missiles()
	{
		enter();
		// After 20.5 s the round is in stage 2, where Block_1 stands, and the missile is past 300
		// when it meets the block.
		run("wait 20.5", "press Fire 0.1", "wait 0.6");
		float y = at("Missile_1").y;
		Assert.True(y > 300);
		run("hit Block_1 Missile_1");
		// the part below the block goes on from just above its bottom, the part above as a new missile
		GameObject[] parts = GameObject.FindGameObjectsWithTag("Missile");
		Assert.Equal(2, parts.Length);
		// The lower part sits at 235 plus one bullet-speed step, e.g. 240 at speed 5, and its
		// height is 500 minus how far the missile was above 225, e.g. 400 for y = 325.
		Assert.Equal(240 - 15 + 10 + dataSystem.getBulletSpeed(), parts[0].transform.localPosition.y, 1);
		Assert.Equal(500 - (int)(y - 225), parts[0].GetComponent<UISprite>().height);
		// The new upper part is y - 275 high, e.g. 50 for y = 325.
		Assert.Equal((int)(y - 255 - 20), parts[1].GetComponent<UISprite>().height);
		run("wait 3");
		Assert.Equal(0, count("Missile"));
	}

	[Fact]
	public void J35_meteors()
	{
		enter();
		objMeteor m = find("Meteor_1_1_2").GetComponent<objMeteor>();
		Vector3 p = m.transform.localPosition;
		run("wait 0.1");
		// In 0.1 s a meteor moves on each axis by its direction times 5000 times the meteor speed,
		// compared to one decimal.
		Assert.Equal(p.x + m.horDirect * 5000 * dataSystem.getMeteorSpeed(), m.transform.localPosition.x, 1);
		Assert.Equal(p.y + m.verDirect * 5000 * dataSystem.getMeteorSpeed(), m.transform.localPosition.y, 1);
		int h = m.horDirect;
		run("hit Meteor_1_1_2 WallLeft");
		Assert.Equal(-h, m.horDirect);

		run("press Fire 0.1", "wait 0.2", "hit Meteor_1_1_2 Missile_1");
		Assert.Equal("meteor_1_1_2_3", sprite("Meteor_1_1_2"));
		Assert.Equal(0, dataSystem.getAcquiredScore());
		run("hit Meteor_1_1_2 Missile_1");
		Assert.Equal("meteor_1_1_2_3", sprite("Meteor_1_1_2"));
		float y = m.transform.localPosition.y;
		run("leave Meteor_1_1_2 Missile_1", "hit Meteor_1_1_2 Missile_1");
		// Breaking scores 20 plus the rounded height bonus for the meteor's y, e.g. 20 +
		// round(7.4) = 27.
		int score = 20 + (int)Mathf.Round(dataSystem.getBonusScore(y));
		Assert.Equal(score, dataSystem.getAcquiredScore());
		Assert.Equal(score.ToString(), label("Creature/ScoreLabel"));
		// The broken meteor splits into two Meteor_1_1_1 and stays for half a second before it is
		// removed; dropCount reads 1 afterwards.
		Assert.Equal(new string[]{ "Meteor_1_1_1", "Meteor_1_1_1", "Meteor_1_1_2", "Meteor_1_1_2" }, names("Meteor"));
		run("wait 0.5");
		Assert.Equal(new string[]{ "Meteor_1_1_1", "Meteor_1_1_1", "Meteor_1_1_2" }, names("Meteor"));
		Assert.Equal(1, find("GamePanel/UI/Creature").GetComponent<creatureControl>().dropCount);
	}

	[Fact]
	public void J36_blocks()
	{
		enter();
		// A block takes three hits, each after a leave, turning its sprite to block_1_2, then
		// block_1_3, and scoring 50 on the third.
		run("wait 20.5", "press Fire 0.1", "wait 0.6", "hit Block_1 Missile_1");
		Assert.Equal("block_1_2", sprite("Block_1"));
		run("leave Block_1 Missile_1", "hit Block_1 Missile_1");
		Assert.Equal("block_1_3", sprite("Block_1"));
		run("leave Block_1 Missile_1", "hit Block_1 Missile_1");
		Assert.Equal(50, dataSystem.getAcquiredScore());
		Assert.Equal("50", label("Creature/ScoreLabel"));
		run("wait 0.2");
		Assert.Equal("block_1_4", sprite("Block_1"));
		run("wait 0.6");
		Assert.Equal(0, count("Block"));
	}

	[Fact]
	public void J37_holes()
	{
		enter();
		run("wait 60.5");
		Assert.Equal(4, dataSystem.getStage());
		objMeteor m = find("Meteor_2_2_3").GetComponent<objMeteor>();
		int h = m.horDirect, v = m.verDirect;
		run("hit Meteor_2_2_3 Hole_Black");
		// Entering the black hole makes the collider solid; 0.5 s later the meteor is at the white
		// hole, to whole units, with both directions reversed, and 0.6 s after that it is a
		// trigger again.
		Assert.False(m.GetComponent<SphereCollider>().isTrigger);
		run("wait 0.5");
		Assert.Equal(-h, m.horDirect);
		Assert.Equal(-v, m.verDirect);
		Assert.Equal(at("Hole_White").x, m.transform.localPosition.x, 0);
		Assert.Equal(at("Hole_White").y, m.transform.localPosition.y, 0);
		run("wait 0.6");
		Assert.True(m.GetComponent<SphereCollider>().isTrigger);
	}

	[Fact]
	public void J38_comets()
	{
		seed = 4;
		enter();
		run("wait 40");
		Assert.Equal(3, dataSystem.getStage());
		// With seed 4 a comet comes in stage 3; frames are stepped, up to 1000, until it shows.
		for(int i = 0; i < 1000 && !shown("Comet"); i++) engineHost.frame();
		GameObject comet = find("Comet");
		float y = comet.transform.localPosition.y;
		run("wait 1");
		Assert.Equal(y, comet.transform.localPosition.y);
		Assert.InRange(at("Comet/dropLine").x, -1, 1);
		run("wait 2.1");
		Assert.False(shown("Comet/dropLine"));
		Assert.True(comet.transform.localPosition.y < y);
		run("hit Comet GamePanel/Character");
		Assert.False(dataSystem.gameStatus);
		Assert.Equal("character_1_10_1", sprite("GamePanel/Character"));
	}

	[Fact]
	public void J39_drops()
	{
		seed = 2;
		enter(68, 69);
		run("press UseItem2 0.1", "press UseItem3 0.1", "wait 3");
		// the magnet pulled the gold chest under the player; the coin fell out of its reach
		Assert.Equal(-265.6f, at("ItemD_3").y, 1);
		Assert.InRange(at("ItemD_3").x, -5, 5);
		Assert.True(at("ItemD_1").x > 400);
		Assert.True(shown("ItemD_1/idleEffect"));
		Assert.False(shown("ItemD_1/dropEffect"));

		run("hit ItemD_3 GamePanel/Character");
		Assert.Equal("100", label("Creature/GoldLabel"));
		Assert.Equal(100, dataSystem.getAcquiredGold());
		// Picking up the chest adds 100 gold, and the board's gold label counts through every
		// value from 1 to 100 within 2.5 s.
		Assert.Equal(Enumerable.Range(1, 100).Select(i => i.ToString()), watch("Board/Gold", 2.5f));
		Assert.False(shown("ItemD_3"));

		run("wait 2");
		Assert.NotNull(find("ItemD_1").GetComponent<TweenAlpha>());
		run("wait 4");
		Assert.False(shown("ItemD_1"));
	}

	[Fact]
	public void J40_useItems()
	{
		enter(67, 67);
		run("press UseItem1 0.1");
		Assert.Equal("1", label("ItemU_67/Count"));
		Assert.Equal(50f, dataSystem.metBufSpeed);
		UISprite cover = find("ItemU_67/Progress").GetComponent<UISprite>();
		run("wait 2.4");
		// The progress cover is about half full 2.4 s in; pressing again then spends nothing, and
		// by 4.9 s the cover is empty.
		Assert.InRange(cover.fillAmount, 0.4f, 0.6f);
		run("press UseItem1 0.1");
		Assert.Equal("1", label("ItemU_67/Count"));
		run("wait 2.5");
		Assert.Equal(0f, cover.fillAmount);
		run("click ItemU_67");
		Assert.Equal(0, dataSystem.getGameInven(67));
		run("wait 0.1");
		Assert.False(shown("ItemU_67"));
	}

	[Fact]
	public void J41_shield()
	{
		seed = 1;
		enter(79, 69);
		UISprite shield = find("Character/Shield").GetComponent<UISprite>();
		// Item 79 starts the round with one shield drawn red; picking up the barrier makes two and
		// turns the shield yellow.
		Assert.Equal(1, dataSystem.getShieldCount());
		Assert.True(shield.enabled);
		Assert.Equal(new Color32(255, 45, 45, 255), shield.color);
		// the bombed meteors drop a barrier
		run("press UseItem3 0.1", "wait 3", "hit ItemD_11 GamePanel/Character", "wait 0.3");
		Assert.Equal(2, dataSystem.getShieldCount());
		Assert.Equal(new Color32(255, 255, 0, 255), shield.color);

		int score = dataSystem.getAcquiredScore();
		run("hit Meteor_1_1_3 GamePanel/Character", "hit Meteor_1_1_3 Shield");
		// A meteor that reaches the character while a shield is up doesn't end the round and still
		// scores; 1.6 s later one shield is left, red again.
		Assert.True(dataSystem.gameStatus);
		Assert.True(dataSystem.getAcquiredScore() > score);
		run("wait 1.6");
		Assert.Equal(1, dataSystem.getShieldCount());
		Assert.Equal(new Color32(255, 45, 45, 255), shield.color);

		// the barrier lasts for its round only
		run("press Pause 0.1", "click btnMain", "wait 1.1", "click btnPlay", "wait 1.1");
		Assert.Equal("Play", scene());
		Assert.False(dataSystem.getShield());
	}

	[Fact]
	public void J42_buffs()
	{
		enter(68, 68);
		run("press UseItem2 0.1", "wait 0.1");
		Assert.True(dataSystem.getMagnet());
		Assert.True(shown("Board/Buff/Buff_11"));
		// icons sit in a row of the holder, wherever it is
		find("Board/Buff").transform.localPosition = new Vector3(0, 300, 0);
		run("wait 0.1");
		Assert.Equal(Vector3.zero, at("Buff_11"));
		// The icon stays at the row's local origin, starts fading only after about 6 s, and by 10
		// s is gone with the magnet off.
		Assert.Null(find("Buff_11").GetComponent<TweenAlpha>());
		run("wait 6");
		Assert.NotNull(find("Buff_11").GetComponent<TweenAlpha>());
		run("wait 4");
		Assert.False(shown("Buff_11"));
		Assert.False(dataSystem.getMagnet());

		// a buff still on at death ends with its round
		run("press UseItem2 0.1", "hit Meteor_1_1_2 GamePanel/Character", "wait 4", "click btnAgain", "wait 1.1");
		Assert.Equal("Play", scene());
		Assert.False(dataSystem.getMagnet());
	}

	[Fact]
	public void J43_hud()
	{
		buy(67, 67);
		run("click btnPlay", "wait 1.1");
		// Before Continue the timer shows 2 and 0 with its third digit hidden, and the stage
		// number shows 1 with the second digit's sprite set to none.
		Assert.Equal(new string[]{ "timer_numbers_2", "timer_numbers_0" }, new string[]{ sprite("Timer/Number_1"), sprite("Timer/Number_2") });
		Assert.False(find("Timer/Number_3").GetComponent<UISprite>().enabled);
		Assert.Equal("text_stage_number_1", sprite("grpTextStage(Clone)/Number_1"));
		Assert.Equal("none", sprite("grpTextStage(Clone)/Number_2"));

		run("click Continue", "wait 1.6");
		breakMeteor();
		int score = dataSystem.getAcquiredScore();
		Assert.Equal(Enumerable.Range(1, score).Select(i => i.ToString()), watch("Board/Score", 1f));
		Transform rising = find("Creature/ScoreLabel").transform;
		float y = rising.localPosition.y;
		run("wait 1.2");
		Assert.True(rising.localPosition.y > y + 10);
		run("wait 1");
		Assert.False(shown("Creature/ScoreLabel"));

		run("hit Meteor_1_1_2 GamePanel/Character", "wait 1");
		// Each line names a sprite in square brackets; splitting on both brackets and taking part
		// 1 yields the name, e.g. number_type_a_2 from a line holding [number_type_a_2].
		Assert.Equal(new string[]{ "number_type_a_2" }, gameHost.lines("Item_67/itemCount").Select(l => l.Split('[', ']')[1]));
	}

	[Fact]
	public void J44_death()
	{
		enter(67, 69);
		run("press UseItem3 0.1", "wait 3");
		Assert.Equal(160, dataSystem.getAcquiredExperience());
		// With /game/outgame failing, death shows the reconnect panel instead of the game over
		// panel; after the list is cleared, Retry gets through.
		server.down.Add("/game/outgame");
		run("hit Meteor_1_1_3 GamePanel/Character");
		Assert.False(dataSystem.gameStatus);
		Assert.Equal("character_1_10_1", sprite("GamePanel/Character"));
		run("wait 0.6");
		Assert.True(shown("ReconnectPanel"));
		Assert.False(shown("GameoverPanel"));

		server.down.Clear();
		run("click btnRetry", "wait 0.6");
		Assert.False(shown("ReconnectPanel"));
		Assert.True(shown("GameoverPanel"));
		Assert.True(shown("effBest"));
		Assert.Equal("2", dataSystem.getCharStats("Level"));
		Assert.Equal("4", dataSystem.getUserStats("ActionPoint"));
		Assert.Equal(1, dataSystem.getInven(67));
		Assert.Empty(dataSystem.usrGameInven);
		string best = dataSystem.getUserStats("Score");
		// The best score is the round score plus the play time rounded up, e.g. 300 and 12.3 s
		// give 313.
		Assert.Equal(dataSystem.getAcquiredScore() + (int)Mathf.Ceil(dataSystem.metInTime), int.Parse(best));
		string[] info = File.ReadAllLines(Path.Combine(Application.dataPath, "userinfo.dat"));
		foreach(string l in new string[]{ "BESTWAVE=2", "BESTSCORE=" + best, "PLAYGAME=1", "DESTROYMETEOR=6" }) Assert.Contains(l, info);
		Assert.False(shown("effLevelup"));
		run("wait 4");
		Assert.True(shown("effLevelup"));
		Assert.Equal("character_1_lvup_", find("grpChar/Character").GetComponent<UISpriteAnimation>().namePrefix);
	}

	[Fact]
	public void J45_gameoverPanel()
	{
		enter();
		breakMeteor();
		run("hit Meteor_1_1_2 GamePanel/Character", "wait 1");
		// Time and score count up on the panel, and only their last values are checked; as in J44,
		// the score includes the rounded-up time.
		int time = (int)Mathf.Ceil(dataSystem.metInTime), score = dataSystem.getAcquiredScore() + time;
		Assert.Equal(time.ToString(), watch("Info/Time/GainValue", 2f).Last());
		Assert.Equal(score.ToString(), watch("Info/Score/GainValue", 2f).Last());
		Assert.Equal("0", label("Info/Gold/GainValue"));
		Assert.Equal("1", label("Info/Stage/GainValue"));
		run("wait 1");
		Assert.Equal("Tester", label("World/Grid/ItemWorldRanking_00000/Name"));
		Assert.Equal("Nova", label("World/Grid/ItemWorldRanking_00001/Name"));
		Assert.Equal("ranking_best_1", sprite("ItemWorldRanking_00001/Ranking"));
		Assert.Equal(4, find("World/Grid").transform.childCount);
		Assert.Equal(score.ToString(), label("Friends/Grid/OverRanking_1/Score"));

		run("click btnQuit");
		Assert.True(Application.quit);
		// With no action points left, Again shows shop message 12 instead of starting a round.
		dataSystem.setUserStats("ActionPoint", "0");
		run("click btnAgain");
		Assert.Equal(locale("shop_locale", 12), msg());
		run("click Buttons/btnMain");
		Assert.Equal("outGame", scene());
		run("wait 1.1");
		Assert.Equal("Main", scene());
	}

	[Fact]
	public void J46_backToMain()
	{
		enter(67, 67, 67);
		run("press UseItem1 0.1", "press Pause 0.1", "click btnMain");
		Assert.Equal("outGame", scene());
		// While outGame runs, the 67s are out of the inventory; back in Main the two unused ones
		// return, the round inventory is empty and time runs at normal speed after the pause.
		Assert.Equal(0, dataSystem.getInven(67));
		run("wait 1.1");
		Assert.Equal("Main", scene());
		Assert.Equal(2, dataSystem.getInven(67));
		Assert.Empty(dataSystem.usrGameInven);
		Assert.Equal(1f, Time.timeScale);
	}
}
