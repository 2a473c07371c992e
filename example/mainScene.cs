// The Main scene: the page board and its menu, play buttons and flares, the status bar (action
// points, cash, gold, level), sound, and the crystal, gold and action point shop panels. The pages
// and rows it loads are in mainPages.cs.
using UnityEngine;

public static class mainScene
{
	public static void register()
	{
		engineHost.scene("Main", main);
		mainPages.register();
	}

	static void main()
	{
		GameObject anchor = ui.root();
		// ui.root returns the anchor. Two parents up is the root, which takes mainControl and the
		// BGM source.
		GameObject root = anchor.transform.parent.parent.gameObject;
		root.AddComponent<mainControl>();
		ui.add(root, "BGM", typeof(AudioSource), typeof(UISoundBGM));

		GameObject energy = ui.add(anchor, "Status/Energy", typeof(objEnergy));
		ui.label(energy, "ActionPoint");
		ui.label(energy, "RechargeTime");
		ui.label(anchor, "Status/Cash").gameObject.AddComponent<objCash>();
		ui.label(anchor, "Status/Gold").gameObject.AddComponent<objGold>();
		ui.label(anchor, "Status/Level").gameObject.AddComponent<objLevel>();
		gameButtons sound = ui.add<gameButtons>(anchor, "Status/grpSound");
		sound.inStart = true;
		foreach(string m in new string[]{ "BGM", "SOUND" })
		{
			// btnBGM calls optBgm and btnSOUND calls optSound, on the status bar's own
			// gameButtons.
			ui.button(sound.gameObject, "btn" + m, sound, m == "BGM" ? "optBgm" : "optSound");
			ui.sprite(sound.gameObject, "btn" + m + "/Background", "options_" + m.ToLower() + "_on");
			ui.label(sound.gameObject, "btn" + m + "/Label");
		}

		objPageEvent pages = ui.add<objPageEvent>(anchor, "GamePanel/Page");
		pages.startPage = "Shop";	// the board opens on the shop (the script alone would open Setting)
		string[] menu = { "Shop", "Character", "Ranking", "Message", "Setting" };
		for(int i = 0; i < menu.Length; i++)
			mainPages.locale(ui.label(buttonSound(ui.button(anchor, "GamePanel/Menu/btn" + menu[i], pages, "On" + menu[i]).gameObject), "Label"), "menu_locale", 3 + i);
		// Both play buttons call OnGameStart on their own objPageButton.
		pages.arrButton = new GameObject[]{ play(anchor, "btnPlay"), play(anchor, "btnShopPlay") };
		pages.arrFlare = new GameObject[]{ ui.sprite(anchor, "GamePanel/Flare_L", "main_flare").gameObject, ui.sprite(anchor, "GamePanel/Flare_R", "main_flare").gameObject };

		// The shop panels wait off screen (y 500) until a shop button moves one in.
		GameObject crystal = panel(anchor, "shopCrystal", 8);
		buyCrystal bc = crystal.AddComponent<buyCrystal>();
		foreach(string n in new string[]{ "100", "300", "500", "2000" })
			ui.label(ui.button(crystal, "buyCrystal_" + n, bc, "buyCrystal_" + n).gameObject, "Label", n);
		ui.button(crystal, "btnClose", bc, "onClose");
		GameObject gold = panel(anchor, "shopGold", 9);
		products(gold, gold.AddComponent<buyGold>(), "buyGold_");
		// The three buyGold_ buttons are matched by itemIdx, set here after the buttons exist; the
		// action point panel works the same way.
		gold.GetComponent<buyGold>().itemIdx = new int[]{ 91, 92, 93 };
		GameObject point = panel(anchor, "shopActionPoint", 10);
		products(point, point.AddComponent<buyActionPoint>(), "buyActionPoint_");
		point.GetComponent<buyActionPoint>().itemIdx = new int[]{ 94, 95, 96 };
	}

	static GameObject play(GameObject anchor, string name)
	{
		objPageButton p = ui.add<objPageButton>(anchor, "GamePanel/Buttons/" + name);
		mainPages.locale(ui.label(buttonSound(ui.button(anchor, "GamePanel/Buttons/" + name, p, "OnGameStart").gameObject), "Label"), "menu_locale", 8);
		return p.gameObject;
	}

	public static GameObject buttonSound(GameObject button)
	{
		button.AddComponent<UIPlaySound>();
		button.AddComponent<UISoundEFT>().inButton = true;
		return button;
	}

	static GameObject panel(GameObject anchor, string name, int title)
	{
		GameObject p = ui.add(anchor, "Shop/" + name + "/Panel");
		// The offset goes on the panel's parent, Shop/<name>, not on Panel itself.
		p.transform.parent.localPosition = new Vector3(0, 500, 0);
		mainPages.locale(ui.label(p, "Title"), "shop_locale", title);
		return p;
	}

	static void products(GameObject panel, MonoBehaviour buy, string prefix)
	{
		for(int i = 1; i <= 3; i++)
		{
			// Each product's button calls the method of the same name (buyGold_1 to buyGold_3) and
			// has Value and Price labels.
			ui.button(panel, prefix + i, buy, prefix + i);
			ui.label(panel, prefix + i + "/Value");
			ui.label(panel, prefix + i + "/Price");
		}
		ui.button(panel, "btnClose", buy, "onClose");
	}
}
