using UnityEngine;

/// <summary>
/// Plays a sprite sheet of uvAnimationTileX by uvAnimationTileY frames. The frame comes from
/// Time.time, so every instance shows the same frame.
/// </summary>
public class TextureAnimation : MonoBehaviour {

	public int uvAnimationTileX=8;
	public int uvAnimationTileY=5;
	public float framesPerSecond = 10.0f;
	void Update () {
		int index = Mathf.RoundToInt(Time.time*framesPerSecond);
        // Repeat when exhausting all frames
        index = index % (uvAnimationTileX * uvAnimationTileY);

		// Size of every tile
		Vector2 size = new Vector2(1.0f / uvAnimationTileX,1.0f / uvAnimationTileY);
		
		// split into horizontal and vertical index

		int uIndex = index % uvAnimationTileX;
		// With 8x5 tiles, index 13 gives column 5, row 1, and offset (0.625, 0.6).
		int vIndex = index / uvAnimationTileX;		
		
		// build offset
		// v coordinate is the bottom of the image in opengl so we need to invert.
		Vector2 offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);
			
		
		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale ("_MainTex", size);

	}
}
