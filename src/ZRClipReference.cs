/*
 * A named, serializable group of audio clips, set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class ZRClipReference
{
	public string name = "Song01";

	public AudioClip[] clips;
}
