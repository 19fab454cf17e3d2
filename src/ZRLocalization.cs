/*
 * Persistent localizer: on Awake it builds a key-to-text table for the system language, falling
 * back to English per key, then runs each Text under the first Canvas found through Translate, and
 * repeats that pass after every level load.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ZRLocalization : MonoBehaviour
{
	public static ZRLocalization instance;

	public SystemLanguage language = SystemLanguage.Russian;
	
	public List<ZRLocalizedItem> items;

	public Dictionary<string, string> localized = new Dictionary<string, string>();

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(this);
		language = Application.systemLanguage;
		Init();
		TranslateAll();
	}

	void OnLevelWasLoaded(int id)
	{
		TranslateAll();
	}

	private void TranslateAll()
	{
		// The true argument includes texts on inactive objects; a scene with no Canvas makes this
		// throw.
		var texts = FindObjectOfType<Canvas>().GetComponentsInChildren<Text>(true);
		for (int i = 0; i < texts.Length; i++)
		{
			texts[i].text = texts[i].text.Translate();
		}
		Debug.Log(name + " translatedAll: " + texts.Length);
	}

	private void Init()
	{
		for (int i = 0; i < items.Count; i++)
		{
			var item = items[i];
			item.Init();
			SystemLanguage lang = language;
			// Keys with neither the chosen language nor English are left out of localized.
			if (!item.translated.ContainsKey(lang))
			{
				lang = SystemLanguage.English;
			}
			if (item.translated.ContainsKey(lang))
			{
				// Add throws if two items share a key.
				localized.Add(item.key, item.translated[lang]);
			}
		}
		Debug.Log(name + " inited: " + language.ToString().SetFormating("color:magenta"));
	}
}

//Key/dictionary
[System.Serializable]
public class ZRLocalizedItem
{
	public string key;

	public List<ZRTranslatedValue> values = new List<ZRTranslatedValue>();

	public Dictionary<SystemLanguage, string> translated = new Dictionary<SystemLanguage, string>();

	/// <summary>
	/// The first value for a language wins; later duplicates are ignored.
	/// </summary>
	public void Init()
	{
		for (int i = 0; i < values.Count; i++)
		{
			if (!translated.ContainsKey(values[i].language))
			{
				translated.Add(values[i].language, values[i].value);
			}
		}
	}
}

//SystemLanguage - Value
[System.Serializable]
public class ZRTranslatedValue
{
	public SystemLanguage language;

	public string value = "Item";
}
