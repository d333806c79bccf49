// Stand-in for the NGUI library's widgets (UIWidget, UILabel, UISprite, UITiledSprite, UIAtlas, UIFont,
// BetterList, NGUIMath), not the real library: no drawing; a widget's geometry is refilled through
// OnFill at the end of a frame after MarkAsChanged, when it has a material.
using System;
using UnityEngine;

public class BetterList<T>
{
	public T[] buffer = new T[8];
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public void Add(T item) {
		if (size == buffer.Length) Array.Resize(ref buffer, size * 2);
		buffer[size++] = item;
	}
}

public static class NGUIMath
{
	// Texture coordinates (0..1, origin bottom left) to pixels (origin top left).
	public static Rect ConvertToPixels(Rect rect, int width, int height, bool round) {
		float xMin = rect.x * width, xMax = (rect.x + rect.width) * width;
		float yMin = (1f - rect.y - rect.height) * height, yMax = (1f - rect.y) * height;
		if (round) {
			xMin = Mathf.Round(xMin); xMax = Mathf.Round(xMax);
			yMin = Mathf.Round(yMin); yMax = Mathf.Round(yMax);
		}
		return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
	}
}

public class UIAtlas : MonoBehaviour
{
	public enum Coordinates { Pixels, TexCoords }

	public UIAtlas replacement;
	[SerializeField] Material mMaterial;
	[SerializeField] Coordinates mCoordinates = Coordinates.Pixels;

	// A reference atlas hands out its replacement's values.
	public Material spriteMaterial {
		get { return replacement != null ? replacement.spriteMaterial : mMaterial; }
		set { mMaterial = value; }
	}
	public Coordinates coordinates {
		get { return replacement != null ? replacement.coordinates : mCoordinates; }
		set { mCoordinates = value; }
	}
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}

public class UIWidget : MonoBehaviour
{
	bool mChanged = true;

	public virtual Material material { get { return null; } }

	public void MarkAsChanged() { mChanged = true; }

	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }

	void LateUpdate() {
		if (!mChanged || material == null) return;
		mChanged = false;
		OnFill(new BetterList<Vector3>(), new BetterList<Vector2>(), new BetterList<Color32>());
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text {
		get { return mText; }
		set { if (mText != value) { mText = value; MarkAsChanged(); } }
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	[SerializeField] string mSpriteName;
	// The sprite's inner rectangle in the atlas (pixels or texture coordinates, as the atlas says).
	protected Rect mInner;

	public string spriteName {
		get { return mSpriteName; }
		set { if (mSpriteName != value) { mSpriteName = value; MarkAsChanged(); } }
	}

	public override Material material { get { return atlas != null ? atlas.spriteMaterial : null; } }
}

public class UITiledSprite : UISprite
{
	// Repeats the inner rectangle across the widget's size (its local scale, in pixels).
	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) {
		Texture tex = material.mainTexture;
		if (tex == null) return;
		Rect px = atlas.coordinates == UIAtlas.Coordinates.TexCoords ? NGUIMath.ConvertToPixels(mInner, tex.width, tex.height, true) : mInner;
		if (px.width < 2f || px.height < 2f) return;
		float u0 = px.x / tex.width, v1 = 1f - px.y / tex.height;
		Vector3 size = transform.localScale;
		Color32 white = new Color32(255, 255, 255, 255);
		for (float y = 0f; y < size.y; y += px.height) {
			float h = Mathf.Min(px.height, size.y - y);
			for (float x = 0f; x < size.x; x += px.width) {
				float w = Mathf.Min(px.width, size.x - x);
				float x0 = x / size.x, x1 = (x + w) / size.x, y0 = -y / size.y, y1 = -(y + h) / size.y;
				float u1 = u0 + w / tex.width, v0 = v1 - h / tex.height;
				verts.Add(new Vector3(x1, y1, 0f)); uvs.Add(new Vector2(u1, v0));
				verts.Add(new Vector3(x1, y0, 0f)); uvs.Add(new Vector2(u1, v1));
				verts.Add(new Vector3(x0, y0, 0f)); uvs.Add(new Vector2(u0, v1));
				verts.Add(new Vector3(x0, y1, 0f)); uvs.Add(new Vector2(u0, v0));
				for (int i = 0; i < 4; i++) cols.Add(white);
			}
		}
	}
}
