using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test starts from a clean world and clean prefs, with the example's scenes, in the hangar.
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		EngineHost.Reset();
		EngineHost.PrefsPath = Path.Combine(Path.GetTempPath(), "zr-tests.prefs");
		PlayerPrefs.DeleteAll();
		EngineHost.Seed(1);
		Scenes.Register();
		EngineHost.LoadScene(0);
		EngineHost.Frame();
	}

	public void Dispose()
	{
		Assert.Empty(EngineHost.Errors);
	}

	// A player's command, as the host takes it, then a frame.
	protected static void Do(string command)
	{
		Assert.True(Program.Command(command), command);
		EngineHost.Frame();
	}

	protected static T Get<T>(string name) where T : Component
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, name + " is not active");
		return go.GetComponent<T>();
	}

	protected static string Text(string name)
	{
		return Get<Text>(name).text;
	}

	// From the hangar to a battle on the quest of that map point, the story screen tapped away.
	protected static void StartBattle(string point = "PointMain")
	{
		Do("click BtnToBattle");
		Do("click BtnQuests");
		Do("click " + point);
		Do("click BtnGo");
		Do("tap");
		EngineHost.Run(0.5f);
	}

	protected static ZRVehicle Player()
	{
		return ZRGameController.GetController();
	}

	protected static bool Active(string name)
	{
		return GameObject.Find(name) != null;
	}
}
