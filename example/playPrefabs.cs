// The prefabs a round loads: meteors, blocks, holes, the comet, missiles, drop and use items,
// buff icons, effects and labels, number glyphs, the game-over ranking rows and the theme atlases.
using System;
using UnityEngine;

public static class playPrefabs
{
	public static void register()
	{
		// Meteor_<shape>_<level>_<size>: the stages name shapes and levels 1-2 in sizes 2-3, and a
		// meteor wider than 50 splits into two of the size below.
		foreach(int shape in new int[]{ 1, 2 })
			foreach(int level in new int[]{ 1, 2 })
				foreach(int size in new int[]{ 1, 2, 3 })
					engineHost.prefab("Creatures/Meteor/Meteor_" + shape + "_" + level + "_" + size, () => meteor(shape, level, size));
		// Block_1 and Block_2.
		foreach(int type in new int[]{ 1, 2 })
			engineHost.prefab("Creatures/Block/Block_" + type, () => block(type));
		foreach(string hole in new string[]{ "White", "Black" })
			engineHost.prefab("Creatures/Hole/Hole_" + hole, () => thing("Hole_" + hole, "Hole", "hole_" + hole.ToLower(), 100, typeof(SphereCollider), typeof(AudioSource), typeof(objHole)));
		engineHost.prefab("Creatures/Comet/Comet", comet);
		foreach(int n in new int[]{ 1, 2, 3 })
			engineHost.prefab("Missiles/Missile_" + n, () => missile(n));
		foreach(int n in new int[]{ 1, 2, 3, 4, 5, 11 })
			engineHost.prefab("Items/ItemD_" + n, () => dropItem(n));
		foreach(int n in new int[]{ 67, 68, 69, 79, 80 })
			engineHost.prefab("Items/ItemU_" + n, () => useItem(n));
		foreach(int n in new int[]{ 3, 11, 13, 14, 15 })
			engineHost.prefab("Board/Buff_" + n, () => buff(n));
		foreach(string e in new string[]{ "charEnergyEmpty", "charFireMissile", "dmgDestroy" })
			engineHost.prefab("Effects/" + e, () => effect(thing(e, "Untagged", "effect_" + e, 60), 0.5f));
		engineHost.prefab("Effects/grpTextStage", stageText);
		foreach(string l in new string[]{ "ScoreLabel", "GoldLabel", "TimeLabel" })
			engineHost.prefab("Creatures/Effects/" + l, () => risingLabel(l));
		foreach(string g in new string[]{ "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "colon", "comma" })
			engineHost.prefab("Text/NumberTypeA_" + g, () => ui.sprite(null, "NumberTypeA_" + g, "number_type_a_" + g).gameObject);
		// These two rows are the game-over panel's ranking rows; they are built in this file, not
		// in mainPages.
		engineHost.prefab("Page/ItemGameoverRanking", worldRow);
		engineHost.prefab("Page/OverRanking", friendRow);
		foreach(int n in new int[]{ 1, 2, 3 })
			engineHost.prefab("Atlas/game_theme_" + n, () => ui.add(null, "game_theme_" + n, typeof(UIAtlas)));
	}

	// A tagged object with a square sprite and components.
	static GameObject thing(string name, string tag, string sprite, int size, params Type[] types)
	{
		GameObject g = ui.add(null, name, types);
		g.tag = tag;
		UISprite s = g.AddComponent<UISprite>();
		s.spriteName = sprite;
		// The sprite is square; block and missile then change its height.
		s.width = s.height = size;
		return g;
	}

	// Meteors and blocks fade in; the fade's end starts them (checkStart).
	static GameObject fadeIn(GameObject g, MonoBehaviour target)
	{
		TweenAlpha t = g.AddComponent<TweenAlpha>();
		// The object starts fully transparent.
		t.from = 0f;
		ui.onFinished(t, target, "checkStart");
		return g;
	}

	static GameObject meteor(int shape, int level, int size)
	{
		string name = "Meteor_" + shape + "_" + level + "_" + size;
		// The sprite is 40 × size units, and its name is the lowercase name plus _1: Meteor_1_2_3
		// is 120 units with sprite meteor_1_2_3_1.
		GameObject g = thing(name, "Meteor", name.ToLower() + "_1", 40 * size, typeof(SphereCollider), typeof(Rigidbody));
		objMeteor m = g.AddComponent<objMeteor>();
		// Stats grow with size and level: level 2 and size 3 give HP 100 × 4 = 400, score 60 and
		// exp 120. Shape does not change them.
		m.FullHP = 100 * (size + level - 1);
		m.defScore = 10 * size * level;
		m.defExp = 20 * size * level;
		return fadeIn(g, m);
	}

	static GameObject block(int type)
	{
		GameObject g = thing("Block_" + type, "Block", "block_" + type + "_1", 120, typeof(AudioSource));
		// The sprite and the trigger box are both 120 by 30. Block_2 gets HP 600, score 100 and
		// exp 20.
		g.GetComponent<UISprite>().height = 30;
		// The AudioSource starts disabled.
		g.GetComponent<AudioSource>().enabled = false;
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.size = new Vector3(120, 30, 1);
		c.isTrigger = true;
		objBlock b = g.AddComponent<objBlock>();
		b.FullHP = 300 * type;
		b.defScore = 50 * type;
		b.defExp = 10 * type;
		return fadeIn(g, b);
	}

	static GameObject comet()
	{
		GameObject g = thing("Comet", "Comet", "comet", 60, typeof(BoxCollider), typeof(objComet));
		ui.sprite(g, "dropLine", "comet_line");
		return g;
	}

	static GameObject missile(int n)
	{
		GameObject g = thing("Missile_" + n, "Missile", "missile_" + n, 10, typeof(objMissile));
		g.GetComponent<UISprite>().height = 500;
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.size = new Vector3(10, 500, 1);
		// The 500-tall box is centred at -250, so it spans y 0 to -500 below the missile's origin,
		// matching the sprite's height.
		c.center = new Vector3(0, -250, 0);
		c.isTrigger = true;
		return g;
	}

	static GameObject dropItem(int n)
	{
		GameObject g = thing("ItemD_" + n, "Untagged", "item_drop_" + n, 40, typeof(BoxCollider), typeof(AudioSource));
		g.GetComponent<AudioSource>().enabled = false;
		g.AddComponent<objDropItem>().ItemNo = n;
		ui.sprite(g, "dropEffect", "item_drop_effect");
		// The drop effect shows at once, while the idle effect waits hidden.
		ui.hidden(ui.sprite(g, "idleEffect", "item_idle_effect").gameObject);
		return g;
	}

	// A use-item button: a tap or its input button uses one; the cover drains over the recharge.
	static GameObject useItem(int n)
	{
		GameObject g = thing("ItemU_" + n, "Untagged", "item_use_" + n, 70);
		objUseItem u = g.AddComponent<objUseItem>();
		u.ItemNo = n;
		u.objCount = ui.label(g, "Count").gameObject;
		UISprite cover = ui.sprite(g, "Progress", "item_use_cover");
		// The cover starts empty.
		cover.fillAmount = 0f;
		u.objProgress = cover.gameObject;
		// A tap calls useItem on the item's objUseItem.
		g.AddComponent<UIButton>().onClick.Add(new EventDelegate(u, "useItem"));
		return g;
	}

	static GameObject buff(int n)
	{
		GameObject g = thing("Buff_" + n, "Untagged", "buff_" + n, 36);
		g.AddComponent<objBuffItem>().BuffNo = n;
		return g;
	}

	static GameObject effect(GameObject g, float seconds)
	{
		g.AddComponent<timeDestroy>().Delay = seconds;
		return g;
	}

	// "STAGE" and four digit sprites (objStage).
	static GameObject stageText()
	{
		GameObject g = thing("grpTextStage", "Untagged", "text_stage", 200);
		objStage s = g.AddComponent<objStage>();
		s.childSprite = new UISprite[4];
		// The four digit sprites start with the sprite name "none"; objStage gets them in order.
		for(int i = 0; i < 4; i++) s.childSprite[i] = ui.sprite(g, "Number_" + (i + 1), "none");
		// The stage text is removed after 1.5 seconds.
		return effect(g, 1.5f);
	}

	static GameObject risingLabel(string name)
	{
		GameObject g = ui.label(null, name).gameObject;
		g.AddComponent<objPlayLabelAnimation>();
		if(name == "GoldLabel") ui.hidden(ui.sprite(g, "DoubleStatus", "text_x2").gameObject);
		return g;
	}

	// A world ranking row of the game-over panel (objWorldRanking), scaled in by its tween.
	static GameObject worldRow()
	{
		GameObject g = ui.add(null, "ItemGameoverRanking", typeof(UISprite), typeof(objWorldRanking));
		TweenScale t = g.AddComponent<TweenScale>();
		// The row scales in from a flat (0, 0, 1) over 0.2 seconds.
		t.from = new Vector3(0, 0, 1);
		t.duration = 0.2f;
		foreach(string l in new string[]{ "Name", "Level", "Score", "Ranking/Label" }) ui.label(g, l);
		ui.sprite(g, "Flag", "NATIONAL_FLAG_GO");
		ui.add<UISprite>(g, "Ranking");
		return g;
	}

	// A friends ranking row (objGameover): name, score, picture and rank.
	static GameObject friendRow()
	{
		GameObject g = ui.add(null, "OverRanking");
		ui.label(g, "Name");
		ui.label(g, "Score");
		ui.add(g, "Profile", typeof(UITexture), typeof(objLoadProfile));
		// Ranking carries both a sprite and a label on one object.
		ui.add(g, "Ranking", typeof(UISprite), typeof(UILabel));
		return g;
	}
}
