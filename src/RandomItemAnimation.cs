/*
 * Animates a renderer by swapping its main texture through the textures array while a 0.2 second
 * Timer has not run out, then settles on the texture at the chosen index and stops updating 0.2
 * seconds later. Update does nothing until Initialize has been called.
 */
using UnityEngine;
using System.Collections;

public class RandomItemAnimation : MonoBehaviour {
	
	public Texture[] textures;
	private int	index;
	private Timer timer;
	private int length;
	private int selectedIndex;
	private bool initialized;
	
	public Renderer myRenderer;
	
	public void Initialize(int selectedIndex){
		this.selectedIndex = selectedIndex;
		
		timer = new Timer(0.2f);
		length = textures.Length;
		
		initialized = true;
		myRenderer = gameObject.renderer;
	}
	
	// Update is called once per frame
	void Update () {
		if(initialized){
			timer.updateTimer();
			if(timer.getTime() >= 0f){
				// When index reaches length, that frame changes no texture and only wraps index to
				// 0.
				if(index < length){
					myRenderer.material.mainTexture = textures[index];
					index++;
				}else{
					index = 0;
				}
			}else{
				// selectedIndex must be a valid index into textures.
				myRenderer.material.mainTexture = textures[selectedIndex];
				StartCoroutine(wait(0.2f));
			}
			
		}
	}
	
	IEnumerator wait(float waitTime)
	{	
		yield return new WaitForSeconds(waitTime);
		
		initialized = false;
	}
}
