/*
 * In Awake, puts the one assigned texture on the body, ninja and both weapon renderers, each
 * through its own material instance.
 */
using UnityEngine;

public class UIFishModelSeaStar : MonoBehaviour {
	
	public Renderer	modelMaterial;
	public Renderer ninjaMaterial;
	public Renderer weaponMaterial1;
	public Renderer weaponMaterial2;
	
	public Texture2D texture;
	
	void Awake () {
		modelMaterial.material.mainTexture = texture;
		weaponMaterial1.material.mainTexture = texture;
		weaponMaterial2.material.mainTexture = texture;
		ninjaMaterial.material.mainTexture = texture;
	}
}
