/*
 * Drives the game from standard input. Main registers the scenes, loads scene 0 and runs one
 * frame. It then echoes each non-blank line that does not start with #, hands it to Command, and
 * runs another frame whether or not the line was understood. Command splits the line and turns it
 * into calls on EngineHost, on EasyJoystick, or straight on UI components found by name, and Look
 * prints what the screen shows. The exit code is 1 when EngineHost has collected any errors, else
 * 0.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The host: it plays the engine's part. It loads scene 0, then reads one command a line, turns it
// into input for the game, runs frames and prints what the screen shows.
public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Register();
		EngineHost.LoadScene(0);
		// The scene runs one frame before the first command touches any of its objects.
		EngineHost.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (line == "quit") break;
			// An unknown command, or one missing its arguments, prints the usage line; the frame
			// after it still runs.
			if (!Command(line)) Console.WriteLine("? commands (NAME or PARENT/NAME): click NAME, type NAME TEXT, key KEY, press BUTTON, axes X Y, joy X Y, joy end, drag FROM TO, tap, wait SECONDS, select NAME, look, quit");
			EngineHost.Frame();
		}
		return EngineHost.Errors.Count == 0 ? 0 : 1;
	}

	public static bool Command(string line)
	{
		// The split makes at most three pieces, and the third keeps its inner spaces: "type Name
		// hello world" gives Name and "hello world". Repeated spaces between words are dropped.
		string[] w = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "click": return w.Length > 1 && Click(Rest(w));
			case "type": return w.Length > 1 && Type(w[1], w.Length > 2 ? w[2] : "");
			case "key":
				KeyCode key;
				// The key name is matched ignoring case, so "key escape" finds KeyCode.Escape;
				// only a key-up is sent.
				if (w.Length < 2 || !Enum.TryParse(w[1], true, out key)) return false;
				EngineHost.KeyUp(key);
				return true;
			case "press":
				if (w.Length < 2) return false;
				// The button is held down for exactly one frame, then released and reported as a
				// button-up.
				EngineHost.SetButton(w[1], true);
				EngineHost.Frame();
				EngineHost.SetButton(w[1], false);
				EngineHost.ButtonUp(w[1]);
				return true;
			case "axes":
				if (w.Length < 3) return false;
				EngineHost.SetAxis("Horizontal", Number(w[1]));
				EngineHost.SetAxis("Vertical", Number(w[2]));
				return true;
			case "joy":
				if (w.Length > 1 && w[1] == "end") EasyJoystick.MoveEnd();
				else if (w.Length > 2) EasyJoystick.Move(new Vector2(Number(w[1]), Number(w[2])));
				else return false;
				return true;
			case "drag": return w.Length > 2 && Drag(w[1], w[2]);
			case "tap":
				// A press at the screen centre is held for one frame; the halves use integer
				// division.
				EngineHost.SetMouse(new Vector3(Screen.width / 2, Screen.height / 2, 0), true);
				EngineHost.Frame();
				EngineHost.SetMouse(new Vector3(Screen.width / 2, Screen.height / 2, 0), false);
				return true;
			case "wait":
				if (w.Length < 2) return false;
				EngineHost.Run(Number(w[1]));
				return true;
			case "select":
				// The editor sends this to the object selected in its scene view.
				GameObject selected = Find(Rest(w));
				// The name may hold one space, joined back by Rest.
				if (selected == null) return Missing(Rest(w));
				selected.SendMessage("OnDrawGizmosSelected");
				return true;
			case "look":
				Look();
				return true;
		}
		return false;
	}

	static string Rest(string[] w)
	{
		// Rejoins a name that had one space, so "click Btn Ok" looks up "Btn Ok"; with only one
		// word after the command, the name is that word.
		return w.Length > 2 ? w[1] + " " + w[2] : w[1];
	}

	static float Number(string s)
	{
		// Invariant culture makes "0.5" always parse with a dot; text that is not a number throws
		// instead of returning false.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// An active object by name, or by its parent's name and its own: "Parent/Name".
	public static GameObject Find(string path)
	{
		// Only the last slash splits, so in "A/B/C" the text "A/B" is compared whole against a
		// single parent's name. Without a slash, GameObject.Find does the lookup, which sees
		// active objects only.
		int slash = path.LastIndexOf('/');
		if (slash < 0) return GameObject.Find(path);
		string parent = path.Substring(0, slash), name = path.Substring(slash + 1);
		// Walks every active Transform and returns the first one found whose own name and parent's
		// name both match.
		foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.name == name && t.parent != null && t.parent.name == parent) return t.gameObject;
		return null;
	}

	static bool Missing(string name)
	{
		Console.WriteLine("no active object named " + name);
		// Returns true because the command itself was understood, so Command does not print the
		// usage line.
		return true;
	}

	// A click on a button runs its wired calls; on a toggle it flips it (a toggle in a group stays on).
	static bool Click(string name)
	{
		GameObject go = Find(name);
		if (go == null) return Missing(name);
		Button button = go.GetComponent<Button>();
		Toggle toggle = go.GetComponent<Toggle>();
		// A Button wins over a Toggle on the same object. A toggle outside a group flips. A toggle
		// in a group turns on when off and stays on when on, so clicking cannot clear the group's
		// choice.
		if (button != null && button.interactable) button.onClick.Invoke();
		else if (toggle != null && toggle.interactable) toggle.isOn = toggle.group == null || !toggle.isOn ? !toggle.isOn : true;
		else Console.WriteLine(name + " can't be clicked");
		return true;
	}

	static bool Type(string name, string text)
	{
		GameObject go = Find(name);
		InputField field = go == null ? null : go.GetComponent<InputField>();
		if (field == null) return Missing(name);
		// Sets the text, then fires onEndEdit with it, as when the user finishes editing.
		field.text = text;
		field.onEndEdit.Invoke(text);
		return true;
	}

	static bool Drag(string from, string to)
	{
		GameObject a = Find(from);
		GameObject b = Find(to);
		// Both names are looked up before either is reported, and only the first missing one is
		// printed.
		if (a == null) return Missing(from);
		if (b == null) return Missing(to);
		// One event object, with no position set, goes through the phases in a real drag's order:
		// begin and drag on the source, drop on the target, then end on the source.
		var data = new PointerEventData();
		foreach (var h in a.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
		foreach (var h in a.GetComponents<IDragHandler>()) h.OnDrag(data);
		foreach (var h in b.GetComponents<IDropHandler>()) h.OnDrop(data);
		foreach (var h in a.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
		return true;
	}

	// Prints the active texts and controls, each with its parent's name, and the labels drawn.
	public static void Look()
	{
		foreach (var c in UnityEngine.Object.FindObjectsOfType<Selectable>())
		{
			string where = Where(c);
			// Toggles print as "[x] Parent/Name" or "[ ] Parent/Name", input fields as
			// "Parent/Name [text]", and other controls as "<Parent/Name>", marked when not
			// interactable.
			if (c is Toggle) Console.WriteLine("[" + (((Toggle)c).isOn ? "x" : " ") + "] " + where);
			else if (c is InputField) Console.WriteLine(where + " [" + ((InputField)c).text + "]");
			else Console.WriteLine("<" + where + ">" + (c.interactable ? "" : " (disabled)"));
		}
		foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>())
		{
			// Empty texts are skipped.
			if (t.text.Length > 0) Console.WriteLine(Where(t) + ": " + t.text);
		}
		foreach (var l in GUI.Labels)
		{
			Console.WriteLine(l);
		}
	}

	static string Where(Component c)
	{
		// Only the direct parent is named, matching the one-level "Parent/Name" paths that Find
		// accepts.
		Transform p = c.transform.parent;
		return (p != null ? p.name + "/" : "") + c.name;
	}
}
