using UnityEngine;

/// <summary>
/// This tiled sprite inherits from UISprite, offloading all of the vertex population to the parent class.
/// This script approach may seem drastically different than UISprite, but it's mostly just UVs
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Sprite (Tiled Offset)")]
public class UITiledOffsetSprite : UITiledSprite
{
    private Rect uvModifiersOld;
	public Rect uvModifiers = new Rect(0, 0, 1, 1);

	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		var tex = material.mainTexture;
		
		if (tex == null)
			return;

		// The inner rect is shrunk by the modifier size only for the base fill, then restored so
		// later fills start from the original.
		var tempInner = mInner;
		tempInner.width *= uvModifiers.width;
		tempInner.height *= uvModifiers.height;

		// Marks where this sprite's UVs begin, so only those receive the offset.
		var tempIndex = uvs.size;

		var originalInner = mInner;
		mInner = tempInner;

		base.OnFill(verts, uvs, cols);

		mInner = originalInner;

		if (atlas.coordinates == UIAtlas.Coordinates.TexCoords)
			tempInner = NGUIMath.ConvertToPixels(tempInner, tex.width, tex.height, true);
		
		// With x 0.25, a 64 px tile and a 256 px texture, the U offset is 0.0625; y is negated.
		var uvOffset = new Vector2 (uvModifiers.x * tempInner.width / tex.width, -uvModifiers.y * tempInner.height / tex.height);

		// Update each set of UVs for this sprite
		for (int i = tempIndex; i < uvs.size; i++)
		{
			uvs[i] += uvOffset;
		}

        // Marks the widget changed only when the modifiers differ, so each scroll step rebuilds
        // the geometry.
        if (uvModifiers != uvModifiersOld)
        {
            MarkAsChanged();
            uvModifiersOld = uvModifiers;
        }

	}	
}
