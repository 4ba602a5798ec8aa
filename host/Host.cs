using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: builds scene "menu", then runs each typed line and one frame after it, and
/// prints what changed on the screen.
/// </summary>
public static class Host {
	const float Step = 0.02f;
	static Dictionary<string, string> before = new Dictionary<string, string> ();

	public static void Main () {
		Console.Write (Start ());
		for (string line; (line = Console.ReadLine ()) != null;)
			Console.Write (Run (line));
	}

	/// <summary>Builds scene "menu" and runs its first frame.</summary>
	public static string Start () {
		Engine.SceneBuilder = scene => {
			Scenes.Build (scene);
			Console.WriteLine ("scene " + scene + " loaded");
			before = Snapshot ();
		};
		UnityEngine.SceneManagement.SceneManager.LoadScene ("menu");
		return Run ("wait 0");
	}

	/// <summary>One typed line: click Method [arg], touch Object Other, key KeyCode, wait seconds, show Object.
	/// Returns what it printed.</summary>
	public static string Run (string line) {
		var output = new StringWriter ();
		var console = Console.Out;
		Console.SetOut (output);
		before = Snapshot ();
		var words = line.Split (' ', 3, StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		switch (words.FirstOrDefault ()) {
		case "click" when words.Length > 1:
			Click (words [1], words.Length > 2 ? words [2] : null);
			break;
		case "touch" when words.Length > 2:
			Touch (GameObject.Find (words [1]), GameObject.Find (words [2].Trim ()));
			break;
		case "key" when words.Length > 1 && Enum.TryParse (words [1], out KeyCode key):
			Input.Press (key);
			break;
		case "wait" when words.Length > 1 && float.TryParse (words [1], out float seconds):
			frames = Math.Max (1, (int)Math.Round (seconds / Step));
			break;
		case "show" when words.Length > 1:
			var o = GameObject.Find (line.Trim ().Substring (5));
			Console.WriteLine (o ? $"{o.name}: {(o.activeInHierarchy ? "shown" : "hidden")}, position {o.transform.position}, rotation {o.transform.eulerAngles}" : "no object " + words [1]);
			break;
		default:
			Console.WriteLine ("type: click Method [arg] | touch Object Other | key RightArrow | wait seconds | show Object");
			break;
		}
		for (int i = 0; i < frames; i++) {
			if (Engine.pending != null)
				PrintChanges ();
			Engine.Frame (Step);
		}
		PrintChanges ();
		Console.SetOut (console);
		return output.ToString ();
	}

	static void PrintChanges () {
		foreach (var change in Snapshot ().Where (p => before.TryGetValue (p.Key, out var was) ? was != p.Value : !p.Key.Contains ('/')))
			Console.WriteLine (change.Key + ": " + change.Value);
		foreach (var gone in before.Keys.Where (k => !k.Contains (' ') && !k.Contains ('/') && GameObject.Find (k) == null))
			Console.WriteLine (gone + ": removed");
	}

	/// <summary>A button's OnClick: the method, with an int or string argument, on the shown component
	/// that has it.</summary>
	static void Click (string method, string arg) {
		var target = Engine.Objects.FirstOrDefault (o => o.activeInHierarchy && o.GetComponents<MonoBehaviour> ().Any (b => b.GetType ().GetMethod (method) != null));
		if (target == null)
			Console.WriteLine ("no shown component has " + method);
		else
			target.SendMessage (method, arg == null ? null : int.TryParse (arg, out int n) ? n : arg);
	}

	/// <summary>A physics contact: each object gets OnTriggerEnter and OnCollisionEnter with the other.</summary>
	static void Touch (GameObject a, GameObject b) {
		if (!a || !b || !a.activeInHierarchy || !b.activeInHierarchy) {
			Console.WriteLine ("both objects must be shown");
			return;
		}
		foreach (var (self, other) in new [] { (a, b), (b, a) }) {
			self.SendMessage ("OnTriggerEnter", other.GetComponent<Collider> () ?? other.AddComponent<Collider> ());
			self.SendMessage ("OnCollisionEnter", new Collision { gameObject = other });
		}
	}

	/// <summary>What the screen shows: each object shown or hidden, texts, lock positions, saved values
	/// and the car controller's settings.</summary>
	static Dictionary<string, string> Snapshot () {
		var shown = new Dictionary<string, string> ();
		foreach (var o in Engine.Objects) {
			shown [o.name] = o.activeSelf ? "shown" : "hidden";
			if (o.GetComponent<Text> () is Text t)
				shown [o.name + " text"] = t.text;
			if (o.GetComponent<RectTransform> () is RectTransform r)
				shown [o.name + " at"] = r.anchoredPosition.ToString ();
		}
		foreach (var p in PlayerPrefs.Saved)
			shown ["saved " + p.Key] = p.Value.ToString ();
		var rcc = RCC_Settings.instance;
		shown ["RCC settings"] = $"{rcc.behaviorType}, steering wheel {rcc.useSteeringWheelForSteering}, accelerometer {rcc.useAccelerometerForSteering}";
		return shown;
	}
}
