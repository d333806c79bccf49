using UnityEngine;

public class TextureSwapper : MonoBehaviour {

    public Texture[] textures; // Add your texture array here.
    // Use this for initialization
public void Initialize()
    {
        gameObject.renderer.material.mainTexture = textures[0];
    }
	
	/// <summary>
	/// textureIndex must lie inside the textures array; Initialize needs at least one entry.
	/// </summary>
	public void swapTexture(int textureIndex) {
		gameObject.renderer.material.mainTexture = textures[textureIndex];
	}
}
