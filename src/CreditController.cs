/*
 * On Awake, forces a garbage collection and starts the menu music.
 */
using UnityEngine;
using Holoville.HOTween;


public class CreditController : MonoBehaviour
{
	public CreditController()
	{

	}

	private void Awake()
	{
		System.GC.Collect();
		//-play music
		MainController.soundController.playMenuMusic();
	}

	private void repeatCredit()
	{

	}
}
