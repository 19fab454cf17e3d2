/*
 * Serializable pairing of a ZRComplexity value with a name and colour, defaulting to "lblNormal"
 * and white.
 */
using UnityEngine;

[System.Serializable]
public class ZRComplexityVisualSettings
{
	public ZRComplexity complexity;
	public string name = "lblNormal";
	public Color color = Color.white;
}
