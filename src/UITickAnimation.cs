/*
 * After a half-second delay, counts a label up from 0 to the level score, then starts the coin
 * count animation.
 */
using UnityEngine;
using System.Collections;

public class UITickAnimation : MonoBehaviour {
	public UILabel txt;
	public UITickAnimationCoin coinAnimation;
	private int target;
	private int current;
	private int perTick = 9;
	private float TickInterval = 0.0001f;
	
	void Awake() {
		this.txt.text = "0";
		this.current = 0;
		this.target = LevelController.statsController.Score;
		
		// image 9s
		if (target > 100 && target <= 1000) {
			// The else branch also sets 111, so every score assigns a step here and the field's
			// default of 9 is never used.
			this.perTick = 11;
			this.TickInterval = 0.0000001f;
		} else if (target > 1000 && target <= 10000) {
			this.perTick = 111;
			this.TickInterval = 0.000000000001f;
		} else {
			this.perTick = 111;
			this.TickInterval = 0.000000000001f;
		}
		
		StartCoroutine("wait");
	}
	
	IEnumerator wait() {
		yield return new WaitForSeconds(0.5f);
		StartCoroutine("Ticker");
	}
	
	IEnumerator Ticker() {
		while(true) {
			if (current < target) {
				current +=perTick;
				// Overshoot clamps to the score: 250 with step 11 goes 242, 253, shows 250, and
				// starts the coins.
				if (current > target) {
					current = target;
					this.txt.text = current.ToString();
					
					coinAnimation.start();
					break;
				} else {
					this.txt.text = current.ToString();
				}
			} else if (current == target) {
				// Reached when a score of 0 or an exact step hits the target; the coin count
				// starts once either way.
				coinAnimation.start();
				break;
			}
			
			yield return new WaitForSeconds(TickInterval);
		}
		
		yield break;
	}
}
