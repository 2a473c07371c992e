// The inGame, Play and outGame scenes and the prefabs a round loads.
using UnityEngine;

public static class playScenes
{
	public static void register()
	{
	}
}
