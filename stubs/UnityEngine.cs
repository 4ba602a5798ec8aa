// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): plain objects,
// no physics beyond moving a body by its velocity, no rendering, no asset pipeline. Engine is not Unity's
// API: it is the frame loop and scene list that the host drives in the engine's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static readonly List<GameObject> Objects = new List<GameObject> ();
		/// <summary>Builds the named scene when a load takes effect; the host sets it.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>The scene that loads at the next frame.</summary>
		public static string pending { get; internal set; }
		static readonly List<Wait> waits = new List<Wait> ();
		static double now;
		static int frame;
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		class Wait { public MonoBehaviour owner; public IEnumerator routine; public string method; public double at; public int frame; }

		/// <summary>One frame of the given length: a pending scene load, Awake, Start, FixedUpdate, Update,
		/// then the coroutines and Invoke calls whose time has come, in scaled time.</summary>
		public static void Frame (float step) {
			if (pending != null) {
				Objects.Clear ();
				waits.Clear ();
				var scene = pending;
				pending = null;
				SceneBuilder (scene);
			}
			frame++;
			Time.deltaTime = step * Time.timeScale;
			now += Time.deltaTime;
			Input.NextFrame ();
			Call ("Awake", b => !b.awoken && (b.awoken = true));
			Call ("Start", b => !b.started && (b.started = true));
			Call ("FixedUpdate", b => b.started);
			foreach (var body in Objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<Rigidbody> ()))
				if (body != null && !body.isKinematic)
					body.transform.position += body.velocity * Time.fixedDeltaTime;
			Call ("Update", b => b.started);
			foreach (var w in waits.ToArray ()) {
				if (w.frame >= frame || w.at > now + 1e-4)
					continue;
				waits.Remove (w);
				if (!w.owner.gameObject)
					continue;
				if (w.routine != null)
					Step (w.owner, w.routine);
				else
					Send (w.owner, w.method, null);
			}
		}

		static void Call (string method, Func<MonoBehaviour, bool> due) {
			foreach (var o in Objects.ToArray ())
				if (o.activeInHierarchy)
					foreach (var b in o.GetComponents<MonoBehaviour> ())
						if (due (b))
							Send (b, method, null);
		}

		/// <summary>Calls a method by name, public or not, if the target has it; an error in the game's code
		/// is logged and the frame goes on, as in Unity. Returns whether the target had the method.</summary>
		internal static bool Send (object target, string method, object arg) {
			var m = target.GetType ().GetMethods (Any).FirstOrDefault (x => x.Name == method && x.GetParameters ().Length == (arg == null ? 0 : 1));
			if (m == null)
				return false;
			Run (() => m.Invoke (target, arg == null ? null : new [] { arg }));
			return true;
		}

		static void Run (Action a) {
			try { a (); }
			catch (Exception e) { Console.Error.WriteLine ((e as TargetInvocationException)?.InnerException ?? e); }
		}

		internal static void Step (MonoBehaviour owner, IEnumerator routine) {
			bool more = false;
			Run (() => more = routine.MoveNext ());
			if (more)
				Later (owner, routine, null, (routine.Current as WaitForSeconds)?.seconds ?? 0);
		}

		internal static void Later (MonoBehaviour owner, IEnumerator routine, string method, float seconds) =>
			waits.Add (new Wait { owner = owner, routine = routine, method = method, at = now + seconds, frame = frame });

		internal static GameObject Copy (GameObject g, Transform parent, string name) {
			var c = new GameObject (name) { tag = g.tag };
			c.SetActive (g.activeSelf);
			c.transform.parent = parent;
			c.transform.position = g.transform.position;
			c.transform.eulerAngles = g.transform.eulerAngles;
			foreach (var child in g.transform.children)
				c.transform.children.Add (Copy (child.gameObject, c.transform, child.gameObject.name).transform);
			return c;
		}
	}

	public class Object {
		public string name;
		internal bool destroyed;
		public static implicit operator bool (Object o) => o != null && !o.destroyed;
		public static Object Instantiate (Object original) => Engine.Copy ((GameObject)original, null, original.name + "(Clone)");
		public static void Destroy (Object o) {
			o.destroyed = true;
			Engine.Objects.Remove (o as GameObject);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public readonly Transform transform;
		readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.Objects.Add (this);
		}
		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value) => activeSelf = value;
		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T[] GetComponents<T> () => components.OfType<T> ().ToArray ();
		public bool CompareTag (string tag) => this.tag == tag;
		/// <summary>Any object of the scene with that name, shown or hidden, for the host.</summary>
		public static GameObject Find (string name) => Engine.Objects.FirstOrDefault (o => o.name == name);
		/// <summary>Calls the method on every behaviour of this object that has it.</summary>
		public void SendMessage (string methodName, object value) {
			foreach (var b in GetComponents<MonoBehaviour> ())
				Engine.Send (b, methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Transform : Component {
		public Vector3 position;
		Vector3 euler;
		public Transform parent;
		internal readonly List<Transform> children = new List<Transform> ();

		/// <summary>Read back in [0, 360) as Unity does.</summary>
		public Vector3 eulerAngles {
			get => euler;
			set => euler = new Vector3 (Wrap (value.x), Wrap (value.y), Wrap (value.z));
		}
		static float Wrap (float a) => a - 360f * (float)Math.Floor (a / 360f);
		public Quaternion rotation {
			get => new Quaternion { eulerAngles = euler };
			set => eulerAngles = value.eulerAngles;
		}
		public Vector3 forward {
			get {
				double p = euler.x * Math.PI / 180, y = euler.y * Math.PI / 180;
				return new Vector3 ((float)(Math.Sin (y) * Math.Cos (p)), (float)-Math.Sin (p), (float)(Math.Cos (y) * Math.Cos (p)));
			}
		}
		/// <summary>A child that is not there yet is made blank, as the placeholders for missing art need.</summary>
		public Transform GetChild (int index) {
			while (children.Count <= index) {
				var child = new GameObject (gameObject.name + "/" + children.Count).transform;
				child.parent = this;
				children.Add (child);
			}
			return children [index];
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;
		public void StartCoroutine (IEnumerator routine) => Engine.Step (this, routine);
		public void Invoke (string methodName, float time) => Engine.Later (this, null, methodName, time);
		public static void print (object message) => Console.Error.WriteLine (message);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude => (float)Math.Sqrt (x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : new Vector3 ();
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		/// <summary>Turns current toward target by at most maxRadiansDelta, its length by at most maxMagnitudeDelta.</summary>
		public static Vector3 RotateTowards (Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta) {
			Vector3 a = current.normalized, b = target.normalized;
			double angle = Math.Acos (Math.Clamp (a.x * b.x + a.y * b.y + a.z * b.z, -1f, 1f));
			float length = current.magnitude + Math.Clamp (target.magnitude - current.magnitude, -maxMagnitudeDelta, maxMagnitudeDelta);
			if (angle <= maxRadiansDelta)
				return b * length;
			double t = maxRadiansDelta / angle, s = Math.Sin (angle);
			return (a * (float)(Math.Sin ((1 - t) * angle) / s) + b * (float)(Math.Sin (t * angle) / s)) * length;
		}
		public override string ToString () => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public override string ToString () => $"({x:0.##}, {y:0.##})";
	}

	/// <summary>Kept as Euler angles, which is all the game reads or writes.</summary>
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion LookRotation (Vector3 forward) => new Quaternion {
			eulerAngles = new Vector3 ((float)(-Math.Atan2 (forward.y, Math.Sqrt (forward.x * forward.x + forward.z * forward.z)) * 180 / Math.PI),
				(float)(Math.Atan2 (forward.x, forward.z) * 180 / Math.PI), 0)
		};
	}

	public static class Mathf {
		public static float Min (float a, float b) => Math.Min (a, b);
	}

	public static class Time {
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> saved = new Dictionary<string, int> ();
		/// <summary>Not Unity's: what is saved, for the host to show.</summary>
		public static IReadOnlyDictionary<string, int> Saved => saved;
		public static int GetInt (string key, int defaultValue = 0) => saved.TryGetValue (key, out var v) ? v : defaultValue;
		public static void SetInt (string key, int value) => saved [key] = value;
		public static void DeleteAll () => saved.Clear ();
	}

	public static class Resources {
		/// <summary>The art is missing: a blank placeholder named path, kept out of the scene.</summary>
		public static Object Load (string path) {
			var placeholder = new GameObject (path);
			Engine.Objects.Remove (placeholder);
			return placeholder;
		}
	}

	public enum KeyCode { RightArrow }

	public static class Input {
		static HashSet<KeyCode> next = new HashSet<KeyCode> (), down = new HashSet<KeyCode> ();
		/// <summary>Not Unity's: the host presses a key, which is down in the next frame.</summary>
		public static void Press (KeyCode key) => next.Add (key);
		internal static void NextFrame () {
			down = next;
			next = new HashSet<KeyCode> ();
		}
		public static bool GetKeyDown (KeyCode key) => down.Contains (key);
	}

	public static class Application {
		public static void OpenURL (string url) => Console.WriteLine ("Application.OpenURL " + url);
		public static void Quit () => Console.WriteLine ("Application.Quit");
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public Vector3 velocity;
	}
	public class Collider : Component { }
	public class Collision {
		public GameObject gameObject;
	}
	public class RectTransform : Component {
		public Vector2 anchoredPosition;
	}
	public class AudioClip : Object { }
	public class AudioSource : Component {
		public void PlayOneShot (AudioClip clip) => Console.WriteLine ("sound " + clip.name);
	}
	public class WaitForSeconds {
		public readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
	public class Image : Component { }
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>Takes effect at the next frame.</summary>
		public static void LoadScene (string sceneName) => Engine.pending = sceneName;
	}
}
