using UnityEngine;
using System.Collections.Generic;

public enum ZRBuffType
{
	Constant,
	Periodic
}

/// <summary>
/// A timed buff. Constant buffs multiply the settings while on; Periodic ones change them every
/// step. Two buffs are equal when their ids are, so an active buff is not stacked.
/// </summary>
[System.Serializable]
public class ZRBuff
{
	// The buff's index in ZRBuffController.buffs.
	public int id;
	public string name = "Buff";
	public ZRBuffType type;
	public float duration = 5f;
	public float step = 1f;
	public ZRSettings settings = new ZRSettings();
	// ZREffects id played at the buff points that list this buff; -1 for none.
	public int effect = -1;

	[System.NonSerialized]
	private List<GameObject> effects = new List<GameObject>();

	public ZRBuff Clone()
	{
		ZRBuff buff = new ZRBuff();
		buff.id = id;
		buff.name = name;
		buff.type = type;
		buff.duration = duration;
		buff.step = step;
		buff.settings = settings == null ? new ZRSettings() : settings.Clone();
		buff.effect = effect;
		return buff;
	}

	/// <summary>
	/// Plays the effect at each ZRBuffPoint under the target that lists this buff's id.
	/// </summary>
	public void Begin(ZRCommonSettings target)
	{
		if (effects == null) effects = new List<GameObject>();
		if (target == null || effect < 0 || ZREffects.instance == null) return;

		ZRBuffPoint[] points = target.GetComponentsInChildren<ZRBuffPoint>();
		for (int i = 0; i < points.Length; i++)
		{
			if (!points[i].buffIds.Contains(id)) continue;

			Transform point = points[i].point != null ? points[i].point : points[i].transform;
			GameObject go = ZREffects.Play(effect, -1, point.position, point.rotation);
			if (go == null) continue;
			go.transform.parent = point;
			effects.Add(go);
		}
	}

	public void End()
	{
		if (effects == null) return;
		for (int i = 0; i < effects.Count; i++)
		{
			if (effects[i] != null) Object.Destroy(effects[i]);
		}
		effects.Clear();
	}

	public override bool Equals(object obj)
	{
		ZRBuff buff = obj as ZRBuff;
		return buff != null && buff.id == id;
	}

	public override int GetHashCode()
	{
		return id;
	}
}

public delegate void OnBuffStatusChanged();
