using UnityEngine;

/// <summary>
/// The levels of the main weapons in the hangar: levels[i] shows the level of module i.
/// </summary>
public class ZRMainWeapons : MonoBehaviour
{
	public static ZRMainWeapons instance;

	public ZRLevelGroup[] levels;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		Show();
	}

	public static void Refresh()
	{
		if (instance != null) instance.Show();
	}

	void Show()
	{
		if (ZRStaff.instance == null || levels == null) return;

		for (int i = 0; i < levels.Length && i < ZRStaff.GetModules().Count; i++)
		{
			if (levels[i] == null) continue;
			int level = ZRStaff.GetModules()[i].expa.level;
			// A group that has not started yet takes the level on its Start.
			if (levels[i].toggles == null) levels[i].level = level;
			else levels[i].SetLevel(level);
		}
	}
}
