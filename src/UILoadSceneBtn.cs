/*
 * On click, asks MainController to load the scene chosen in the inspector.
 */
using UnityEngine;

public class UILoadSceneBtn : MonoBehaviour {

	public Utility.SCENE scene;
	
	private void OnClick(){
		MainController.getInstance().loadSelectedScene((int)scene);
	}
	
}
