using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Drives the example host as a player would, from a first start of the game.
public class hostTest
{
	protected GameServer.gameServer server { get { return gameHost.server; } }
	protected List<string> printed = new List<string>();

	protected void start(string device = "device-test", string scene = "Intro")
	{
		testGame.reset();
		FB.reset();
		engineHost.output = printed.Add;
		gameHost.start(device, Application.dataPath, scene);
	}

	protected void run(params string[] lines)
	{
		foreach(string l in lines) gameHost.command(l);
	}

	protected string label(string path) { return gameHost.find(path).GetComponent<UILabel>().text; }
	protected string sprite(string path) { return gameHost.find(path).GetComponent<UISprite>().spriteName; }
	protected bool shown(string path) { return GameObject.Find(path) != null; }
	protected string msg() { return label("Anchor/_sysMessage"); }
	protected string locale(string table, int line) { return dataUtil.loadLocale(table, dataSystem.getOption("LANG"), line); }
	protected string scene() { return Application.loadedLevelName; }

	// The distinct texts a label shows while frames run.
	protected List<string> watch(string path, float seconds)
	{
		List<string> r = new List<string>();
		for(float t = 0; t < seconds && GameObject.Find(path) != null; t += engineHost.step)
		{
			string s = label(path);
			if(r.Count == 0 || r[r.Count - 1] != s) r.Add(s);
			engineHost.frame();
		}
		return r;
	}

	// A new player joins and reaches Main.
	protected void join(string name = "Tester")
	{
		run("wait 4", "click btnGameStart", "wait 1", "input Nickname/Label " + name, "click btnOkay", "wait 4");
	}
}
