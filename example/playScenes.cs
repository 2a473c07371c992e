// The inGame, Play and outGame scenes; the prefabs a round loads are in playPrefabs.cs.
using UnityEngine;

public static class playScenes
{
	public static void register()
	{
		// inGame is only a loading label carrying inGameControl, and outGame is only an
		// outGameControl on the anchor.
		engineHost.scene("inGame", () => ui.label(ui.root(), "Loading/Label").gameObject.AddComponent<inGameControl>());
		engineHost.scene("Play", play);
		engineHost.scene("outGame", () => ui.root().AddComponent<outGameControl>());
		playPrefabs.register();
	}

	/// <summary>
	/// Adds the sprite first, then makes a button on the same path.
	/// </summary>
	static UIButton button(GameObject parent, string path, MonoBehaviour target, string method, string sprite)
	{
		ui.sprite(parent, path, sprite);
		return ui.button(parent, path, target, method);
	}

	static void play()
	{
		GameObject anchor = ui.root();
		// The scale UIRoot gives itself for its manual height (640): 2 / 640 world units a pixel.
		anchor.transform.root.localScale = Vector3.one * (2f / 640f);
		dataControl data = anchor.AddComponent<dataControl>();
		// Gives the Play scene's name to its dataControl.
		data.SceneName = "Play";

		// The game panel: background, creatures, items, walls, the character, its buttons and the board.
		GameObject game = data.Play_PanelGame = ui.add(anchor, "GamePanel");
		bgControl bg = ui.add<bgControl>(game, "Background");
		bg.Play_PanelBackground = ui.sprite(game, "Background", "game_theme_01").gameObject;
		bg.Theme = new UIAtlas[3];
		// Loads the three atlas prefabs registered in playPrefabs; Theme[0] is game_theme_1.
		for(int i = 0; i < 3; i++) bg.Theme[i] = (Resources.Load("Atlas/game_theme_" + (i + 1)) as GameObject).GetComponent<UIAtlas>();
		ui.add(game, "UI/Creature", typeof(creatureControl));
		// The use-item holder sits at x 470, y -150.
		ui.add(game, "UI/Items", typeof(objGameItem)).transform.localPosition = new Vector3(470, -150, 0);
		foreach(string wall in new string[]{ "WallLeft", "WallRight", "Ceiling", "Floor", "GuideLine" })
			ui.add(game, "UI/Structure/" + wall, typeof(BoxCollider)).tag = "Structure";

		GameObject chr = ui.add(game, "Character", typeof(CharacterController), typeof(AudioSource));
		chr.tag = "Player";
		chr.transform.localPosition = new Vector3(0, -240, 0);
		// The sprite and its animation share the Character object. The animation's namePrefix
		// matches the starting sprite character_1_06_1.
		ui.sprite(game, "Character", "character_1_06_1");
		ui.add<UISpriteAnimation>(game, "Character").namePrefix = "character_1_06_";
		chr.GetComponent<AudioSource>().enabled = false;
		gameControl player = chr.AddComponent<gameControl>();
		ui.sprite(chr, "Shield", "character_shield").gameObject.AddComponent<SphereCollider>();
		// Shield holds a sprite, a SphereCollider and an objShield tied to use item 4.
		ui.add<objShield>(chr, "Shield").itemNo = dataSystem.useItemIdx_4;
		// The four control buttons are plain sprites handed to gameControl, with no ui.button
		// click wiring.
		player.btnLeft = ui.sprite(game, "Control/btnLeft", "btn_arrow_left_idle").gameObject;
		player.btnRight = ui.sprite(game, "Control/btnRight", "btn_arrow_right_idle").gameObject;
		player.btnFire = ui.sprite(game, "Control/btnFire", "btn_attack_idle").gameObject;
		player.btnPause = ui.sprite(game, "Control/btnPause", "btn_pause_idle").gameObject;

		objTimer timer = ui.add<objTimer>(game, "Board/Timer");
		timer.objNumbers = new GameObject[3];
		// The three timer digits start on timer_numbers_0.
		for(int i = 0; i < 3; i++) timer.objNumbers[i] = ui.sprite(game, "Board/Timer/Number_" + (i + 1), "timer_numbers_0").gameObject;
		ui.label(game, "Board/Score", "0").gameObject.AddComponent<objGameScore>();
		ui.label(game, "Board/Gold", "0").gameObject.AddComponent<objGameGold>();
		ui.add(game, "Board/Buff", typeof(objBuff));
		GameObject bullets = ui.add(game, "Board/Bullet", typeof(objGameCharge));
		// Four bullet slots, each a bullet_off sprite with a Gauge under it.
		for(int i = 1; i <= 4; i++)
		{
			ui.sprite(bullets, "Bullet_" + i, "bullet_off");
			ui.sprite(bullets, "Bullet_" + i + "/Gauge", "bullet_gauge");
		}

		// The pause panel: resume, or leave the round for Main.
		GameObject pause = data.Play_PanelPause = player.PanelPause = ui.add(anchor, "PausePanel", typeof(gameButtons));
		button(pause, "btnResume", player, "offPause", "btn_resume");
		button(pause, "btnMain", pause.GetComponent<gameButtons>(), "goMain", "btn_main");

		// The game-over panel: its fade starts the counters; rankings, owned items and the buttons.
		GameObject over = data.Play_PanelGameover = player.PanelGameover = ui.add(anchor, "GameoverPanel", typeof(UIPanel));
		gameoverControl effects = over.AddComponent<gameoverControl>();
		effects.effectObject = new GameObject[]{ ui.sprite(over, "effLevelup", "text_levelup").gameObject, ui.sprite(over, "effBest", "text_best").gameObject };
		// The level-up and best effects start inactive.
		foreach(GameObject e in effects.effectObject) e.SetActive(false);
		ui.sprite(over, "Info/grpChar/Character", "character_1_06_1");
		TweenAlpha fade = over.AddComponent<TweenAlpha>();
		fade.from = 0f;
		fade.duration = 0.5f;
		overTime time = ui.add<overTime>(over, "Info/Time");
		time.ScorePanel = ui.add(over, "Info/Score", typeof(overScore));
		// The fade's end calls checkStart on overTime, overGold and overStage. overScore is not
		// hooked to the fade; overTime holds it as ScorePanel.
		ui.onFinished(fade, time, "checkStart");
		ui.onFinished(fade, ui.add<overGold>(over, "Info/Gold"), "checkStart");
		ui.onFinished(fade, ui.add<overStage>(over, "Info/Stage"), "checkStart");
		foreach(string n in new string[]{ "Time", "Score", "Gold", "Stage" }) ui.label(over, "Info/" + n + "/GainValue", "0");
		ui.add(over, "World/Grid", typeof(UIGrid), typeof(objGrid));
		ui.add(over, "World", typeof(overRanking));
		ui.add(over, "Friends/Grid", typeof(UIGrid), typeof(objGrid));
		ui.add(over, "Friends", typeof(objGameover));
		// Each of use items 1 to 3 gets an icon, an objShopItem carrying its number, and a count
		// that starts empty.
		foreach(int n in new int[]{ dataSystem.useItemIdx_1, dataSystem.useItemIdx_2, dataSystem.useItemIdx_3 })
		{
			ui.sprite(over, "Items/Item_" + n, "item_use_" + n);
			ui.add<objShopItem>(over, "Items/Item_" + n).ItemNumber = n;
			ui.add<textNumbering>(over, "Items/Item_" + n + "/itemCount").inputString = string.Empty;
		}
		gameButtons buttons = ui.add<gameButtons>(over, "Buttons");
		button(over, "Buttons/btnMain", buttons, "goMain", "btn_main");
		button(over, "Buttons/btnAgain", buttons, "goAgain", "btn_again");
		button(over, "Buttons/btnQuit", buttons, "goQuit", "btn_quit");

		// The reconnect panel: retry the round's report, or quit.
		GameObject reconnect = player.UiReconnect = ui.sprite(anchor, "ReconnectPanel", "box_reconnect").gameObject;
		button(reconnect, "btnRetry", player, "dieReconnect", "btn_retry");
		button(reconnect, "btnQuit", player, "runQuit", "btn_quit");

		// The first round's tutorial: seven tooltips and Continue.
		GameObject tutorial = data.Play_PanelTutorial = ui.add(anchor, "TutorialPanel");
		tutorialControl steps = tutorial.AddComponent<tutorialControl>();
		for(int i = 1; i <= 7; i++)
		{
			// Tutorial_01 to Tutorial_07: a "0" prefix is enough because i never goes above 7.
			ui.add(tutorial, "Tutorial_0" + i + "/Tutorial", typeof(plugTooltip));
			ui.label(tutorial, "Tutorial_0" + i + "/Tutorial/Label");
		}
		ui.label(button(tutorial, "Continue", steps, "onContinue", "btn_continue").gameObject, "Label");

		// All four panels are made inactive only after they are fully built, so the round opens
		// with only the game panel showing.
		foreach(GameObject panel in new GameObject[]{ pause, over, reconnect, tutorial }) panel.SetActive(false);
	}
}
