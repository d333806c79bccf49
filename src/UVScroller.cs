/*
 * Shifts render's main texture offset by -0.05 per second of game time, scrolling it horizontally.
 */
using UnityEngine;

public class UVScroller : MonoBehaviour {
	public Renderer render;
    public Renderer godrayRender;
	private float scrollSpeed = 0.05F;
	
	void FixedUpdate () {
		render.material.SetTextureOffset ("_MainTex", 
			new Vector2(-Time.time * scrollSpeed,0f));
	}
}
