/*
 * Named prefab lists from the inspector, indexed by name on Awake and reachable statically.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZRReferenceContainer : MonoBehaviour
{
	public static ZRReferenceContainer instance;

	public List<ZRReference> references;
	
	public Dictionary<string, GameObject[]> refs = new Dictionary<string, GameObject[]>();
	
	void Awake()
	{
		instance = this;
		Init();
		Debug.Log((name + " Awake").SetFormating("color:cyan"));
	}

	private void Init()
	{
		for (int i = 0; i < references.Count; i++)
		{
			// Only the first entry with a given name is kept.
			if (refs.ContainsKey(references[i].name))
			{
				continue;
			}
			refs.Add(references[i].name, references[i].prefabs);
		}
	}

	public static GameObject GetRef(string name)
	{
		return GetRefVar(name, -1);
	}

	/// <summary>
	/// A variant of -1 picks a random prefab; an unknown name throws KeyNotFoundException.
	/// </summary>
	public static GameObject GetRefVar(string name, int variant)
	{
		var refs = instance.refs[name];
		if (variant == -1)
		{
			variant = Random.Range(0, refs.Length);
		}
		return refs[variant];
	}
}
