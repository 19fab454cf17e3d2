using UnityEngine;
using System.Collections.Generic;

public enum ZRModelType
{
	Vehicle,
	Weapon,
	Ability
}

/// <summary>
/// The hangar's models: for each kind one model is shown, the one named by the id (or at that
/// index), and the others of that kind are hidden.
/// </summary>
public class ZRModelDispatcher : MonoBehaviour
{
	public static ZRModelDispatcher instance;

	public List<GameObject> vehicles = new List<GameObject>();
	public List<GameObject> weapons = new List<GameObject>();
	public List<GameObject> abilities = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	public static void SetModel(string id, ZRModelType type)
	{
		if (instance == null) return;

		List<GameObject> models = instance.GetModels(type);
		int index = -1;
		for (int i = 0; i < models.Count; i++)
		{
			if (models[i] != null && models[i].name == id)
			{
				index = i;
				break;
			}
		}
		if (index == -1 && !int.TryParse(id, out index)) index = -1;

		for (int i = 0; i < models.Count; i++)
		{
			if (models[i] != null) models[i].SetActive(i == index);
		}
	}

	List<GameObject> GetModels(ZRModelType type)
	{
		switch (type)
		{
			case ZRModelType.Weapon: return weapons;
			case ZRModelType.Ability: return abilities;
			default: return vehicles;
		}
	}
}
