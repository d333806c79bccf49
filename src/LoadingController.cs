/*
 * Shows a random tip from TextString.TIPS on the loading screen and, half a second later, starts
 * loading MainController.sceneToLoad asynchronously.
 */
using UnityEngine;
using System.Collections;

/*##################################################################
 * 
 *  LoadingController 
 * 
 * #################################################################
 */

public class LoadingController : MonoBehaviour 
{
	public UILabel tips;
	
	void Start () 
	{
		// The integer overload of Random.Range excludes its upper bound, so the index is always
		// between 0 and TIPS.Length - 1.
		int randNum = Random.Range(0, TextString.TIPS.Length);
		tips.text = TextString.TIPS[randNum];
		
		StartCoroutine(pause(0.5f));
	}  
	
	IEnumerator pause( float waitTime )
	{
		yield return new WaitForSeconds(waitTime);
		
		// LOAD LEVEL
		Application.LoadLevelAsync( MainController.sceneToLoad );
	}
}
