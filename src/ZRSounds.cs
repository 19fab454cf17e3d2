using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays sounds by name: each name in clips stands for a group of clips, one picked at random.
/// </summary>
public class ZRSounds : MonoBehaviour
{
	public static ZRSounds instance;

	public List<ZRClipReference> clips = new List<ZRClipReference>();

	private Dictionary<string, AudioClip[]> clipsByName = new Dictionary<string, AudioClip[]>();

	void Awake()
	{
		instance = this;
		// For duplicate names the first entry's clips are kept.
		for (int i = 0; i < clips.Count; i++)
		{
			if (clipsByName.ContainsKey(clips[i].name)) continue;
			clipsByName.Add(clips[i].name, clips[i].clips);
		}
	}

	private static AudioClip GetClip(string name)
	{
		if (instance == null || name == null) return null;

		AudioClip[] group;
		if (!instance.clipsByName.TryGetValue(name, out group) || group == null || group.Length == 0)
		{
			Debug.Log("ZRSounds: no clip " + name);
			return null;
		}
		return group[Random.Range(0, group.Length)];
	}

	// A one-off sound at a point in the world.
	public static void Play(string name, Vector3 point)
	{
		AudioClip clip = GetClip(name);
		if (clip == null) return;
		AudioSource.PlayClipAtPoint(clip, point);
	}

	// Restarts the source with the clip, even if it is playing.
	public static void PlayForce(AudioSource source, string name)
	{
		if (source == null) return;
		AudioClip clip = GetClip(name);
		if (clip == null) return;
		source.clip = clip;
		source.Play();
	}

	// On the sounds object's own source.
	public static void PlaySelf(string name)
	{
		if (instance == null) return;
		PlayForce(instance.audio, name);
	}
}
