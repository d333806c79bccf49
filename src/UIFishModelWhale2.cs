/*
 * In Awake, textures the body renderer and gives the hat renderer its separate texture.
 */
using UnityEngine;

public class UIFishModelWhale2 : MonoBehaviour {

	public Renderer	modelMaterial;
	public Renderer hatMaterial;
	
	public Texture2D texture;
	public Texture2D hatTexture;
	void Awake () {
		modelMaterial.material.mainTexture = texture;
		hatMaterial.material.mainTexture = hatTexture;
	}
}
