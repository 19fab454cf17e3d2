using UnityEngine;

public enum ZRComplexity
{
	Easy,
	Normal,
	Hard
}

/// <summary>
/// How hard a quest is: the bots' settings are multiplied by settingsBotsKoef, and with
/// followPlayer the spawned bots head for the player.
/// </summary>
[System.Serializable]
public class ZRTaskComplexity
{
	public ZRComplexity complexity = ZRComplexity.Normal;
	public ZRSettings settingsBotsKoef = new ZRSettings();
	public bool followPlayer;
}
