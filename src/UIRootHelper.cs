/*
 * Sets the UI root's manual height from the screen's aspect ratio on awake.
 */
using UnityEngine;

public class UIRootHelper : MonoBehaviour {
	private UIRoot uiRoot;
	
	void Awake() {
		// 480, 500, 530 
		
		// 480 x 640 = 1.333	-> 480 보다 작음
		// 480 x 768 = 1.599302 -> 500
		// 480 x 800 = 1.666666 -> 500
		// 480 x 854 = 1.779166 -> 530
		this.uiRoot = this.GetComponent<UIRoot>();
		// Height over width: 854/480 ≈ 1.78 gives 530, 800/480 ≈ 1.67 gives 500, and 640/480 ≈
		// 1.33 gives 480.
		float value = (float)Screen.height / (float)Screen.width;
		
		if (value >= 1.7f) {
			this.uiRoot.manualHeight = 530;
		} else if (value >= 1.6f && value < 1.7f) {
			this.uiRoot.manualHeight = 500;
		} else {
			this.uiRoot.manualHeight = 480;
		}
	}	
}
