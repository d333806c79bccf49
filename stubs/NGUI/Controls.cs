// Stand-in for the NGUI library's panels, layout and controls (UIPanel, UITable, UIInput, UISlider,
// UIImageButton, UIDragPanelContents, UIRoot, NGUITools), not the real library. Input reaches them as
// NGUI's camera sends it: SendMessage("OnPress", true/false) then SendMessage("OnClick") on the tapped object.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public List<UIWidget> widgets = new List<UIWidget>();

	public void AddWidget(UIWidget w) {
		if (w != null && !widgets.Contains(w)) widgets.Add(w);
	}

	public void RemoveWidget(UIWidget w) {
		widgets.Remove(w);
	}
}

// Lays its active children out in a grid (row by row, `columns` per row, 0 = one row) when it starts;
// a cell is as large as the largest widget (its local scale) plus padding.
public class UITable : MonoBehaviour
{
	public int columns;
	public Vector2 padding = Vector2.zero;

	void Start() {
		List<Transform> list = new List<Transform>();
		Vector2 cell = Vector2.zero;
		foreach (Transform t in transform) {
			if (!t.gameObject.activeSelf) continue;
			list.Add(t);
			foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>()) {
				Vector3 s = w.transform.localScale;
				cell = new Vector2(Mathf.Max(cell.x, Mathf.Abs(s.x)), Mathf.Max(cell.y, Mathf.Abs(s.y)));
			}
		}
		cell += padding * 2f;
		for (int i = 0; i < list.Count; i++) {
			int col = columns > 0 ? i % columns : i, row = columns > 0 ? i / columns : 0;
			list[i].localPosition = new Vector3(padding.x + col * cell.x, -padding.y - row * cell.y, list[i].localPosition.z);
		}
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	[SerializeField] string mText = "";

	public string text {
		get { return mText; }
		set { mText = value; if (label != null) label.text = value; }
	}
}

// Horizontal slider: the foreground's x scale follows the value.
public class UISlider : MonoBehaviour
{
	public Transform foreground;
	[SerializeField] float mValue = 1f;
	Vector3 mFullSize;
	bool mSized;

	public float sliderValue {
		get { return mValue; }
		set {
			mValue = Mathf.Clamp01(value);
			if (foreground == null) return;
			if (!mSized) { mFullSize = foreground.localScale; mSized = true; }
			foreground.localScale = new Vector3(mFullSize.x * mValue, mFullSize.y, mFullSize.z);
		}
	}
}

// Swaps the target sprite as the button is pressed and released.
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	void OnPress(bool pressed) {
		if (target != null) target.spriteName = pressed ? pressedSprite : normalSprite;
	}
}

// Marks a widget whose drags scroll its panel; nothing here drags.
public class UIDragPanelContents : MonoBehaviour { }

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 800;
}

public static class NGUITools
{
	// A copy of prefab under parent, at its origin with unit scale, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null) {
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Detached at once so layouts no longer count it, destroyed at the end of the frame.
	public static void Destroy(Object obj) {
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}
}
