/*
 * Turns the first touch into weapon shots for LevelController.player, working in world
 * coordinates. UpdateFingerActions is meant to be called each frame, after Initialize.
 * couldBeSwipe gates every frame of a touch, and touchTime carries the hold time from the first
 * frame of a touch to its release. A Default-weapon hold builds up touchTime and shows
 * powerParticle. Grape fires while the finger is held or moved. The other weapons fire on release.
 */
using UnityEngine;

public class FingerManager : MonoBehaviour {

	public bool couldBeSwipe;
	
	/// <summary>
	/// Hold time in seconds after which a Default-weapon touch shows powerParticle.
	/// </summary>
	private float TOUCH_TIME = 0.1f;
	public float touchTime;
	
	public GameObject powerParticle;
	
	/// <summary>
	/// The distance from the edge of the screen that cannot be swipable.
	/// </summary>
	public float comfortZone = 70.0f;
	
	public float minSwipeDist = 14.0f;
	public float maxSwipeTime = 0.5f;
	
	public void Initialize()
	{
		couldBeSwipe = true;
		powerParticle.SetActive(false);
	}

	private void performAction(Vector3 pos){
		Vector3 tempPos = Camera.main.ScreenToWorldPoint(pos);
		if(LevelController.player.getCurrentWeaponType() != Utility.WeaponType.Pineapple){
			LevelController.player.fire(tempPos, touchTime);
		}
		if(LevelController.player.getCurrentWeaponType() == Utility.WeaponType.Pineapple && tempPos.y > -14 && tempPos.y < -1){
			LevelController.player.fire(tempPos, 0);
			couldBeSwipe = false;
		}
	}
	
	public void UpdateFingerActions()
	{
		// Only the first touch is read. A Grape or Pineapple shot clears couldBeSwipe, so the rest
		// of that touch is ignored until a new touch begins.
		if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began){
			couldBeSwipe = true;
		}
		if (couldBeSwipe && Input.touchCount > 0){
			Touch touch = Input.touches[0];	
			Vector3 position = Camera.main.ScreenToWorldPoint(touch.position);
			
			// Only touches at or below world y 1.5 act on the weapon.
			if(position.y <= 1.5f) {
				switch (touch.phase) {
					case TouchPhase.Began:
						couldBeSwipe = true;
						touchTime = 0;
						break;
						
					case TouchPhase.Stationary:
						// While a Default-weapon touch is held, the frame times are summed. For
						// example, after about 0.1 s the charge effect appears, and the total is
						// passed to fire on release.
						if(LevelController.player.getCurrentWeaponType() == Utility.WeaponType.Default){
							touchTime += Time.deltaTime;
							if(touchTime > TOUCH_TIME){
								powerParticle.SetActive(true);
							}
						}
						// Grape fires at the finger on its first held or moved frame. Clearing
						// couldBeSwipe then blocks more shots until a new touch begins.
						if(LevelController.player.getCurrentWeaponType() == Utility.WeaponType.Grape){
							LevelController.player.fire(position, 0);
							couldBeSwipe = false;
						}
						break;
						
					case TouchPhase.Moved:
						if(LevelController.player.getCurrentWeaponType() == Utility.WeaponType.Default){
							touchTime += Time.deltaTime;
							if(touchTime > TOUCH_TIME){
								powerParticle.SetActive(true);
							}
						}
						if(LevelController.player.getCurrentWeaponType() == Utility.WeaponType.Grape){
							LevelController.player.fire(position, 0);
							couldBeSwipe = false;
						}
						break;
						
					case TouchPhase.Ended:
						// Every weapon but Pineapple fires with the summed hold time. Pineapple
						// fires with zero, and only when released between world y -14 and -1.
						if(LevelController.player.getCurrentWeaponType() != Utility.WeaponType.Pineapple){
							LevelController.player.fire(position, touchTime);
						}
						if(LevelController.player.getCurrentWeaponType() == Utility.WeaponType.Pineapple && position.y > -14 && position.y < -1){
							LevelController.player.fire(position, 0);
							couldBeSwipe = false;
						}
						powerParticle.SetActive(false);
						break;
						
					default:
						break;
				}
			}else{
				// A touch released above world y 1.5 fires nothing but still hides the charge
				// effect.
				switch (touch.phase) {					
					case TouchPhase.Ended:
						powerParticle.SetActive(false);
						break;
				}
			}
		}
	}
}
