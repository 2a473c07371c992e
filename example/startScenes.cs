// The Intro and Start scenes and the prefabs they load (WrapBox, _sysMessage, Flags/FLAG_60).
using UnityEngine;

public static class startScenes
{
	public static void register()
	{
		// Scenes and prefabs are handed to engineHost as builder methods under their names, so
		// nothing is built until engineHost calls them.
		engineHost.scene("Intro", intro);
		engineHost.scene("Start", start);
		engineHost.prefab("WrapBox", wrapBox);
		// With a null parent, ui.add makes the first path part a new root object, so each call
		// gives a lone "_sysMessage" object whose UILabel holds a single space.
		engineHost.prefab("_sysMessage", () => ui.label(null, "_sysMessage").gameObject);
		// FLAG_60 gets a UIButton with no click handler, because nothing is added to its onClick
		// here.
		engineHost.prefab("Flags/FLAG_60", () => ui.add(null, "FLAG_60", typeof(UISprite), typeof(UIButton)));
	}

	static void intro()
	{
		// ui.root() builds a new UI Root/Camera/Anchor on every call, so the logo sits at
		// Anchor/Intro of its own root.
		GameObject logo = ui.add(ui.root(), "Intro", typeof(UISprite), typeof(TweenAlpha));
		logo.GetComponent<UISprite>().spriteName = "intro_logo";
		// The objIntro is added only to be the target, so when the alpha tween finishes its onGame
		// is called by name.
		ui.onFinished(logo.GetComponent<TweenAlpha>(), logo.AddComponent<objIntro>(), "onGame");
	}

	static void start()
	{
		GameObject anchor = ui.root();
		// Anchor's parent is Camera and Camera's parent is UI Root, so mainControl goes on the UI
		// Root object.
		anchor.transform.parent.parent.gameObject.AddComponent<mainControl>();
		GameObject access = ui.add(anchor, "Access");
		checkAccess game = access.AddComponent<checkAccess>();
		plugFacebook fb = access.AddComponent<plugFacebook>();

		// Later paths starting with grpButton find this same grpButton through ui.add, so all of
		// those buttons become its children.
		GameObject gameStart = ui.button(access, "grpButton/btnGameStart", game, "onGameStart").gameObject;
		ui.label(gameStart, "Label");
		foreach(string lang in new string[]{ "EN", "KR" })
		{
			// Both language buttons call the same changeLanguage on checkAccess, and each
			// background sprite starts with its _OFF name.
			ui.button(access, "grpButton/grpLanguage/" + lang, game, "changeLanguage");
			ui.sprite(access, "grpButton/grpLanguage/" + lang + "/Background", "lang_" + lang + "_OFF");
		}
		fb.system_msg = ui.label(access, "grpMessage/msgSystem");
		ui.label(access, "grpMessage/Version");
		ui.button(access, "btnFacebook", fb, "OnFacebookLogin");
		ui.sprite(access, "btnFacebook/Background", "btn_facebook");

		GameObject join = ui.add(access, "JoinBox");
		checkJoinBox box = join.AddComponent<checkJoinBox>();
		ui.sprite(join, "Wrap", "box_join");
		foreach(string path in new string[]{ "Wrap/Title", "Wrap/grpInput/grpNickname/Summary", "Wrap/grpInput/grpCountry/Summary", "Wrap/grpInput/grpNickname/Nickname/Label" })
			ui.label(join, path);
		ui.add(join, "Wrap/grpInput/grpCountry/Country (Clipped View)/Grid", typeof(UIGrid), typeof(objGrid));
		// ui.button returns the UIButton, so its gameObject is the parent for the Label child.
		ui.label(ui.button(join, "Wrap/grpButton/btnOkay", game, "runStep_1").gameObject, "Label");
		ui.label(ui.button(join, "Wrap/grpButton/btnCancel", box, "OnClose").gameObject, "Label");
		// JoinBox and the start button are built inactive and stay hidden until something
		// activates them.
		join.SetActive(false);
		gameStart.SetActive(false);
	}

	static GameObject wrapBox()
	{
		GameObject box = ui.add(null, "WrapBox", typeof(UIPanel));
		plugWrapBox wrap = box.AddComponent<plugWrapBox>();
		// Wrap scales in from where plugWrapBox.Awake leaves it; Cancel and the X close the box.
		TweenScale scale = ui.sprite(box, "Wrap", "box_wrap").gameObject.AddComponent<TweenScale>();
		// The box starts scaled to zero on x and y and keeps z at 1, so it only grows flat on
		// screen over 0.2 seconds.
		scale.from = new Vector3(0, 0, 1);
		scale.duration = 0.2f;
		ui.label(box, "Wrap/Title");
		ui.label(box, "Wrap/Summary");
		// A null target makes ui.button skip the click handler, so Okay is left with no onClick
		// entry.
		ui.label(ui.button(box, "Wrap/btnOkay", null, null).gameObject, "Label");
		ui.label(ui.button(box, "Wrap/btnCancel", wrap, "onClose").gameObject, "Label");
		ui.sprite(ui.button(box, "Wrap/btnClose", wrap, "onClose").gameObject, "Background", "btn_close");
		return box;
	}
}
