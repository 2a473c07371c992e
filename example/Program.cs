// The example host: starts the game server stand-in, sets up the device and runs the game, one
// player action a line from standard input or a file.
using System;
using System.IO;

public static class Program
{
	public static void Main(string[] args)
	{
		string device = "device-0001", scene = "Intro", file = null;
		bool social = false;
		for(int i = 0; i < args.Length; i++)
		{
			if(args[i] == "--device" && i + 1 < args.Length) device = args[++i];
			else if(args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
			else if(args[i] == "--social") social = true;
			else file = args[i];
		}
		gameHost.start(device, Path.Combine(Path.GetTempPath(), "game-" + device), scene);
		// A social account for the login button: Sam, friends with the three seeded players.
		if(social) FB.setAccount("fb_200001", "Sam Player", "sam@example.com", string.Empty,
			new string[][]{ new string[]{ "fb_100001", "Nova" }, new string[]{ "fb_100002", "Orbit" }, new string[]{ "fb_100003", "Pluto" } },
			new string[][]{ new string[]{ "fb_300001", "Rui" } });
		TextReader input = file != null ? new StreamReader(file) : Console.In;
		string line;
		while(!UnityEngine.Application.quit && (line = input.ReadLine()) != null)
			gameHost.command(line);
		gameHost.stop();
	}
}
