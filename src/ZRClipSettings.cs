/*
 * Serializable entry pairing a name and a 0 to 1 probability with levels.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ZRClipSettings
{
	public string name;

	[Range(0f, 1f)]
	public float probability = 1f;

	public List<ZRLevel> levels = new List<ZRLevel>();
}
