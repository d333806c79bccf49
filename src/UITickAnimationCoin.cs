/*
 * When start is called, counts a label up from 0 to the player's coin total in large steps, one
 * step per tick.
 */
using UnityEngine;
using System.Collections;

public class UITickAnimationCoin : MonoBehaviour {
	public UILabel txt;
	private int target;
	private int current;
	private int perTick = 9;
	private float TickInterval = 0.0001f;

    public void start()
    {
        this.txt.text = "0";
        this.current = 0;
        this.target = LevelController.statsController.getCoin();
		
		// dot 9s
		if (target > 100 && target <= 1000) {
			// For totals from 101 to 10000 the step is larger than any total in its range. For
			// example, 500 coins with step 1111 overshoots on the first tick and shows 500 at
			// once.
			this.perTick = 1111;
			this.TickInterval = 0.0000001f;
		} else if (target > 1000 && target <= 10000) {
			this.perTick = 11111;
			this.TickInterval = 0.000000000001f;
		} else {
			this.perTick = 111111;
			this.TickInterval = 0.000000000001f;
		}
	
		StartCoroutine("Ticker");
	}

    IEnumerator Ticker()
    {
		while(true) {
            if (current < target)
            {
				current +=perTick;
				if (current > target) {
					current = target;
					this.txt.text = current.ToString();
					break;
				} else {
					this.txt.text = current.ToString();
				}
			} else if (current == target) {
				// Reached at once when the coin total is 0.
				break;
			}
			
			yield return new WaitForSeconds(TickInterval);
		}
	}
}
