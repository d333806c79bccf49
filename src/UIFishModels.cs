/*
 * Applies the assigned texture to one model renderer in Awake.
 */
using UnityEngine;

public class UIFishModels : MonoBehaviour {

	public Renderer	modelMaterial;
	
	public Texture2D texture;
	
	// Use this for initialization
	void Awake () {
		modelMaterial.material.mainTexture = texture;
	}
}
