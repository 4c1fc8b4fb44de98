// Does the engine's part: starts a scene and plays it from typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Example {
	public static void Main(string[] args) {
		// Names passed to this callback print as "scene NAME".
		Engine.loaded = name => Console.WriteLine("scene " + name);
		Start(args.Length > 0 ? args[0] : "Main");
		string line;
		// Stops when Engine.quit is set or input ends (ReadLine gives null).
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			// Words after the command become numbers, read with a dot as decimal point; a word
			// that doesn't parse counts as 0, so "tap 40 x" taps at (40, 0). n holds only the
			// words given.
			float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0).ToArray();
			switch (words[0]) {
				case "wait": Wait(n[0]); break;
				case "tap": Tap(n[0], n[1]); break;
				case "swipe": Swipe(n[0], n[1], n[2], n[3]); break;
				case "key": Key(words[1]); break;
				case "load": Load(words[1]); break;
				case "look": Console.Write(Look()); break;
				default: Console.WriteLine("commands: wait S, tap X Y, swipe X Y DX DY, key NAME, load NAME, look"); break;
			}
		}
		if (Engine.quit) Console.WriteLine("quit");
	}

	public static void Start(string scene) {
		Scenes.Register();
		// Cleared so that a scene can run after an earlier quit.
		Engine.quit = false;
		Load(scene);
	}

	// Loads a scene and plays its first frame, as the screen first shows it.
	public static void Load(string scene) {
		Engine.Load(scene);
		Engine.Frame();
	}

	public static void Wait(float seconds) {
		// Converts at 50 frames a second, rounded: 5.9 s plays 295 frames and 0.02 s plays one. A
		// quit stops the loop early.
		for (int i = 0; i < Math.Round(seconds * 50) && !Engine.quit; i++) Engine.Frame();
	}

	// Commands count y from the top, as the listing shows; Input counts it from the bottom.
	static void Finger(float x, float y, TouchPhase phase, float dx, float dy) {
		// Mouse position and touch get the same point, so y 100 becomes Screen.height - 100, and a
		// downward dy becomes a negative delta.
		Input.mousePosition = new Vector3(x, Screen.height - y, 0);
		Engine.touches.Add(new Touch { phase = phase, position = new Vector2(x, Screen.height - y), deltaPosition = new Vector2(dx, -dy) });
	}

	/// <summary>
	/// A tap takes two frames: the press with the click, then the release. The click keeps the
	/// command's top-down y.
	/// </summary>
	public static void Tap(float x, float y) {
		Finger(x, y, TouchPhase.Began, 0, 0);
		Engine.mouseDown = true;
		Engine.click = new Vector2(x, y);
		Engine.Frame();
		Finger(x, y, TouchPhase.Ended, 0, 0);
		Engine.mouseUp = true;
		Engine.Frame();
	}

	/// <summary>
	/// A swipe takes three frames: the press, one Moved touch carrying the whole drag, and the
	/// release at its end. Unlike Tap, it sets no click.
	/// </summary>
	public static void Swipe(float x, float y, float dx, float dy) {
		Finger(x, y, TouchPhase.Began, 0, 0);
		Engine.mouseDown = true;
		Engine.Frame();
		Finger(x + dx, y + dy, TouchPhase.Moved, dx, dy);
		Engine.Frame();
		Finger(x + dx, y + dy, TouchPhase.Ended, 0, 0);
		Engine.mouseUp = true;
		Engine.Frame();
	}

	public static void Key(string name) {
		// The name must match a KeyCode member exactly, case included, or Enum.Parse throws.
		Engine.key = Enum.Parse<KeyCode>(name);
		Engine.Frame();
	}

	public static GameObject Find(string name) {
		return Engine.objects.Find(o => o.name == name);
	}

	public static string Look() {
		StringBuilder s = new StringBuilder();
		// Invariant culture keeps dots as decimal points; a timeScale of 1.2 prints as 1.2 and 1
		// prints as 1.
		s.AppendFormat(CultureInfo.InvariantCulture, "scene {0}, time {1:0.00}, timeScale {2:0.##}, volume {3}\nprefs", Engine.scene, Time.time, Time.timeScale, AudioListener.volume);
		foreach (string key in new[] { "score", "level", "active", "synclater" }) {
			if (PlayerPrefs.HasKey(key)) s.Append(" " + key + "=" + PlayerPrefs.GetInt(key));
		}
		s.AppendLine();
		foreach (var c in Engine.gui) s.AppendLine(c.kind + " \"" + c.text + "\" " + c.rect);
		foreach (GameObject o in Engine.objects) {
			s.Append(o.name + " " + o.transform.position);
			if (o.renderer != null) {
				s.Append(o.renderer.enabled ? " shown" : " hidden");
				if (o.renderer.material.mainTexture != null) s.Append(" texture " + o.renderer.material.mainTexture.name);
			}
			if (o.animation != null && o.animation.playing != "") s.Append(" plays " + o.animation.playing);
			if (o.audio != null && o.audio.isPlaying) s.Append(" sound");
			// Line breaks in the text show as " / ", which keeps each object on one line.
			if (o.GetComponent<TextMesh>() != null) s.Append(" text \"" + o.GetComponent<TextMesh>().text.Replace("\n", " / ") + "\"");
			s.AppendLine();
		}
		return s.ToString();
	}
}
