using UnityEngine;

/// <summary>
/// Splits survival play time into ranges that decide which fish may come and how many at once.
/// </summary>
public class Stage {
	
	// Play time in seconds at which ranges 1, 2, 3, 4 begin.
	private static readonly float[] RANGE_START = {30f, 75f, 135f, 210f};
	
	public static int getCurrentTimeRange(float seconds){
		int range = 0;
		while(range < RANGE_START.Length && seconds >= RANGE_START[range]){
			range++;
		}
		return range;
	}
}
