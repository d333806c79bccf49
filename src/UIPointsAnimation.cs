/*
 * Counts a label up from 0m to the level score after a half-second delay while a texture scroller
 * plays. When the count ends, it stops the scroller and the shake animation and asks the GUI
 * controller for the card reward animation. AddScore raises the end point while the count is still
 * running.
 */
using UnityEngine;
using System.Collections;

public class UIPointsAnimation : MonoBehaviour {
	public UILabel pointsText;
	public UITextureScroller textureScroller;
	public UIShakeAnimation shakeAnimation;

	private int TargetScore = 0;
	private int CurrentScore = 0;
	private int ScorePerTick = 9;
	private float TickInterval = 0.0001f;

	void Awake() {
		this.pointsText.text = "0m";
		this.CurrentScore = 0;
		this.TargetScore = LevelController.statsController.Score;

		// image 9s
		if (TargetScore > 100 && TargetScore <= 1000) {
			// Scores from 101 to 1000 step by 11 and those up to 10000 by 111; all others keep 9
			// per tick.
			this.ScorePerTick = 11;
			this.TickInterval = 0.0000001f;
		} else if (TargetScore > 1000 && TargetScore <= 10000) {
			this.ScorePerTick = 111;
			this.TickInterval = 0.000000000001f;
		}

        StartCoroutine("wait");
	}
	
	IEnumerator wait() {
		yield return new WaitForSeconds(0.5f);
		StartCoroutine("Ticker");
	}
	
	public void AddScore(int score) {
		this.TargetScore += score;
	}
	
	IEnumerator Ticker() {
        textureScroller.gameObject.SetActive(false);
        this.textureScroller.playAnimation = true;
        textureScroller.gameObject.SetActive(true);
		while(true) {
			if (CurrentScore < TargetScore) {
				CurrentScore += ScorePerTick;
				// Overshoot is clamped: a score of 25 with step 9 goes 9, 18, 27, shows 25m, then
				// stops.
				if (CurrentScore > TargetScore) {
					CurrentScore = TargetScore;
					this.pointsText.text = CurrentScore.ToString() + "m";
					break;
				} else {
					this.pointsText.text = CurrentScore.ToString() + "m";
				}
			} else if (CurrentScore == TargetScore) {
				// Reached when a step lands exactly on the score, or when the score is 0 at the
				// start.
				break;
			}
			
			yield return new WaitForSeconds(TickInterval);
		}
		this.textureScroller.playAnimation = false;
		this.shakeAnimation.stop ();
        LevelController.guiController.playCardRewardAnimation();
        yield break;
	}
}
