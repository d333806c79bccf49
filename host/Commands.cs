using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's typed commands, one per line: press NAME, type NAME TEXT, touch X Y [SECONDS],
/// key escape, wait SECONDS, show [NAME], quit. NAME is an object's name without "(Clone)";
/// "NAME#N" picks the N-th active one of that name (as show numbers them) and "Parent/NAME" one
/// under that ancestor. Each command runs a few frames afterwards so server replies arrive.
/// </summary>
public static class Commands
{
	public const float ReplyTime = 0.2f;

	public static bool Stopped;

	public static string Execute(string line)
	{
		string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return string.Empty;
		int level = Application.loadedLevel;
		string output = string.Empty;
		try {
			switch (a[0].ToLowerInvariant()) {
				case "press":
					output = press(a.Length > 1 ? a[1] : string.Empty);
					break;
				case "type":
					string[] t = line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
					output = type(t.Length > 1 ? t[1] : string.Empty, t.Length > 2 ? t[2] : string.Empty);
					break;
				case "touch":
					float hold = a.Length > 3 ? Number(a[3]) : 0.1f;
					Engine.Touch(new Vector2(Number(a[1]), Number(a[2])), hold);
					Engine.Run(hold + ReplyTime);
					break;
				case "key":
					Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
					Engine.Step();
					Engine.Run(ReplyTime);
					break;
				case "wait":
					Engine.Run(Number(a[1]));
					break;
				case "show":
					GameObject under = a.Length > 1 ? Find(a[1]) : null;
					output = a.Length > 1 && under == null ? "no active object " + a[1] : show(under);
					break;
				case "quit":
					Stopped = true;
					break;
				default:
					output = "unknown command: " + a[0];
					break;
			}
		} catch (Exception e) {
			output = "error: " + e;
		}
		if (Application.loadedLevel != level) {
			output += (output.Length > 0 ? "\n" : string.Empty) + "scene " + Application.loadedLevel;
		}
		return output;
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A tap as NGUI's camera sends it, then one frame.
	/// </summary>
	static string press(string name)
	{
		GameObject go = Find(name);
		if (go == null) return "no active object " + name;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Engine.Step();
		Engine.Run(ReplyTime);
		return string.Empty;
	}

	static string type(string name, string text)
	{
		GameObject go = Find(name);
		UIInput input = go != null ? go.GetComponent<UIInput>() : null;
		if (input == null) return "no active input " + name;
		input.text = text;
		Engine.Run(ReplyTime);
		return string.Empty;
	}

	/// <summary>
	/// The active object that NAME, "NAME#N" or "Ancestor/.../NAME[#N]" names, or null.
	/// </summary>
	public static GameObject Find(string spec)
	{
		int index = 1, hash = spec.LastIndexOf('#');
		if (hash > 0 && int.TryParse(spec.Substring(hash + 1), out index)) {
			spec = spec.Substring(0, hash);
		} else {
			index = 1;
		}
		string[] path = spec.Split('/');
		int n = 0;
		foreach (GameObject go in Ordered()) {
			if (go.activeInHierarchy && Matches(go, path) && ++n == index) return go;
		}
		return null;
	}

	static bool Matches(GameObject go, string[] path)
	{
		if (BaseName(go) != path[path.Length - 1]) return false;
		int i = path.Length - 2;
		for (Transform t = go.transform.parent; t != null && i >= 0; t = t.parent) {
			if (BaseName(t.gameObject) == path[i]) i--;
		}
		return i < 0;
	}

	static bool Under(Transform t, Transform ancestor)
	{
		for (; t != null; t = t.parent) {
			if (t == ancestor) return true;
		}
		return false;
	}

	public static string BaseName(GameObject go)
	{
		return go.name.Replace("(Clone)", string.Empty);
	}

	/// <summary>
	/// Live objects, depth first in hierarchy order.
	/// </summary>
	static List<GameObject> Ordered()
	{
		List<GameObject> list = new List<GameObject>();
		foreach (GameObject go in Engine.Objects) {
			if (go != null && go.transform.parent == null) Add(go.transform, list);
		}
		return list;
	}

	static void Add(Transform t, List<GameObject> list)
	{
		list.Add(t.gameObject);
		foreach (Transform child in t) Add(child, list);
	}

	/// <summary>
	/// The active objects (or those under one), indented by depth, with their label texts, sprite
	/// names, input texts, slider values, where the pooled game objects are (x,y) and button types;
	/// names that occur more than once get the "#N" that Find takes.
	/// </summary>
	static string show(GameObject under)
	{
		List<GameObject> active = Ordered().FindAll(go => go.activeInHierarchy);
		Dictionary<string, int> total = new Dictionary<string, int>(), seen = new Dictionary<string, int>();
		foreach (GameObject go in active) {
			int c;
			total.TryGetValue(BaseName(go), out c);
			total[BaseName(go)] = c + 1;
		}
		StringBuilder sb = new StringBuilder("scene " + Application.loadedLevel);
		foreach (GameObject go in active) {
			string name = BaseName(go);
			if (under != null && !Under(go.transform, under.transform)) {
				if (total[name] > 1) seen[name] = (seen.ContainsKey(name) ? seen[name] : 0) + 1;
				continue;
			}
			int depth = 0;
			for (Transform t = go.transform.parent; t != null; t = t.parent) depth++;
			sb.Append('\n').Append(' ', depth * 2).Append(name);
			if (total[name] > 1) {
				int c;
				seen.TryGetValue(name, out c);
				seen[name] = ++c;
				sb.Append('#').Append(c);
			}
			UILabel label = go.GetComponent<UILabel>();
			if (label != null) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null) sb.Append(" [").Append(sprite.spriteName).Append(']');
			UIInput input = go.GetComponent<UIInput>();
			if (input != null) sb.Append(" input=\"").Append(input.text).Append('"');
			UISlider slider = go.GetComponent<UISlider>();
			if (slider != null) sb.Append(" =").Append(slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
			if (go.GetComponent<DynamicObject>() != null) sb.Append(" at ").Append(go.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture)).Append(',').Append(go.transform.position.y.ToString("0.0", CultureInfo.InvariantCulture));
			UIBtn btn = go.GetComponent<UIBtn>();
			if (btn != null) sb.Append(" <UIBtn ").Append(btn.type).Append('>');
		}
		return sb.ToString();
	}
}
