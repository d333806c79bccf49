using UnityEngine;

public class FlickingAnimation : MonoBehaviour {
	
	private Timer timer;
	
	
	// Use this for initialization
	void Start () {
		timer = new Timer(0.3f);
	}
	
	void OnEnable()
	{
		if(MainController.playerStats.VibOn){
		}
	}
	// Update is called once per frame
	void Update () {
		timer.updateTimer();
		// The object hides itself 0.3 s after it starts and rearms its timer for the next time it
		// is enabled.
		if(timer.getTime() <= 0f){
			gameObject.SetActive(false);
			timer.reset(0.3f);
		}
						
	}
}
