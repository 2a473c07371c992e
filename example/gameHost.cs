// Does the engine editor's and the device's part: builds the scenes and prefabs, starts the game
// server stand-in and points the game at it, runs frames and plays a player's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class gameHost
{
	public static GameServer.gameServer server;

	public static void start(string device, string dataFolder, string scene = "Intro")
	{
		stop();
		engineHost.reset();
		server = GameServer.gameServer.start();
		SimpleWWW.ConnWWW.server = server.address;
		SystemInfo.deviceUniqueIdentifier = device;
		Directory.CreateDirectory(dataFolder);
		// Both data paths use the same per-device folder, so each device id keeps its own saved
		// files.
		Application.dataPath = Application.persistentDataPath = dataFolder;
		startScenes.register();
		mainScene.register();
		playScenes.register();
		testScene.register();
		// One frame runs right after the first scene loads, so it has had a frame before the first
		// command arrives.
		engineHost.load(scene);
		engineHost.frame();
	}

	public static void stop()
	{
		if(server != null) server.stop();
		server = null;
	}

	public static GameObject find(string path)
	{
		// GameObject.Find returns only active objects; throwing here turns a missing object into
		// an "error:" line instead of a null reference later.
		GameObject g = GameObject.Find(path);
		if(g == null) throw new ArgumentException("no active object " + path);
		return g;
	}

	// One player action: a command, then its words; a word with spaces is written in quotes.
	public static void command(string line)
	{
		List<string> w = new List<string>();
		// A quoted word is taken without its quotes, any other word is a run of non-spaces: `input
		// Name "Sam Player"` gives input, Name, Sam Player.
		foreach(System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
			w.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
		if(w.Count == 0 || w[0].StartsWith("#")) return;
		// Words three onward are joined with single spaces: `input Chat hi   there` sets "hi
		// there". This is null with fewer than three words, so input then clears the label.
		string rest = w.Count > 2 ? string.Join(" ", w.Skip(2)) : null;
		try
		{
			switch(w[0])
			{
				case "click": find(w[1]).SendMessage("OnClick"); break;
				case "input": find(w[1]).GetComponent<UILabel>().text = rest ?? string.Empty; break;
				// press, wait and show return without the frame at the end, because they run
				// frames themselves. A missing word or a bad number in any command is caught below
				// and printed.
				case "press": press(w[1], float.Parse(w[2])); return;
				case "hit": touch(w[1], w[2], "OnTriggerEnter", "OnTriggerStay"); break;
				case "leave": touch(w[1], w[2], "OnTriggerExit"); break;
				case "send": find(w[1]).SendMessage(w[2], w.Count > 3 ? string.Join(" ", w.Skip(3)) : null); break;
				case "wait": run(float.Parse(w[1])); return;
				case "show": show(w.Count > 1 ? w[1] : null); return;
				default: engineHost.output("unknown command: " + w[0]); return;
			}
		}
		catch(Exception e) { engineHost.output("error: " + e.Message); }
		// Click, input, hit, leave and send get one frame, so their effects are in place before
		// the next line.
		engineHost.frame();
	}

	static void press(string button, float seconds)
	{
		// "Horizontal+" holds button Horizontal with axis 1, and "Horizontal-" holds it with axis
		// -1. A name without a sign sets only the button.
		string n = button.TrimEnd('+', '-');
		Input.buttons.Add(n);
		if(n != button) Input.axes[n] = button.EndsWith("-") ? -1f : 1f;
		// At least one step, so a duration of zero or less still holds the button for one frame.
		run(Math.Max(seconds, engineHost.step));
		Input.buttons.Remove(n);
		Input.axes.Remove(n);
		engineHost.frame();
	}

	// Runs frames for the seconds; the server stand-in's clock moves with them, so the world keeps one clock.
	static void run(float seconds)
	{
		// This runs about seconds / step frames, rounded: with a step of 0.1, one second is 10
		// frames. The half-step margin stops float drift in t from adding an eleventh frame.
		for(float t = 0; t < seconds - engineHost.step / 2; t += engineHost.step)
		{
			server.advance(engineHost.step);
			engineHost.frame();
		}
	}

	static void touch(string a, string b, params string[] messages)
	{
		GameObject x = find(a), y = find(b);
		foreach(string m in messages)
		{
			// Each message goes both ways, each side getting the other's collider. hit sends Enter
			// and then Stay.
			x.SendMessage(m, y.GetComponent<Collider>());
			y.SendMessage(m, x.GetComponent<Collider>());
		}
	}

	public static List<string> lines(string path)
	{
		List<string> r = new List<string>();
		IEnumerable<GameObject> tops = path != null ? new GameObject[]{ find(path) } : engineHost.rootObjects();
		foreach(GameObject top in tops)
			foreach(Transform t in top.GetComponentsInChildren<Transform>())
			{
				string p = t.name;
				// The path climbs only to the top object, so paths start at its name.
				for(Transform u = t.parent; u != null && u != top.transform.parent; u = u.parent) p = u.name + "/" + p;
				UILabel l = t.GetComponent<UILabel>();
				// The 22 characters are the "UI Root/Camera/Anchor/" prefix.
				if(p.StartsWith("UI Root/Camera/Anchor/")) p = p.Substring(22);
				// Newlines are escaped so that each label prints as one line.
				if(l != null && l.enabled) r.Add(p + ": " + l.text.Replace("\n", "\\n"));
				UISprite s = t.GetComponent<UISprite>();
				if(s != null && s.enabled && s.spriteName != string.Empty) r.Add(p + " [" + s.spriteName + "]");
			}
		return r;
	}

	static void show(string path)
	{
		engineHost.output("[" + Application.loadedLevelName + "]");
		foreach(string l in lines(path)) engineHost.output("  " + l);
	}
}
