// Stand-in for the Unity engine: time, randomness, prefs, screen, input, GUI, physics and the frame driver.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float timeScale = 1;
		// A frame is 1/50 s of real time.
		public static float deltaTime { get { return 0.02f * timeScale; } }
		// Scaled time since the start, which WaitForSeconds counts.
		public static double time;
	}

	public static class Random {
		static System.Random rng = new System.Random();
		public static int Range(int min, int max) { return rng.Next(min, max); }
	}

	// Kept in a plain text file in the working folder, so that progress outlives a restart.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, int>();
					if (File.Exists(file)) {
						foreach (string line in File.ReadAllLines(file)) {
							string[] kv = line.Split('=');
							prefs[kv[0]] = int.Parse(kv[1]);
						}
					}
				}
				return prefs;
			}
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key) {
			int value;
			Prefs.TryGetValue(key, out value);
			return value;
		}
		public static void SetInt(string key, int value) {
			Prefs[key] = value;
			// Each call rewrites the whole file at once, whereas Unity keeps changes in memory and
			// writes them to disk on quit or on PlayerPrefs.Save.
			File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
		}
		public static void DeleteAll() {
			Prefs.Clear();
			File.Delete(file);
		}
	}

	public static class Screen {
		/// <summary>
		/// A fixed 800 by 480 that nothing here changes, while Unity's Screen size follows the real
		/// display or window.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Application {
		public static void LoadLevel(string name) { Engine.pendingLoad = name; }
		public static void Quit() { Engine.quit = true; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	// Reads the state that the example sets for one frame; y counts from the bottom.
	public static class Input {
		public static Vector3 mousePosition;
		public static int touchCount { get { return Engine.touches.Count; } }
		public static Touch GetTouch(int index) { return Engine.touches[index]; }
		/// <summary>
		/// GetKey is true only for the one frame that sets Engine.key, since Frame resets it
		/// afterwards, while Unity's GetKey stays true as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return Engine.key == key; }
		public static bool GetKeyDown(KeyCode key) { return Engine.key == key; }
		/// <summary>
		/// The button number is ignored, so any button counts, unlike Unity, which reports each
		/// mouse button on its own.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return Engine.mouseDown; }
		public static bool GetMouseButtonUp(int button) { return Engine.mouseUp; }
	}

	public class GUIStyle {
		public int fontSize;
	}

	public class GUISkin {
		public GUIStyle button = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle box = new GUIStyle();
	}

	// Records each control drawn; a click goes to the first Button drawn that holds it.
	public static class GUI {
		public static GUISkin skin = new GUISkin();

		public static void Box(Rect position, string text) { Engine.gui.Add(("Box", text, position)); }
		public static void Label(Rect position, string text) { Engine.gui.Add(("Label", text, position)); }
		public static bool Button(Rect position, Texture image) { return Button(position, image.name); }
		public static bool Button(Rect position, string text) {
			Engine.gui.Add(("Button", text, position));
			if (Engine.click == null || !position.Contains(Engine.click.Value)) return false;
			Engine.click = null;
			return true;
		}
	}

	public static class Physics {
		// The stand-in's rays run along +z, as ScreenPointToRay makes them.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject o in Engine.objects) {
				Collider c = o.collider;
				if (c == null || !c.enabled) continue;
				Vector3 p = c.transform.position;
				if (Math.Abs(ray.origin.x - p.x) * 2 > c.size.x || Math.Abs(ray.origin.y - p.y) * 2 > c.size.y) continue;
				if (p.z + c.size.z / 2 < ray.origin.z) continue;
				float near = Math.Max(0, p.z - c.size.z / 2 - ray.origin.z);
				if (near < best) {
					best = near;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
	}

	// Not Unity API: the frame driver for the example, in Unity's order.
	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly List<(string kind, string text, Rect rect)> gui = new List<(string, string, Rect)>();
		public static string scene;
		public static string pendingLoad;
		public static bool quit;
		public static Action<string> loaded;
		// Input for the next frame; a click is in GUI coordinates, y from the top.
		public static KeyCode key;
		public static bool mouseDown, mouseUp;
		public static Vector2? click;
		public static readonly List<Touch> touches = new List<Touch>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static MonoBehaviour[] Behaviours(GameObject o) { return o.components.OfType<MonoBehaviour>().ToArray(); }
		static MonoBehaviour[] Behaviours() { return objects.ToArray().SelectMany(Behaviours).ToArray(); }

		internal static void Enable(GameObject o) {
			foreach (MonoBehaviour b in Behaviours(o)) {
				b.Call("Awake");
				b.Call("OnEnable");
			}
		}

		static void Remove(GameObject o) {
			if (!objects.Remove(o)) return;
			foreach (MonoBehaviour b in Behaviours(o)) {
				b.Call("OnDisable");
				b.coroutines.Clear();
			}
		}

		public static void Load(string name) {
			foreach (GameObject o in objects.ToArray()) Remove(o);
			touching.Clear();
			scene = name;
			scenes[name]();
			foreach (GameObject o in objects.ToArray()) Enable(o);
			if (loaded != null) loaded(name);
		}

		public static void Frame() {
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.started) {
					b.started = true;
					b.Call("Start");
				}
			}
			// Physics steps on scaled time, so nothing meets while the game is paused.
			if (Time.deltaTime > 0) Triggers();
			foreach (MonoBehaviour b in Behaviours()) b.Call("Update");
			foreach (MonoBehaviour b in Behaviours()) {
				foreach (Coroutine co in b.coroutines.ToArray()) {
					if (Time.time + 1e-5 >= co.until && !co.Step()) b.coroutines.Remove(co);
				}
			}
			gui.Clear();
			foreach (MonoBehaviour b in Behaviours()) b.Call("OnGUI");
			foreach (GameObject o in doomed.ToArray()) Remove(o);
			doomed.Clear();
			if (pendingLoad != null) {
				string name = pendingLoad;
				pendingLoad = null;
				Load(name);
			}
			key = KeyCode.None;
			mouseDown = mouseUp = false;
			click = null;
			touches.Clear();
		}

		// OnTriggerEnter runs on both objects when two enabled boxes begin to overlap.
		static void Triggers() {
			Collider[] cols = objects.Select(o => o.collider).Where(c => c != null && c.enabled).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Length; i++) {
				for (int j = i + 1; j < cols.Length; j++) {
					if (!cols[i].Overlaps(cols[j])) continue;
					now.Add((cols[i], cols[j]));
					if (touching.Contains((cols[i], cols[j]))) continue;
					foreach (MonoBehaviour b in Behaviours(cols[i].gameObject)) b.Call("OnTriggerEnter", cols[j]);
					foreach (MonoBehaviour b in Behaviours(cols[j].gameObject)) b.Call("OnTriggerEnter", cols[i]);
				}
			}
			touching = now;
		}
	}
}
