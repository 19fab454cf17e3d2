using UnityEngine;

// The engine's scene and prefab files, put together in code: scene 0 is the hangar, scene 1 a
// battle map, and the prefabs are what the scripts load from Resources.
public static partial class Scenes
{
	public static void Register()
	{
		EngineHost.AddScene(0, Hangar);
		EngineHost.AddScene(1, Battle);
		Prefabs();
	}
}
