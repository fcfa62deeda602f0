// Stand-in of the Unity engine, not the engine: only the members that the game's scripts and the other
// stubs call, plus what the host needs to build scenes, pass on input and run the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		/// <summary>
		/// Only a null test here; Unity's operator also gives false for a destroyed object.
		/// </summary>
		public static implicit operator bool (Object o) => o is not null;

		// Copies a GameObject with its components (not its children) into the scene.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// Copies only the components, shallowly, and no children; Unity's Instantiate copies
			// the whole hierarchy.
			var o = (GameObject) original;
			var g = new GameObject(o.name + "(Clone)");
			foreach (var c in o.components) {
				var k = (Component) c.MemberwiseClone();
				k.gameObject = g;
				g.components.Add(k);
			}
			g.transform.position = position;
			g.transform.rotation = rotation;
			g.transform.localScale = o.transform.localScale;
			return g;
		}
	}

	public class GameObject : Object {
		// Every object of the loaded scene, in the order made.
		public static List<GameObject> all = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public Transform transform;
		bool active = true;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			all.Add(this);
		}

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool b) { active = b; }
		public static GameObject Find (string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		/// <summary>
		/// The Transform is not in components, so GetComponent&lt;Transform&gt;() gives null here,
		/// unlike in Unity.
		/// </summary>
		public T GetComponent<T> () where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		// Calls the method of that name, private ones included, on every script of the object.
		public void SendMessage (string method, object arg = null) {
			// Any component type can receive, and a name that no component has does nothing; Unity
			// calls only MonoBehaviours and by default logs an error when there is no receiver.
			foreach (var c in components.ToArray()) {
				MonoBehaviour.Call(c, method, arg);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		int stage; // 0 new, 1 awoken, 2 started
		static List<(MonoBehaviour b, IEnumerator e, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

		public void StartCoroutine (IEnumerator e) {
			if (e.MoveNext()) {
				routines.Add((this, e, Time.time + (e.Current is WaitForSeconds w ? w.seconds : 0)));
			}
		}

		// Every Awake, then every Start, then Update (of the stages asked for), on active objects; then the coroutines due.
		internal static void Frame (int stages) {
			for (int s = 0; s < stages; s++) {
				foreach (var b in GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray()) {
					if (b.stage == s && b.gameObject.activeInHierarchy) {
						b.stage = Math.Min(s + 1, 2);
						Call(b, new[] { "Awake", "Start", "Update" }[s], null);
					}
				}
			}
			foreach (var r in routines.ToArray()) {
				if (r.at <= Time.time && routines.Remove(r)) {
					r.b.StartCoroutine(r.e);
				}
			}
		}

		internal static void Clear () { routines.Clear(); }

		internal static void Call (object c, string method, object arg) {
			c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?
				.Invoke(c, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
		}
	}

	public class Transform : Component {
		/// <summary>
		/// A plain field: setting it keeps localPosition, so the world position moves, whereas
		/// Unity's parent setter keeps the world position.
		/// </summary>
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		/// <summary>
		/// Not combined with the parent's rotation, unlike Unity's world rotation.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			// Adds offsets only, ignoring the parent rotation and scale that Unity applies.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
		public Transform FindChild (string name) => GameObject.all.FirstOrDefault(g => g.transform.parent == this && g.name == name)?.transform;
	}

	public class Texture : Object { }
	public class Mesh : Object { }
	public class Material : Object { public Texture mainTexture; }
	public class Font : Object { public Material material; }
	public class Renderer : Component { public Material material; }
	public class TextMesh : Component { public string text = ""; public Color color = Color.white; public Font font; }
	public class GUIText : Component { public int fontSize; public Vector2 pixelOffset; }
	public class GUITexture : Component { public Rect pixelInset; }
	public class Collider : Component { }
	public class MeshCollider : Collider { public Mesh sharedMesh; }
	public class ContactPoint { public Vector3 point; public Collider thisCollider; }
	public class Collision { public GameObject gameObject; public ContactPoint[] contacts; }
	public record WaitForSeconds (float seconds);

	public record struct Vector2 (float x, float y);
	public record struct Rect (float x, float y, float width, float height);
	public record struct Color (float r, float g, float b, float a) {
		public static Color white = new Color(1, 1, 1, 1);
		public static Color cyan = new Color(0, 1, 1, 1);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public override string ToString () => string.Create(CultureInfo.InvariantCulture, $"({x}, {y}, {z})");
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		// Degrees, turned about z, then x, then y.
		public static Quaternion Euler (float x, float y, float z) {
			float h = MathF.PI / 360;
			return new Quaternion(0, MathF.Sin(y * h), 0, MathF.Cos(y * h)) * new Quaternion(MathF.Sin(x * h), 0, 0, MathF.Cos(x * h))
				* new Quaternion(0, 0, MathF.Sin(z * h), MathF.Cos(z * h));
		}

		public Vector3 eulerAngles {
			get {
				Func<float, float> deg = r => (r * 180 / MathF.PI + 360) % 360;
				return new Vector3(deg(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
					deg(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))), deg(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
			}
		}
	}

	public static class Mathf {
		public static float PingPong (float t, float length) => length - Math.Abs(t % (2 * length) - length);
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Screen {
		/// <summary>
		/// A fixed size here; Unity reports the real screen.
		/// </summary>
		public static int width = 1920, height = 1080;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class Input {
		// Keys and mouse buttons ("mouse 0") that the host holds down.
		public static HashSet<string> held = new HashSet<string>();
		public static Vector3 mousePosition;
		public static bool GetKey (string name) => held.Contains(name);
		public static bool GetMouseButton (int button) => held.Contains("mouse " + button);
	}

	public static class Application {
		// The host's builders of the scenes, by number.
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		public static bool quit;
		static int next = -1;

		public static void LoadLevel (int n) { next = n; }
		/// <summary>
		/// Only sets the flag the host loop reads, unlike Unity, which closes the player.
		/// </summary>
		public static void Quit () { quit = true; }

		// Runs one frame of dt seconds; at its end, builds the scene that LoadLevel asked for, with its Awake and Start.
		public static void Frame (float dt = 0.02f) {
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			MonoBehaviour.Frame(3);
			if (next >= 0) {
				GameObject.all.Clear();
				MonoBehaviour.Clear();
				scenes[next]();
				next = -1;
				MonoBehaviour.Frame(2);
			}
		}
	}

	// Kept in a file, so that settings last from one start to the next.
	public static class PlayerPrefs {
		public static string file = "playerprefs.txt";

		static Dictionary<string, string> Load () => File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

		public static bool HasKey (string key) => Load().ContainsKey(key);
		public static string GetString (string key) => Load().GetValueOrDefault(key, "");
		public static int GetInt (string key) => int.TryParse(GetString(key), out int i) ? i : 0;
		public static void SetInt (string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static void SetString (string key, string value) {
			var d = Load();
			d[key] = value;
			File.WriteAllLines(file, d.Select(p => p.Key + "\t" + p.Value));
		}
	}
}
