/*
 * Drifting weapon pickup. On first contact with a collider tagged 0 while the level is not paused,
 * it starts the random-item animation, switches the player's weapon to its own WeaponType and
 * plays a sound.
 */
using UnityEngine;
using static Utility;

public class RewardWeapon : Reward {
	
	private bool moveLeft;
	
	public override void Initialize(DynamicObjectType type, int level){
		
		this.Type = type;
		this._spawnedTime = 0.0f;
		
	 	this._myTransform = this.transform;
		this.Alive = true;
		this.level = level;
		this.hit = false;
		
		this.moveLeft = true;
		
		if(this._myTransform.position.x < 0.0f){
			this.moveLeft = false;
		}
		
		this.animation.wrapMode = WrapMode.Loop;
		
		// Scale is restored to 1 because the random-item completion handler shrinks the picked-up
		// weapon to 0.1.
		this._myTransform.localScale = new Vector3(1f,1f,1f);
		
	}
	
	public override void UpdateObject(){
		
		if(moveLeft){
			this._myTransform.position -= Vector3.right * 0.05f;
		}else{
			this._myTransform.position += Vector3.right * 0.05f;
		}
		
		this._spawnedTime += Time.deltaTime;
		
		if(this._spawnedTime >= 8.0f)
			this.Alive = false;
	}
		
	void OnTriggerEnter(Collider other){		
		
		// Ignores contacts after the first pickup and during the pause set by
		// PlayRandomItemAnimation; the tag is parsed only once both checks pass.
		if(!hit && !LevelController.Pause){		
		
			int colliderTag = int.Parse(other.tag);
			
			
			if(colliderTag == 0 ){
				
				hit = true;
				
				GameObject gObj = this.gameObject;
				
				// GetComponent returns this object's DynamicObject component. Its WeaponType, cast
				// to int, selects the entry shown by the random-item animation.
				DynamicObject rewardWeapon = gObj.GetComponent(typeof(DynamicObject)) as DynamicObject;
				
				LevelController.animationController.PlayRandomItemAnimation(this, gObj, gObj.transform.position, (int)rewardWeapon.Type.WeaponType);
				
				LevelController.player.changeWeapon(rewardWeapon.Type.WeaponType);
				
				MainController.soundController.playWoodSound();
				
  			}
  		}
	}
	
}
