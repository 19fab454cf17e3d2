/*
 * Spawns particle effect prefabs from a scene-wide registry reached through a static instance set
 * in Awake. Each effect id indexes the effects list and holds prefab variants, and spawned objects
 * are parented under the registry's transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZREffects : MonoBehaviour
{
	public static ZREffects instance;

	public List<ZREffect> effects = new List<ZREffect>();

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Multiplies startSize of each particle system under the spawned object, so a size of 2
	/// doubles each one.
	/// </summary>
	public static GameObject Play(int id, int variant, Vector3 position, Quaternion rotation, float size)
	{
		GameObject g = Play(id, variant, position, rotation);
		if (g == null) return null;
		var ps = g.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < ps.Length; i++)
		{
			ps[i].startSize *= size;
		}
		return g;
	}

	public static GameObject Play(int id, int variant, Vector3 position, Quaternion rotation)
	{
		if (id == -1)
		{
			return null;
		}
		int effectVar = variant;
		if (effectVar == -1)
		{
			effectVar = Random.Range(0, instance.effects[id].variants.Length);
		}
		GameObject go = (GameObject)Instantiate(instance.effects[id].variants[effectVar], position, rotation);
		go.transform.parent = instance.transform;
		return go;
	}
}

[System.Serializable]
public class ZREffect
{
	public string name;
	public int id;
	public GameObject[] variants;
}
