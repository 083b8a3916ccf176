// The example: builds the scene, then reads a person's commands from standard input, one a line,
// and runs the engine loop between them. Stops on "quit", at the end of input or when the game
// quits; the prefs file is written then, as Unity writes it on quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Runs each input line through Run and prints any reply that is not empty. The first argument
	/// names the prefs file. The second is an integer seed, and int.Parse throws if it is not a
	/// number.
	/// </summary>
	public static int Main(string[] args) {
		Scene.Build(args.Length > 0 ? args[0] : "playerprefs.txt", args.Length > 1 ? int.Parse(args[1]) : 1);
		Console.WriteLine("Type show, tap BUTTON, click X Y, key NAME, wait SECONDS, gizmos or quit.");
		string line;
		// QuitRequested is tested before ReadLine, so once a command makes the game quit, no
		// further line is read.
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null) {
			string output = Run(line);
			if (output.Length > 0) Console.WriteLine(output);
		}
		// Host.Quit is called here only when the game has not already quit, so a quit from a
		// command and the end of input do not both do it.
		if (!Host.QuitRequested) Host.Quit();
		return 0;
	}

	public static string Run(string line) {
		// Splits on spaces only. rest is the trimmed line after the first word, so "tap
		// buy-Pistol" gives rest "buy-Pistol".
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		string rest = line.Trim().Substring(words[0].Length).Trim();
		float x, y;
		switch (words[0]) {
			case "show":
				return Show();
			case "tap":
				return Tap(rest);
			case "click":
				if (words.Length != 3 || !Number(words[1], out x) || !Number(words[2], out y)) return "usage: click X Y";
				Host.Click(x, y);
				return "";
			case "key":
				KeyCode key;
				// Parsing ignores case, so "escape" works, and Enum.TryParse also takes a numeric
				// string such as "27". None is refused because Input.GetKeyDown never reports it.
				if (!Enum.TryParse(rest, true, out key) || key == KeyCode.None) return "unknown key: " + rest;
				Host.Key(key);
				return Host.QuitRequested ? "the game quit; prefs written" : "";
			case "wait":
				if (!Number(rest, out x)) return "usage: wait SECONDS";
				Host.Run(x);
				return Host.QuitRequested ? "the game quit; prefs written" : "";
			case "gizmos":
				Host.DrawGizmos();
				return string.Join("\n", Host.Icons);
			case "quit":
				Host.Quit();
				return "prefs written";
		}
		return "unknown command: " + words[0];
	}

	/// <summary>
	/// The invariant culture makes the decimal separator '.' whatever the machine's locale.
	/// </summary>
	static bool Number(string s, out float value) {
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	// Presses a button as NGUI's onClick would; one that is off screen or whose collider is off
	// does nothing.
	static string Tap(string name) {
		Scene.Button found = null;
		foreach (Scene.Button b in Scene.Buttons) {
			// Names match case-insensitively. Among buttons of one name the last one on screen
			// wins, and if none is on screen the first match is kept. So "back" reaches the back
			// button of whichever menu is shown.
			if (string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase) && (found == null || b.Object.activeInHierarchy)) found = b;
		}
		if (found == null) return "no button " + name;
		if (!found.Object.activeInHierarchy) return name + " is not on screen";
		if (!found.Object.GetComponent<Collider>().enabled) return name + " is locked";
		found.Click();
		Host.Frame();
		return "";
	}

	/// <summary>
	/// Lists the widgets of the shown menus, the active location, every character with its screen
	/// point and loose effect clones. It then lists the sounds and log lines gathered since the
	/// last call, and clears both.
	/// </summary>
	public static string Show() {
		StringBuilder text = new StringBuilder();
		foreach (GameObject menu in Scene.Menus) {
			if (menu.activeInHierarchy) Widgets(menu, "", text);
		}
		text.AppendLine("world: location " + string.Join(", ", Scene.Locations.Where(l => l.activeSelf).Select(l => l.name))
			+ ", spot angle " + Scene.SpotLight.spotAngle.ToString("0.0", CultureInfo.InvariantCulture)
			+ (Scene.MapCamera.enabled ? ", map camera on at " + Scene.MapCamera.rect : ""));
		foreach (PersonController p in Characters(PersonController.Characters)) {
			text.AppendLine("  guard " + p.weapon.name + " " + p.state + At(p));
		}
		foreach (EnemyController e in Characters(EnemyController.Enemies)) {
			text.AppendLine("  " + e.name.Replace("(Clone)", "").ToLower() + " " + e.state + " health " + Get(e, "health") + At(e));
		}
		foreach (ZombieController z in Characters(ZombieController.Zombies)) {
			text.AppendLine("  zombie " + Get(z, "state") + " health " + Get(z, "health") + At(z));
		}
		List<string> effects = new List<string>();
		foreach (GameObject go in Host.Objects) {
			// An effect is a root object tagged Untagged whose name ends in (Clone). Guards,
			// kidnappers and zombies carry the Character, Enemy and Zombie tags, so they are left
			// out.
			if (go.transform.parent == null && go.CompareTag("Untagged") && go.name.EndsWith("(Clone)")) effects.Add(go.name.Replace("(Clone)", ""));
		}
		if (effects.Count > 0) text.AppendLine("effects: " + string.Join(", ", effects));
		if (Host.Sounds.Count > 0) text.AppendLine("sounds: " + string.Join(", ", Host.Sounds));
		foreach (string message in Host.Log) text.AppendLine(message);
		Host.Sounds.Clear();
		Host.Log.Clear();
		return text.ToString().TrimEnd();
	}

	/// <summary>
	/// Prints one line per widget, using the first of button, label, sprite or plain name that
	/// fits. It then recurses into active children with two more spaces of indent, so a button's
	/// labels appear beneath it.
	/// </summary>
	static void Widgets(GameObject go, string indent, StringBuilder text) {
		UILabel label = go.GetComponent<UILabel>();
		UISprite sprite = go.GetComponent<UISprite>();
		UITweener tween = go.GetComponent<UITweener>();
		Scene.Button button = Scene.Buttons.Find(b => b.Object == go);
		if (button != null) text.AppendLine(indent + "[" + button.Name + "]" + (go.GetComponent<Collider>().enabled ? "" : " locked"));
		else if (label != null) text.AppendLine(indent + go.name + ": " + label.text.Replace("\n", " / "));
		else if (sprite != null) text.AppendLine(indent + "sprite " + go.name + " " + sprite.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
		else text.AppendLine(indent + go.name + (tween != null ? " (fade " + tween.tweenFactor.ToString("0.00", CultureInfo.InvariantCulture) + ")" : ""));
		foreach (Transform child in go.transform) {
			if (child.gameObject.activeInHierarchy) Widgets(child.gameObject, indent + "  ", text);
		}
	}

	static IEnumerable<T> Characters<T>(List<T> list) {
		// A null list becomes an empty one, so Show does not throw when a character list is null.
		return list == null ? new List<T>() : list;
	}

	static object Get(Component c, string field) {
		// Reads a field by reflection, private ones included. A name the type does not declare
		// makes Field return null and GetValue throw.
		return Scene.Field(c.GetType(), field).GetValue(c);
	}

	// Where to click: the screen point of the body's middle.
	static string At(Component c) {
		// Maps a point one unit above the transform through the world camera. The two rounded
		// numbers are what a click command takes.
		Vector3 p = Scene.WorldCamera.WorldToScreenPoint(c.transform.position + Vector3.up);
		return string.Format(" at {0:0} {1:0}", p.x, p.y);
	}
}
