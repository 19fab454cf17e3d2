using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The few ways the scene builders put objects together, as the engine's editor would.
public static class Build
{
	// A plain object under parent (or at the root); components are added after parenting, so a
	// prefab's children stay assets.
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	// A UI object: it has a RectTransform of the given size.
	public static GameObject UI(string name, Transform parent, float width = 100, float height = 30)
	{
		var go = Obj(name, parent);
		var rect = go.AddComponent<RectTransform>();
		rect.sizeDelta = new Vector2(width, height);
		return go;
	}

	public static Text Label(Transform parent, string name, string text = "")
	{
		var t = UI(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Image(Transform parent, string name)
	{
		var i = UI(name, parent).AddComponent<Image>();
		i.sprite = Blank(name);
		return i;
	}

	public static Button Button(Transform parent, string name, UnityAction onClick)
	{
		var b = UI(name, parent).AddComponent<Button>();
		if (onClick != null) b.onClick.AddListener(onClick);
		return b;
	}

	public static Toggle Toggle(Transform parent, string name, UnityAction<bool> onChange = null, ToggleGroup group = null)
	{
		var t = UI(name, parent).AddComponent<Toggle>();
		t.group = group;
		if (onChange != null) t.onValueChanged.AddListener(onChange);
		return t;
	}

	public static InputField Field(Transform parent, string name, UnityAction<string> onEndEdit)
	{
		var f = UI(name, parent).AddComponent<InputField>();
		if (onEndEdit != null) f.onEndEdit.AddListener(onEndEdit);
		return f;
	}

	// A box collider of the given size; a body makes it a vehicle or a shell.
	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		var c = go.AddComponent<BoxCollider>();
		c.size = size;
		c.isTrigger = trigger;
		return c;
	}

	// Art is not part of the scripts: blank placeholders stand in for sprites, clips and materials.
	public static Sprite Blank(string name)
	{
		return new Sprite { name = name };
	}

	public static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	public static Material Material(string name)
	{
		return new Material { name = name };
	}
}
