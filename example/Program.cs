// The example host: starts the game server stand-in, sets up the device and runs the game, one
// player action a line from standard input or a file.
using System;
using System.IO;

public static class Program
{
	public static void Main(string[] args)
	{
		string device = "device-0001", scene = "Intro", file = null;
		for(int i = 0; i < args.Length; i++)
		{
			if(args[i] == "--device" && i + 1 < args.Length) device = args[++i];
			else if(args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
			else file = args[i];
		}
		gameHost.start(device, Path.Combine(Path.GetTempPath(), "game-" + device), scene);
		TextReader input = file != null ? new StreamReader(file) : Console.In;
		string line;
		while(!UnityEngine.Application.quit && (line = input.ReadLine()) != null)
			gameHost.command(line);
		gameHost.stop();
	}
}
