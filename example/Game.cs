// Does the engine's part: builds scene 0 (the menu) and scene 1 (the wire run) from the
// objects that the scripts look up, runs the frames and passes on what the player does, a command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Game {
	/// <summary>
	/// Each name becomes one entry object in the Languages dialog, in this order, with a label
	/// child and a flag material named after it.
	/// </summary>
	static readonly string[] languages = ("English Spanish French German Arabic Italian Portuguese Farsi Chinese Japanese Korean "
		+ "Vietnamese Turkish Hindi Thai Russian Swahili Romanian Malaysian Greek Indonesian Polish Dutch Belarusian Danish Hungarian "
		+ "Latvian Lithuanian Norwegian Slovak Slovenian Ukrainian Swedish Bulgarian Czech Croatian Finnish Estonian").Split(' ');

	/// <summary>
	/// The parent is set before the position, so x, y and z are offsets from the parent; a null
	/// parent puts the object at the root.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		var g = new GameObject(name);
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	// Blank, named placeholders of the art.
	static T Art<T> (string name) where T : UnityEngine.Object, new() => new T { name = name };
	static Font Font (string name) => new Font { name = name, material = Art<Material>(name + " font") };

	/// <summary>
	/// A TextMesh carries the text and a Renderer the material, the two things Describe reports for
	/// a label.
	/// </summary>
	static GameObject Label (string name, GameObject parent, float x, float y) {
		var g = Make(name, parent, x, y);
		g.AddComponent<TextMesh>();
		g.AddComponent<Renderer>();
		return g;
	}

	static void Menu () {
		var start = Make("Main Camera").AddComponent<MenuStart>();
		(start.normal, start.hindi, start.thai, start.other, start.tick) = (Font("normal"), Font("hindi"), Font("thai"), Font("other"), Art<Material>("tick"));
		Make("Title", null, 0, 4).AddComponent<GUIText>();
		Label("Percent", null, 1.2f, 2.9f);
		var (ticked, unticked) = (Art<Texture>("ticked"), Art<Texture>("unticked"));
		// Both materials start ticked, and each is shared by every MenuButton and its tick object,
		// so a texture set through any button's audioMat or musicMat shows on the tick.
		var (audio, music) = (new Material { name = "audio", mainTexture = ticked }, new Material { name = "music", mainTexture = ticked });
		// Each button is a label with a child cube holding the MenuButton; the label is returned
		// so ticks and numbers can hang on it, while 'tap' targets the cube by name.
		GameObject Button (string label, string cube, GameObject parent, float x, float y) {
			var g = Label(label, parent, x, y);
			var b = Make(cube, g).AddComponent<MenuButton>();
			(b.audioMat, b.musicMat, b.ticked, b.unticked) = (audio, music, ticked, unticked);
			return g;
		}
		var menu = Make("menu", null, 0, 3.332852f);
		Button("Play", "PlayCube", menu, 0, 0.4f);
		Make("audioTick", Button("Audio", "AudioCube", menu, 0, 0.2f), 0.5f).AddComponent<Renderer>().material = audio;
		Make("musicTick", Button("Music", "MusicCube", menu, 0, 0), 0.5f).AddComponent<Renderer>().material = music;
		Button("Gyroscope", "GyroCube", Make("gyro", menu, 0, -0.2f), 0, 0);
		Label("Sensitivity", Make("sens", menu, 1.0f, -0.4f), 0, 0);
		Button("Quit", "QuitCube", menu, 0, -0.6f);
		var levels = Make("levels", null, 1.006108f, 0, -2.823857f);
		Button("BackButton", "BackCube", levels, 0, 1);
		for (int i = 1; i < 19; i++) {
			// Six per row, 0.3 apart, with rows from integer division: level 7 gives (6 % 6 * 0.3,
			// 6 / 6 * -0.3) = (0, -0.3), and level 8 gives (0.3, -0.3).
			var level = Button("level" + i, "level" + i + "Cube", levels, (i - 1) % 6 * 0.3f, (i - 1) / 6 * -0.3f);
			level.GetComponent<TextMesh>().text = i.ToString();
			Make("tick", level, 0.1f).AddComponent<Renderer>().material = Art<Material>("untick");
		}
		var dialog = Make("Languages", null, 0, 0, -1);
		foreach (var name in languages) {
			var entry = Make(name, dialog);
			entry.AddComponent<LanguageButton>();
			Label("name", entry, 0, 0);
			Make("flag", entry, -0.2f).AddComponent<Renderer>().material = Art<Material>(name + " flag");
		}
		var button = Make("LanguageButton", null, -1, 3);
		button.AddComponent<LanguageB>();
		Make("LanguagePlane", button).AddComponent<Renderer>();
		var loadingScreen = Make("loadingScreen");
		Make("screen", loadingScreen).AddComponent<GUITexture>();
		Make("loading", loadingScreen).AddComponent<GUIText>();
	}

	static void Run () {
		var player = Make("Player");
		// The constructor adds the object to GameObject.all and the next line takes it out again,
		// so frames and GameObject.Find never reach it, while Instantiate can still copy its
		// Marker.
		var marker = new GameObject("Marker");
		marker.AddComponent<Marker>();
		GameObject.all.Remove(marker); // a prefab, not in the scene
		player.AddComponent<Handle>().marker = marker;
		player.AddComponent<StartGame>();
		// The touch command matches these mesh names, "0" to "3"; the tests expect a touch on part
		// 2 to move the camera to final2.
		for (int i = 0; i < 4; i++) {
			Make("part" + i, player, 0, i * 0.1f).AddComponent<MeshCollider>().sharedMesh = Art<Mesh>(i.ToString());
		}
		var camera = Make("Main Camera", null, 0, 1, -5);
		camera.AddComponent<FollowCam>().finalPositions = Enumerable.Range(0, 4).Select(i => Make("final" + i, null, 0, i * 0.1f, -1).transform).ToArray();
		camera.AddComponent<JoystickCamera>();
		Make("JoystickControl").AddComponent<CNJoystick>();
		foreach (var name in new[] { "start", "wire1", "wire2", "wire3", "end" }) {
			// Count is read before Make adds the object, so the five zones get distinct, rising z
			// values.
			Make(name, null, 0, 0, GameObject.all.Count).AddComponent<Collider>();
		}
	}

	// Registers the scenes and loads the level in place of the scene there was.
	public static void Load (int level) {
		// Clearing first means the frame below updates nothing from the old scene; that frame then
		// builds the requested scene and runs its Awake and Start.
		GameObject.all.Clear();
		Application.scenes[0] = () => { Console.WriteLine("level 0"); Menu(); };
		Application.scenes[1] = () => { Console.WriteLine("level 1"); Run(); };
		Application.LoadLevel(level);
		Application.Frame();
	}

	static float Number (string s) => float.Parse(s, CultureInfo.InvariantCulture);
	/// <summary>
	/// Unlike GameObject.Find, this also returns inactive objects, and a missing name throws with
	/// that name.
	/// </summary>
	static GameObject Get (string name) => GameObject.all.FirstOrDefault(g => g.name == name) ?? throw new Exception("no object " + name);
	/// <summary>
	/// Depth first: the object, then each child in creation order, each followed by its own
	/// subtree.
	/// </summary>
	static IEnumerable<GameObject> Tree (GameObject g) => new[] { g }.Concat(GameObject.all.Where(c => c.transform.parent == g.transform).SelectMany(Tree));

	/// <summary>
	/// A root gives 0 and each parent adds 1; Describe indents two spaces per level.
	/// </summary>
	static int Depth (Transform t) => t.parent ? 1 + Depth(t.parent) : 0;

	static string Describe (GameObject g) {
		var t = g.transform;
		string s = new string(' ', 2 * Depth(t)) + g.name + (g.activeInHierarchy ? "" : " (inactive)")
			+ $" pos {t.position} rot {t.eulerAngles} scale {t.localScale}";
		foreach (var c in g.components) {
			s += c switch {
				TextMesh m => $" text \"{m.text}\" colour {m.color} font {m.font?.name}",
				Renderer r => $" material {r.material?.name}" + (r.material?.mainTexture ? " texture " + r.material.mainTexture.name : ""),
				GUIText u => $" fontSize {u.fontSize} offset {u.pixelOffset}",
				GUITexture u => $" inset {u.pixelInset}",
				_ => ""
			};
		}
		return s;
	}

	// One command of the player, then a frame.
	public static void Do (string line) {
		// "key joystick button 14" gives a[0] "key" and arg "joystick button 14"; an empty line
		// gives a[0] "" and reaches the default case.
		var a = line.Split(' ');
		string arg = string.Join(" ", a.Skip(1));
		switch (a[0]) {
		case "tap":
			// Find skips inactive objects, so a button on a hidden page cannot be tapped; press
			// and release arrive before the frame at the end.
			var g = GameObject.Find(arg) ?? throw new Exception("no active object " + arg);
			g.SendMessage("OnMouseDown");
			g.SendMessage("OnMouseUp");
			break;
		case "key":
			Input.held.Add(arg);
			// The key is held for exactly one frame, and returning here skips the shared frame
			// below.
			Application.Frame();
			Input.held.Remove(arg);
			return;
		case "wait":
			// Each step is one 0.02 s frame, and the 0.001 margin keeps float drift from adding a
			// step: 'wait 1.2' runs 60 frames, 'wait 0.02' one and 'wait 0' none.
			for (float t = Number(arg); t > 0.001f; t -= 0.02f) {
				Application.Frame();
			}
			return;
		case "finger":
			Input.held.Add("mouse 0");
			// The button stays held across commands until 'lift'; the screen position comes from
			// a[1] and a[2].
			Input.mousePosition = new Vector3(Number(a[1]), Number(a[2]), 0);
			break;
		case "lift":
			Input.held.Remove("mouse 0");
			break;
		case "enter":
			Get("Player").SendMessage("OnTriggerEnter", Get(arg).GetComponent<Collider>());
			break;
		case "touch":
			// 'touch wire2 2 0.5 0.2 3' finds the Player part whose mesh is named 2 and reports a
			// contact with wire2 at (0.5, 0.2, 3).
			var part = Tree(Get("Player")).Select(p => p.GetComponent<MeshCollider>()).FirstOrDefault(c => c?.sharedMesh.name == a[2]) ?? throw new Exception("no part " + a[2]);
			var contact = new ContactPoint { point = new Vector3(Number(a[3]), Number(a[4]), Number(a[5])), thisCollider = part };
			Get("Player").SendMessage("OnCollisionStay", new Collision { gameObject = Get(a[1]), contacts = new[] { contact } });
			break;
		case "show":
			// With no argument it lists active objects in creation order; with a name, it lists
			// that object's whole subtree, inactive ones included.
			foreach (var o in arg == "" ? GameObject.all.Where(o => o.activeInHierarchy) : Tree(Get(arg))) {
				Console.WriteLine(Describe(o));
			}
			return;
		default:
			throw new Exception("unknown command " + a[0]);
		}
		// Commands that break here rather than return end with one frame, so the scripts react to
		// them.
		Application.Frame();
	}

	static void Main () {
		Load(0);
		string line;
		// Stops on Application.quit, end of input or a 'quit' line; a failing command only prints
		// its message, and the session goes on.
		while (!Application.quit && (line = Console.ReadLine()) != null && line != "quit") {
			try {
				Do(line);
			} catch (Exception e) {
				Console.WriteLine(e.Message);
			}
		}
	}
}
