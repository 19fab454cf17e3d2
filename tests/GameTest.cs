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

	// Stores prefs, then starts the hangar again so it reads them (a timer's start given in seconds ago).
	protected static void Restart(string timer = null, int secondsAgo = 0)
	{
		if (timer != null) PlayerPrefs.SetString(timer, DateTime.UtcNow.AddSeconds(-secondsAgo).Ticks.ToString());
		EngineHost.LoadScene(0);
		EngineHost.Frame();
	}

	// The clock the map's timers and the VIP account store their starts in.
	protected static int Now()
	{
		DateTime d = DateTime.UtcNow;
		return d.Second + d.Minute * 60 + d.Hour * 3600 + d.Day * 86400;
	}

	protected static void OpenMap()
	{
		Do("click BtnToBattle");
		Do("click BtnQuests");
	}

	// From the hangar to a battle on the quest of that map point, the story screen tapped away.
	protected static void StartBattle(string point = "PointMain")
	{
		OpenMap();
		Do("click " + point);
		Do("click BtnGo");
		Do("tap");
		EngineHost.Run(0.5f);
	}

	protected static ZRVehicle Bot(float x, float z, string path = "EnemiesSingle/Bot01")
	{
		return ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(path), new Vector3(x, 0, z), Quaternion.identity)).GetComponent<ZRVehicle>();
	}

	protected static float HP(ZRVehicle v)
	{
		return v.settings[ZRSetting.HP].current;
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
