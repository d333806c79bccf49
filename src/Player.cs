using UnityEngine;
using System.Collections;

/// <summary>
/// The player on the island: health, anger, the weapon in hand and how long it lasts, throwing,
/// equipped items, the ultimate, death and revive.
/// </summary>
public class Player : MonoBehaviour {
	
	public enum State
	{
		Idle,
		Dead
	}
	
	// thrown weapons leave from this hand, and cakes fly to it
	public GameObject playerLeftHand;
	
	// a trigger collider tagged "3" over the whole field, out for ultimateTime seconds per ultimate
	public GameObject ultimateAttack;
	public float ultimateTime = 0.5f;
	
	private State _currentState;
	public State CurrentState{
		get{return _currentState;}
		set{_currentState = value;}
	}
	
	private float _anger;
	public float Anger{
		get{return _anger;}
		set{
			_anger = Mathf.Min(value, Utility.MAX_ANGER_HIT);
			LevelController.guiController.UpdateUltimateBar(_anger);
		}
	}
	
	private int currentHealth;
	private Utility.WeaponType currentWeapon;
	private float weaponTime;
	
	public void Initialize(){
		currentHealth = MainController.playerStats.playerHealth;
		CurrentState = State.Idle;
		Anger = 0;
		ultimateAttack.SetActive(false);
		changeWeapon(Utility.WeaponType.Coconut);
		LevelController.guiController.UpdateHealthBar(currentHealth);
	}
	
	public void updatePlayer(){
		// A special weapon lasts WEAPON_TIMER seconds, then the hand goes back to coconuts.
		if(currentWeapon != Utility.WeaponType.Coconut){
			weaponTime -= Time.deltaTime;
			LevelController.guiController.UpdateWeaponTimer(weaponTime);
			if(weaponTime <= 0){
				changeWeapon(Utility.WeaponType.Coconut);
			}
		}
	}
	
	public Utility.WeaponType getCurrentWeaponType(){
		return currentWeapon;
	}
	
	/// <summary>
	/// Throws the weapon in hand from the hand towards target, in the weapons' depth layer; the
	/// hold time makes a coconut bigger.
	/// </summary>
	public void fire(Vector3 target, float touchTime){
		Vector3 pos = playerLeftHand.transform.position;
		pos.z = Utility.WEAPON_Z_INDEX;
		target.z = Utility.WEAPON_Z_INDEX;
		LevelController.weaponController.fire(pos, Quaternion.LookRotation(target - pos), currentWeapon, weaponLevel(currentWeapon), touchTime);
	}
	
	public void changeWeapon(Utility.WeaponType type){
		currentWeapon = type;
		weaponTime = Utility.WEAPON_TIMER[MainController.playerStats.specialWeaponTimeLevel];
		LevelController.guiController.ResetWeaponTimer(true, type);
	}
	
	/// <summary>
	/// An equipped item from a slot (UIItemSlotBtn empties the slot): the placed ones (shield,
	/// decoy cake, slow-down dessert) go out at once, fruit is taken in hand like a crate weapon.
	/// </summary>
	public void useItem(Utility.WeaponType type, int slot){
		if(type == Utility.WeaponType.Shield || type == Utility.WeaponType.FakeDessert || type == Utility.WeaponType.SlowDownDessert){
			LevelController.weaponController.fire(playerLeftHand.transform.position, Quaternion.identity, type, weaponLevel(type), 0);
		}else{
			changeWeapon(type);
		}
	}
	
	/// <summary>
	/// Only with a full anger bar: the ultimate's field-wide trigger hits every fish once.
	/// </summary>
	public void fireUltimate(){
		if(Anger >= Utility.MAX_ANGER_HIT){
			ultimateAttack.SetActive(true);
			StartCoroutine(endUltimate(ultimateTime));
			MainController.soundController.playThrowUltimate();
			Anger = 0;
		}
	}
	
	private IEnumerator endUltimate(float waitTime){
		yield return new WaitForSeconds(waitTime);
		ultimateAttack.SetActive(false);
	}
	
	/// <summary>
	/// A bite. At zero health the player is dead and the revive/give-up dialog shows.
	/// </summary>
	public void AdjustCurrentHealth(int damage){
		if(CurrentState == State.Dead){
			return;
		}
		currentHealth -= damage;
		if(currentHealth < 0){
			currentHealth = 0;
		}
		LevelController.guiController.UpdateHealthBar(currentHealth);
		LevelController.guiController.PlayerAttackedWarning();
		if(currentHealth == 0){
			CurrentState = State.Dead;
			LevelController.guiController.displayDialog();
		}
	}
	
	public void regenerateHealth(int amount){
		currentHealth = Mathf.Min(currentHealth + amount, MainController.playerStats.playerHealth);
		LevelController.guiController.UpdateHealthBar(currentHealth);
	}
	
	public void revive(){
		currentHealth = MainController.playerStats.playerHealth;
		CurrentState = State.Idle;
		LevelController.guiController.UpdateHealthBar(currentHealth);
	}
	
	public void playDeath(){
		LevelController.levelController.GameOver();
	}
	
	private int weaponLevel(Utility.WeaponType type){
		return MainController.playerStats.weaponLevel[(int)type];
	}
}
