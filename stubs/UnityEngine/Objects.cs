// Stand-in for the Unity engine: objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Unlike Unity, only a GameObject can be cloned (anything else fails the cast), and
		/// children aren't copied. The clone's references to the source or its components are
		/// pointed at the copies.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject src = (GameObject)original;
			GameObject copy = new GameObject(src.name + "(Clone)");
			copy.tag = src.tag;
			copy.components.Clear();
			var map = new Dictionary<object, object> { { src, copy } };
			foreach (Component c in src.components) {
				Component cc = c.Copy();
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Component cc in copy.components) {
				for (Type t = cc.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(cc);
						if (v != null && map.ContainsKey(v)) f.SetValue(cc, map[v]);
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Enable(copy);
			return copy;
		}

		/// <summary>
		/// Queued as in Unity, but only a whole GameObject is accepted; Unity also takes a single
		/// component.
		/// </summary>
		public static void Destroy(Object obj) {
			Engine.doomed.Add((GameObject)obj);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T) return (T)c;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public void SendMessage(string methodName) {
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour) ((MonoBehaviour)c).Call(methodName);
			}
		}

		/// <summary>
		/// Gives null for any tag that matches nothing, where Unity throws for a tag that is not
		/// defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.Find(o => o.tag == tag);
		}

		public Transform transform { get { return GetComponent<Transform>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class Component : Object {
		public GameObject gameObject;
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }

		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
	}

	public class MonoBehaviour : Component {
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal override Component Copy() {
			MonoBehaviour c = (MonoBehaviour)base.Copy();
			c.started = false;
			c.coroutines = new List<Coroutine>();
			return c;
		}

		// Finds a method of the script by name, private too, as Unity's messages do.
		internal object Call(string methodName, params object[] args) {
			string key = GetType().FullName + "." + methodName;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[key] = m;
			}
			return m == null ? null : m.Invoke(this, args);
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine co = new Coroutine(routine);
			if (co.Step()) coroutines.Add(co);
			return co;
		}

		public Coroutine StartCoroutine(string methodName, object value) {
			return StartCoroutine((IEnumerator)Call(methodName, value));
		}
	}

	public class Coroutine {
		IEnumerator routine;
		internal double until;

		internal Coroutine(IEnumerator routine) { this.routine = routine; }

		// Runs to the next yield; false once the routine has ended.
		internal bool Step() {
			if (!routine.MoveNext()) return false;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			until = Time.time + (wait == null ? 0 : wait.seconds);
			return true;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		Vector3 pos;
		Transform up;
		List<Transform> children = new List<Transform>();
		public Quaternion rotation = Quaternion.identity;

		internal override Component Copy() {
			Transform t = (Transform)base.Copy();
			t.up = null;
			t.children = new List<Transform>();
			return t;
		}

		// Children follow their parent's moves.
		public Vector3 position {
			get { return pos; }
			set {
				Vector3 step = value - pos;
				pos = value;
				foreach (Transform c in children) c.position = c.position + step;
			}
		}

		public Transform parent {
			get { return up; }
			set {
				if (up != null) up.children.Remove(this);
				up = value;
				if (up != null) up.children.Add(this);
			}
		}

		public void Translate(float x, float y, float z) { Translate(x, y, z, Space.Self); }

		public void Translate(float x, float y, float z, Space relativeTo) {
			Vector3 v = new Vector3(x, y, z);
			position = position + (relativeTo == Space.Self ? rotation * v : v);
		}

		/// <summary>
		/// Children keep their own rotation here; in Unity they turn with the parent.
		/// </summary>
		public void Rotate(float x, float y, float z) { rotation = rotation * Quaternion.Euler(x, y, z); }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material {
		public Texture mainTexture;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();

		internal override Component Copy() {
			Renderer r = (Renderer)base.Copy();
			r.material = new Material { mainTexture = material.mainTexture };
			return r;
		}
	}

	// A box of the given size around the object's position.
	public class Collider : Component {
		public bool enabled = true;
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Overlaps(Collider o) {
			Vector3 d = transform.position - o.transform.position;
			return Math.Abs(d.x) * 2 < size.x + o.size.x && Math.Abs(d.y) * 2 < size.y + o.size.y && Math.Abs(d.z) * 2 < size.z + o.size.z;
		}
	}

	public class Rigidbody : Component {
		/// <summary>
		/// Starts kinematic, where a new Unity Rigidbody does not.
		/// </summary>
		public bool isKinematic = true;
	}

	public class AudioSource : Component {
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true until Stop, where Unity clears it when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AnimationState {
		public float time;
		public float length = 1;
		public float speed = 1;
	}

	public class Animation : Component {
		public WrapMode wrapMode;
		// The clip last played, for the example's listing.
		public string playing = "";
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		internal override Component Copy() {
			Animation a = (Animation)base.Copy();
			a.states = new Dictionary<string, AnimationState>();
			return a;
		}

		public bool Play() { return Play("default"); }
		public bool Play(string animation) {
			playing = animation;
			this[animation].time = 0;
			return true;
		}

		/// <summary>
		/// Any name yields a state, created on demand. Unity gives null for a clip it doesn't have,
		/// and its Play then returns false.
		/// </summary>
		public AnimationState this[string name] {
			get {
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class Camera : Component {
		public float orthographicSize = 5;

		public static Camera main {
			get {
				GameObject o = Engine.objects.Find(g => g.tag == "MainCamera" && g.GetComponent<Camera>() != null);
				return o == null ? null : o.GetComponent<Camera>();
			}
		}

		// An orthographic ray along +z through the screen point.
		public Ray ScreenPointToRay(Vector3 position) {
			// Every camera is treated as orthographic and facing +z, ignoring its rotation, which
			// Unity does not do.
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 p = transform.position;
			return new Ray(new Vector3(p.x + (position.x - Screen.width / 2f) * unit, p.y + (position.y - Screen.height / 2f) * unit, p.z), new Vector3(0, 0, 1));
		}
	}
}
