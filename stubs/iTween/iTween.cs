// Stand-in for the iTween animation library, not the real library: each call adds an iTween component
// to the target that animates it on the engine's clock (ease "easeOutExpo", iTween's default), then
// sends the "oncomplete" message (with "oncompleteparams") to "oncompletetarget" (default: the target)
// and removes itself. Argument keys are case-insensitive.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string type;
	Hashtable args;
	float time, elapsed;
	Vector3 from, to, shake;
	bool started, stopped;

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }

	// Jumps to the given place and moves back to where the target was.
	public static void MoveFrom(GameObject target, Hashtable args) {
		Hashtable a = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		Vector3 back = target.transform.position;
		target.transform.position = Values(a, "position", back);
		a["position"] = back;
		Launch(target, "move", a);
	}

	// Random offsets within +-amount that fade out over time, then back to the start.
	public static void ShakePosition(GameObject target, Vector3 amount, float time) {
		Hashtable a = new Hashtable();
		a["amount"] = amount;
		a["time"] = time;
		Launch(target, "shake", a);
	}

	public static void Stop(GameObject target) {
		foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
	}

	static void Launch(GameObject target, string type, Hashtable args) {
		foreach (iTween old in target.GetComponents<iTween>()) if (old.type == type) old.Dispose();
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		t.time = t.args.Contains("time") ? Convert.ToSingle(t.args["time"]) : 1f;
	}

	// "position"/"scale" as a Vector3, else "x"/"y"/"z" over the current values.
	static Vector3 Values(Hashtable a, string key, Vector3 current) {
		if (a.Contains(key)) return (Vector3)a[key];
		if (a.Contains("x")) current.x = Convert.ToSingle(a["x"]);
		if (a.Contains("y")) current.y = Convert.ToSingle(a["y"]);
		if (a.Contains("z")) current.z = Convert.ToSingle(a["z"]);
		return current;
	}

	void Dispose() {
		if (stopped) return;
		stopped = true;
		Destroy(this);
	}

	void Update() {
		if (stopped) return;
		if (!started) {
			started = true;
			if (type == "scale") { from = transform.localScale; to = Values(args, "scale", from); }
			else if (type == "move") { from = transform.position; to = Values(args, "position", from); }
			else { from = transform.position; shake = (Vector3)args["amount"]; }
		}
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		if (type == "shake") {
			float k = 1f - t;
			transform.position = t < 1f ? from + new Vector3(shake.x * k * Rand(), shake.y * k * Rand(), shake.z * k * Rand()) : from;
		} else {
			float e = t < 1f ? 1f - Mathf.Pow(2f, -10f * t) : 1f;
			Vector3 v = from + (to - from) * e;
			if (type == "scale") transform.localScale = v; else transform.position = v;
		}
		if (t < 1f) return;
		Dispose();
		if (args.Contains("oncomplete")) {
			GameObject receiver = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			receiver.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}

	static float Rand() { return UnityEngine.Random.Range(-1f, 1f); }
}
