// Small working replacement of the iTween asset, written from the game's calls: MoveTo and ScaleTo
// with the keys x, y, z, time, delay and the easeInOutQuad curve, driven by the frames.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	Hashtable args;
	bool scale, started;
	float begin;
	Vector3 from, to;

	public static Hashtable Hash (params object[] pairs) {
		var h = new Hashtable();
		for (int i = 0; i < pairs.Length; i += 2) {
			h[pairs[i]] = pairs[i + 1];
		}
		return h;
	}

	public static void MoveTo (GameObject target, Hashtable args) { Add(target, args, false); }
	public static void ScaleTo (GameObject target, Hashtable args) { Add(target, args, true); }

	static void Add (GameObject target, Hashtable args, bool scale) {
		var t = target.AddComponent<iTween>();
		t.args = args;
		t.scale = scale;
		t.begin = Time.time + (args.ContainsKey("delay") ? (float) args["delay"] : 0);
	}

	float Get (string axis, float now) => args.ContainsKey(axis) ? (float) args[axis] : now;

	void Update () {
		if (args == null || Time.time < begin) {
			return;
		}
		if (!started) {
			started = true;
			from = scale ? transform.localScale : transform.position;
			to = new Vector3(Get("x", from.x), Get("y", from.y), Get("z", from.z));
		}
		float p = (Time.time - begin) / (float) args["time"];
		// easeInOutQuad
		Vector3 v = p >= 1 ? to : from + (to - from) * (p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p));
		if (scale) {
			transform.localScale = v;
		} else {
			transform.position = v;
		}
		if (p >= 1) {
			args = null;
		}
	}
}
