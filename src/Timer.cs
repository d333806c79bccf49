/*
 * Counts down from a starting number of seconds and formats what is left as minutes:seconds.
 * updateTimer must be called once per frame for both the time and the display fields to advance;
 * after stopTime it keeps only refreshing the display from the last rounded value.
 */
using UnityEngine;

public class Timer {

	private float countDownTime;
	
	private int roundedRestSeconds;
	
	private int displaySeconds;
	
	private int displayMinutes;
	
	private int countDownSeconds;
	
	private bool stop;
	
	public Timer(float sec){
		countDownTime = sec;
		stop = false;
	}
	
	public void updateTimer(){
		
		if(!stop){
			countDownTime -= Time.deltaTime;
			// Rounds up, so 4.2 seconds left displays as 5 and shows "0:05".
			roundedRestSeconds = Mathf.CeilToInt(countDownTime);
			 
		}
		
		displaySeconds = roundedRestSeconds % 60;
        displayMinutes = roundedRestSeconds / 60;
	}
	
	public void stopTime(){
		stop = true;
	}
	
	public float getTime(){
		return countDownTime;
	}
	
	public void reset(float sec){
		countDownTime = sec;
	}
	
	public string getTimeString(){
		// Seconds are zero-padded: 65 s shows "1:05".
		return string.Format("{0}:{1:00}", displayMinutes, displaySeconds);
	}
	
	
}
