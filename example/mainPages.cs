// The prefabs the Main scene's scripts load: the pages (Page/page<name>), the ranking, invite and
// message rows, the tutorial pages and the prize draw (Shop/PrizeUI).
using System;
using UnityEngine;

/// <summary>
/// Maps each resource path the Main scene's scripts load to a builder that makes the object in
/// code.
/// </summary>
public static class mainPages
{
	public static void register()
	{
		engineHost.prefab("Page/pageShop", shop);
		engineHost.prefab("Page/pageCharInfo", charInfo);
		engineHost.prefab("Page/pageRanking", ranking);
		engineHost.prefab("Page/pageMessage", message);
		engineHost.prefab("Page/pageSetting", setting);
		engineHost.prefab("Page/pageTutorial", tutorial);
		engineHost.prefab("Page/ItemWorldRanking", worldRow);
		engineHost.prefab("Page/ItemFacebookRanking", friendRow);
		engineHost.prefab("Page/ItemFacebookInvite", inviteRow);
		engineHost.prefab("Page/ItemMessage", messageRow);
		engineHost.prefab("Shop/PrizeUI", prize);
	}

	/// <summary>
	/// Returns the label it is given, so calls can wrap ui.label inline. The UILocale gets the
	/// table name and the line number.
	/// </summary>
	public static UILabel locale(UILabel l, string table, int line)
	{
		UILocale u = l.gameObject.AddComponent<UILocale>();
		u.UseLocale = table;
		u.UseLine = line;
		return l;
	}

	// Twelve slots: the four upgrade groups, the four use items, then the prize draw and the
	// crystal, gold and action point shops; Info shows the chosen item and buys it.
	static GameObject shop()
	{
		GameObject page = ui.add(null, "pageShop");
		GameObject info = ui.add(page, "Info");
		objInfo oi = info.AddComponent<objInfo>();
		oi.ItemName = ui.label(info, "Name").gameObject;
		oi.ItemSummary = ui.label(info, "Summary").gameObject;
		ui.sprite(info, "Pay", "paytype_gold");
		oi.ItemPay = ui.label(info, "Pay/Value").gameObject;
		ui.sprite(info, "Level", "shop_level");
		oi.ItemLevel = ui.label(info, "Level/Value").gameObject;
		objBuyItem buy = ui.add<objBuyItem>(info, "btnBuy");
		locale(ui.label(mainScene.buttonSound(ui.button(info, "btnBuy", buy, "buyItem").gameObject), "Label"), "shop_locale", 1);

		// Slots 1 to 8 take these item numbers in order: Item_01 gets 6 and Item_08 gets 79.
		int[] items = { 6, 8, 36, 40, 67, 68, 69, 79 };
		string[] opens = { "OnGacha", "OnCrystal", "OnGold", "OnActionPoint" };
		int[] titles = { 15, 8, 9, 10 };
		// ToString("00") names the slots Item_01 to Item_12. The Selected tag is put on every
		// slot's Select sprite.
		for(int i = 1; i <= 12; i++)
		{
			objItem item = ui.add<objItem>(page, "Items/Item_" + i.ToString("00"));
			ui.label(item.gameObject, "Count");
			ui.sprite(item.gameObject, "Select", "shop_select").gameObject.tag = "Selected";
			if(i <= items.Length) item.ItemNo = items[i - 1];
			else
			{
				ui.button(page, "Items/Item_" + i.ToString("00"), item, opens[i - 9]);
				locale(ui.label(item.gameObject, "Label"), "shop_locale", titles[i - 9]);
			}
		}
		return page;
	}

	static GameObject charInfo()
	{
		GameObject page = ui.add(null, "pageCharInfo");
		objProfile profile = ui.add<objProfile>(page, "Profile");
		ui.label(profile.gameObject, "DefaultInfo/Name");
		ui.label(profile.gameObject, "DefaultInfo/Level");
		// These are parallel arrays: Ability_1 is magnet and calls selectMagnet. Each ability
		// starts on its _off sprite.
		string[] ability = { "magnet", "shield", "doublecoin" }, select = { "selectMagnet", "selectShield", "selectDoubleCoin" };
		for(int i = 0; i < 3; i++)
		{
			ui.sprite(profile.gameObject, "grpAbility/Ability_" + (i + 1), "ability_" + ability[i] + "_off");
			ui.button(profile.gameObject, "grpAbility/Ability_" + (i + 1), profile, select[i]);
		}
		ui.label(page, "Level").gameObject.AddComponent<objLevel>();
		GameObject records = ui.add(page, "PlayInfo", typeof(objPlayInfo));
		// Each record is a title label with a Value label under it.
		foreach(string n in new string[]{ "BestWave", "BestScore", "BestGainGold", "PlayGame", "PlayTime", "PlayTotalGainGold", "PlayTotalUseGold", "DestroyMeteor" })
		{
			ui.label(records, n);
			ui.label(records, n + "/Value");
		}
		return page;
	}

	// The world and friends tabs over one list; the connect prompt for a signed-out player; the
	// page's own plugFacebook sends the invites of the invite row.
	static GameObject ranking()
	{
		GameObject page = ui.add(null, "pageRanking");
		objPage2Ranking r = page.AddComponent<objPage2Ranking>();
		page.AddComponent<plugFacebook>();
		foreach(string t in new string[]{ "World", "Friend" })
		{
			// Both tabs call selectRanking. Only the World tab's background starts enabled.
			ui.label(ui.button(page, "Title/Ranking_" + t, r, "selectRanking").gameObject, "Label");
			ui.sprite(page, "Title/Ranking_" + t + "/Background", "ranking_tab_on").enabled = t == "World";
		}
		ui.add(page, "Ranking (Clipped View)", typeof(UIPanel));
		ui.add(page, "Ranking (Clipped View)/Grid", typeof(UIGrid), typeof(objGrid));
		GameObject connect = ui.hidden(ui.add(page, "connectFacebook"));
		plugFacebook fb = connect.AddComponent<plugFacebook>();
		fb.system_msg = locale(ui.label(connect, "Label"), "facebook_locale", 0);
		ui.button(connect, "btnFacebook", fb, "OnFacebookLogin");
		ui.sprite(connect, "btnFacebook/Background", "btn_facebook");
		page.AddComponent<objPage2Lang>();
		ui.label(page, "Ranking_01_World/Label");
		ui.label(page, "Ranking_02_Friend/Label");
		return page;
	}

	/// <summary>
	/// The shared base of the world and friends rows: the given components, a UISprite on the row,
	/// the Name, Level, Score and Ranking/Label labels, and a Ranking sprite.
	/// </summary>
	static GameObject rankRow(string name, params Type[] types)
	{
		GameObject row = ui.add(null, name, types);
		row.AddComponent<UISprite>();
		foreach(string n in new string[]{ "Name", "Level", "Score", "Ranking/Label" }) ui.label(row, n);
		ui.add<UISprite>(row, "Ranking");
		return row;
	}

	static GameObject worldRow()
	{
		GameObject row = rankRow("ItemWorldRanking", typeof(objWorldRanking));
		ui.add<UISprite>(row, "Flag");
		return row;
	}

	// A friend's row: the receive toggle (the player's own row) and the send button (friends) wait
	// hidden until objFacebookRanking opens them.
	static GameObject friendRow()
	{
		GameObject row = rankRow("ItemFacebookRanking", typeof(objFacebookRanking), typeof(objRewardRequest));
		ui.add(row, "Profile", typeof(UITexture), typeof(objLoadProfile));
		// btnReceived calls checkReceived on the row's objFacebookRanking, and btnSend calls
		// sendPresent on its objRewardRequest.
		ui.sprite(ui.hidden(ui.button(row, "btnReceived", row.GetComponent<objFacebookRanking>(), "checkReceived").gameObject), "Background", "ranking_icon_push_on");
		GameObject send = ui.hidden(ui.button(row, "btnSend", row.GetComponent<objRewardRequest>(), "sendPresent").gameObject);
		ui.sprite(send, "Background", "ranking_icon_send_actionpoint");
		// The send button's label is hidden as well.
		ui.hidden(ui.label(send, "Label").gameObject);
		return row;
	}

	static GameObject inviteRow()
	{
		GameObject row = ui.add(null, "ItemFacebookInvite", typeof(objFacebookRanking));
		ui.label(row, "Label");
		// The invite button calls sendFacebookInvited on the row's objFacebookRanking.
		ui.sprite(ui.button(row, "btnInvite", row.GetComponent<objFacebookRanking>(), "sendFacebookInvited").gameObject, "Background", "ranking_icon_invite");
		return row;
	}

	static GameObject message()
	{
		GameObject page = ui.add(null, "pageMessage");
		GameObject title = ui.add(page, "Title", typeof(objPage3Lang));
		ui.label(title, "Text");
		ui.label(title, "Summary");
		ui.add(page, "Messages", typeof(objPage3Message));
		return page;
	}

	static GameObject messageRow()
	{
		GameObject row = ui.add(null, "ItemMessage", typeof(objPage3Event));
		objPage3Event e = row.GetComponent<objPage3Event>();
		foreach(string n in new string[]{ "Date", "Msg", "Value" }) ui.label(row, n);
		// The two buttons call onReward and onDrop on the row's own objPage3Event.
		ui.sprite(ui.button(row, "btnReward", e, "onReward").gameObject, "Background", "message_icon_gold");
		ui.sprite(ui.button(row, "btnDrop", e, "onDrop").gameObject, "Background", "message_icon_drop");
		return row;
	}

	// Options: toggles, tutorial, tips and help; the language flags; the social button, whose
	// plugFacebook signs in through its inner btnFacebook. Info: version and user code.
	static GameObject setting()
	{
		GameObject page = ui.add(null, "pageSetting");
		objPage4Options o = ui.add<objPage4Options>(page, "Options");
		GameObject opt = o.gameObject;
		foreach(string g in new string[]{ "grpOptions", "grpLocale", "grpConnect" }) ui.label(opt, g + "/Title/Text");
		string[] names = { "BGM", "SOUND", "PUSH", "TUTORIAL", "TIPS", "HELP" }, methods = { "optBgm", "optSound", "optPush", "optTutorial", "optTips", "optHelp" };
		for(int i = 0; i < names.Length; i++)
		{
			// Only BGM, SOUND and PUSH get an _on sprite, such as options_bgm_on. All six options
			// get a sounding button, wired to the method at the same index, and a Label.
			if(i < 3) ui.sprite(opt, "grpOptions/btn" + names[i], "options_" + names[i].ToLower() + "_on");
			ui.label(mainScene.buttonSound(ui.button(opt, "grpOptions/btn" + names[i], o, methods[i]).gameObject), "Label");
		}
		o.langObject = new GameObject[2];
		for(int i = 0; i < 2; i++)
		{
			// langObject[0] is the EN flag and langObject[1] the KR flag. Both start on the
			// FLAG_EN_OFF sprite and both call onLanguage.
			o.langObject[i] = ui.sprite(opt, "grpLocale/Flag_" + (i == 0 ? "EN" : "KR"), "FLAG_EN_OFF").gameObject;
			ui.button(opt, "grpLocale/Flag_" + (i == 0 ? "EN" : "KR"), o, "onLanguage");
		}
		GameObject social = ui.button(opt, "grpConnect/Facebook", o, "onFacebook").gameObject;
		social.AddComponent<plugFacebook>().system_msg = ui.label(opt, "grpConnect/Message");
		ui.add<UIButton>(social, "btnFacebook");
		ui.sprite(social, "btnFacebook/Background", "facebook_icon_250_login");
		// connObject holds only the inner btnFacebook, found by its name under the social button.
		o.connObject = new GameObject[]{ social.transform.Find("btnFacebook").gameObject };

		objPage4Info info = ui.add<objPage4Info>(page, "Info");
		info.verObject = ui.label(info.gameObject, "Version").gameObject;
		info.userObject = ui.label(info.gameObject, "UserCode").gameObject;
		return page;
	}

	// Four pages of tutorial_locale lines 0-6, a title line and a summary line each.
	static GameObject tutorial()
	{
		GameObject page = ui.add(null, "pageTutorial");
		objPageTutorial t = page.AddComponent<objPageTutorial>();
		for(int i = 1; i <= 4; i++)
		{
			objLocale l = ui.label(page, "grpPage/Page_" + i).gameObject.AddComponent<objLocale>();
			l.useLocale = "tutorial_locale";
			l.lineTitle = new int[]{ 2 * i - 2 };
			l.lineSummary = i < 4 ? new int[]{ 2 * i - 1 } : new int[0];
			ui.label(l.gameObject, "Summary");
		}
		// btnPrev, btnNext and btnClose call onPrev, onNext and onClose on objPageTutorial.
		foreach(string b in new string[]{ "Prev", "Next", "Close" }) ui.button(page, "btn" + b, t, "on" + b);
		return page;
	}

	// The draw: a hidden sample of the flying items, the background and box it opens, and the
	// prize with its name.
	static GameObject prize()
	{
		GameObject p = ui.add(null, "PrizeUI");
		ui.hidden(ui.add(p, "inBoxItem", typeof(UISprite), typeof(TweenPosition)));
		ui.hidden(ui.sprite(p, "Background", "prize_background").gameObject);
		ui.hidden(ui.sprite(p, "PrizeBox", "prize_box").gameObject);
		ui.label(ui.hidden(ui.add(p, "PrizeItem", typeof(UISprite))), "Label");
		// objPrize is added last, after all of its children exist.
		p.AddComponent<objPrize>();
		return p;
	}
}
