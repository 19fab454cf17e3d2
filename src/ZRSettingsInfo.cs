using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The vehicle's settings in the hangar: values[i] shows settings[i] now, with its gain over the
/// base level.
/// </summary>
public class ZRSettingsInfo : MonoBehaviour
{
	public List<ZRSetting> settings = new List<ZRSetting>();
	public List<Text> values = new List<Text>();

	public void UpdateValues(ZRSettings now, ZRSettings baseSettings)
	{
		for (int i = 0; i < settings.Count && i < values.Count; i++)
		{
			if (values[i] == null) continue;

			float current = now[settings[i]].current;
			float start = baseSettings[settings[i]].current;
			string text = current.ToString("0.##");
			if (start > 0 && current > start)
			{
				text += " (+" + Mathf.RoundToInt((current / start - 1f) * 100f) + "%)";
			}
			values[i].text = text;
		}
	}
}
