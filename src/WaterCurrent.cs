/*
 * Flips a current's direction and shows only the bubble matching the new direction: leftBubble
 * while moveLeft is true, rightBubble otherwise. moveLeft starts true.
 */
using UnityEngine;
using static Utility;

public class WaterCurrent : MonoBehaviour {
	
	public bool moveLeft = true;
	
	public CurrentDirection direction;
	
	public GameObject leftBubble;
	public GameObject rightBubble;
	
	public void changeDir(){
		
		moveLeft = !moveLeft;
		
		if(moveLeft){
			leftBubble.SetActive(true);
			rightBubble.SetActive(false);
		}else{
			rightBubble.SetActive(true);
			leftBubble.SetActive(false);
		}
	}
}
