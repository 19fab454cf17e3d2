using UnityEngine;

// Prefabs that ZRReferenceContainer serves by name.
[System.Serializable]
public class ZRReference
{
	public string name = "hpBar";
	public GameObject[] prefabs;
}
