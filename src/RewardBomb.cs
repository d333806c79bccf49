/*
 * Drifting bomb pickup that moves sideways away from the side it spawned on and explodes when it
 * meets a collider tagged 0.
 */
using UnityEngine;
using static Utility;

public class RewardBomb : Reward {
	
	private bool moveLeft;
	
	public override void Initialize(DynamicObjectType type, int level){
		
		this.Type = type;
		this._spawnedTime = 0.0f;
		
	 	this._myTransform = this.transform;
		this.Alive = true;
		this.level = level;
		this.hit = false;
		
		this.moveLeft = true;
		
		// A bomb spawned at x below zero moves right, otherwise left, at 0.05 units per
		// UpdateObject call, so its speed follows the call rate.
		if(this._myTransform.position.x < 0.0f){
			this.moveLeft = false;
		}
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
		// Collider tags must be integer strings, since int.Parse throws otherwise. Checking Alive
		// first prevents a second explosion from the same bomb.
		int colliderTag = int.Parse(other.tag);
		if(colliderTag == 0 && this.Alive){
			this.Alive = false;
			LevelController.animationController.CreateBombAnimation(this._myTransform.position);
  		}
	}
	
}
