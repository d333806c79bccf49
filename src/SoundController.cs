/*
 * Plays music and sound effects through the AudioSources and clips assigned in the inspector.
 * Every play method checks MainController.playerStats.SoundOn first. The normal, boss and menu
 * music sources are stopped or started so that, in most cases, only one of them plays. One-shot
 * clips are played with AudioSource.PlayClipAtPoint at a fixed point, and the looping boss track
 * can be faded out by a coroutine.
 */
using UnityEngine;
using System.Collections;

public class SoundController : MonoBehaviour {
	
	
	
	public AudioSource click;
	public AudioClip fire;
	public AudioSource bite;
	public AudioClip wood;
	
	
	public AudioClip collectCoin;
	public AudioSource throwCoconut;
	public AudioClip hitSmall;
	public AudioClip throwUltimate;
	
	public AudioSource musicSource;
	public AudioSource bossMusicSource;
	public AudioSource menuMusicSource;
	
	/// <summary>
	/// A copy of the boss track's volume that fadeOut lowers step by step. playBossMusic resets it
	/// to DEFAULT_VALUE.
	/// </summary>
	private float bossMusicVolume;
	
	private float DEFAULT_VALUE = 0.4f;
	
	public void Initialize(){
		// This must run before fadeOut, or the fade starts from 0 and pauses at once.
		bossMusicVolume = bossMusicSource.volume;
	}
	
	public void playMusic(){
		
		if(MainController.playerStats.SoundOn){
			bossMusicSource.Stop();
			menuMusicSource.Stop();
			if(!musicSource.isPlaying){
				musicSource.Play();
			}
		}
	}
	
	public void pauseMusic(){
		musicSource.Pause();
	}
	
	public void playBossMusic(){
		if(MainController.playerStats.SoundOn){
			// The boss track restarts at 0.4 each time, which undoes any earlier fade.
			bossMusicSource.volume = DEFAULT_VALUE;
			bossMusicVolume = DEFAULT_VALUE;
			musicSource.Stop();
			menuMusicSource.Stop();
			bossMusicSource.Play();
		}
	}
	
	
	public IEnumerator fadeOut()
	{
		while(true)
		{
			
			// Each pass lowers the volume by 0.002 and then yields. WaitForSeconds(0.0001f)
			// resumes on a following frame, so a fade from 0.4 to 0.1 takes about 150 frames
			// before the track is paused.
			if(bossMusicVolume > 0.1f)
			{
				bossMusicVolume -= 0.002f;
				bossMusicSource.volume = bossMusicVolume;
			}
			else
			{
				bossMusicSource.Pause();
				break;
			}
			
			yield return new WaitForSeconds(0.0001f);
		}
	}
	
	public void fadeOutBossMusic()
	{
		// Starting the coroutine by its string name is the form that StopCoroutine("fadeOut") can
		// stop.
		StartCoroutine("fadeOut");
	}
	
	public void playMenuMusic(){
		if(MainController.playerStats.SoundOn){
			if(!musicSource.isPlaying){
				musicSource.Play();
			}
			bossMusicSource.Stop();
		}
	}
	
	public void playThrowBanana()
	{
		// Banana, grape and coconut throws share the throwCoconut source, so a throw is skipped
		// while another is still sounding.
		if(MainController.playerStats.SoundOn && !throwCoconut.isPlaying){
			throwCoconut.Play();
		}
	}
	
	
	public void playThrowGrape()
	{
		if(MainController.playerStats.SoundOn && !throwCoconut.isPlaying){
			throwCoconut.Play();
		}
	}
	
	public void playThrowUltimate()
	{
		if(MainController.playerStats.SoundOn){
			// The fire clip plays now, and the throwUltimate clip plays 3.5 seconds later through
			// playThrowUltimateAfter.
			AudioSource.PlayClipAtPoint(fire, new Vector3(0,-5f,-25f), 0.5f);
			StartCoroutine(playThrowUltimateAfter(3.5f));
		}
	}
	
	public void playThrowCoconut()
	{
		if(MainController.playerStats.SoundOn && !throwCoconut.isPlaying){
			throwCoconut.Play();
		}
	}
	
	public void playClick(){
		if(MainController.playerStats.SoundOn && !click.isPlaying){
			click.Play();
		}
	}
	
	public void playHitSmall(){
		if(MainController.playerStats.SoundOn){
			AudioSource.PlayClipAtPoint(hitSmall, new Vector3(0,-5f,-25f), 1f);
		}
	}
	
	
	public void toggleMusic(bool soundOn)
	{
		
		if(soundOn)
		{
			if(Application.loadedLevel != (int)Utility.SCENE.Game){
				musicSource.Play();
			}else if(MainController.LevelNumber%5 == 0){
				bossMusicSource.Play();
			} else{
				musicSource.Play();
			}
		}else
		{
			musicSource.Stop();
			bossMusicSource.Stop();
			menuMusicSource.Stop();
		}
	}
	
	public void playCollectCoin()
	{
		if(MainController.playerStats.SoundOn){
			AudioSource.PlayClipAtPoint(collectCoin, new Vector3(0,-5f,-25f), 0.5f);
		}
	}
	
	public void playWoodSound()
	{
		if(MainController.playerStats.SoundOn){
			AudioSource.PlayClipAtPoint(wood, new Vector3(0,-5f,-25f), 0.5f);
		}
	}
	
	public void playBite()
	{
		if(MainController.playerStats.SoundOn){
			if(!bite.isPlaying){
				bite.Play();
			}
		}
	}
	
	IEnumerator playThrowUltimateAfter(float waitTime)
	{	
		yield return new WaitForSeconds(waitTime);
		
		AudioSource.PlayClipAtPoint(throwUltimate, new Vector3(0,-5f,-25f), 0.5f);
		
	}
}
