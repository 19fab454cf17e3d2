/*
 * Maps item ids to prefabs, filled in Awake from the Inspector list; GetModule and GetItem each
 * instantiate a new copy. A duplicate id makes Dictionary.Add throw in Awake, and an unknown id
 * throws when it is looked up.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ZRSyncItem
{
	public int id;
	public GameObject prefab;
	public string name = "Module";
}

public class ZRModulesContainer : MonoBehaviour
{
	public static ZRModulesContainer instance;
	
	public List<ZRSyncItem> modules = new List<ZRSyncItem>();
	public Dictionary<int, GameObject> modulesDict = new Dictionary<int, GameObject>();
	
	private void Awake()
	{
		instance = this;
		for(int i=0; i<modules.Count; i++)
			modulesDict.Add(modules[i].id, modules[i].prefab);
	}
	
	public static ZRModule GetModule(int id)
	{
		GameObject go = (GameObject)Instantiate(instance.modulesDict[id]);
		return go.GetComponent<ZRModule>();
	}
	
	public static GameObject GetItem(int id)
	{
		GameObject go = (GameObject)Instantiate(instance.modulesDict[id]);
		return go;
	}
}
