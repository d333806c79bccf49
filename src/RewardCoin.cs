/*
 * Coin pickup that rises on each update and, once 0.8 s have passed, hands itself a single time to
 * the coin reward animation with the coin icon as its target.
 */
using UnityEngine;
using static Utility;

public class RewardCoin : Reward {
	
	
	private bool playTweenerAnimation;
	public GameObject particle;
	public EnemyType enemyType;
	private Vector3 updatePos;
   
	
	public override void Initialize(DynamicObjectType type, int level){
		
		this.Type = type;
		this._spawnedTime = 0.0f;
		
	 	this._myTransform = this.transform;
		this.Alive = true;
		this.level = level;
		
		this.animation.wrapMode = WrapMode.Loop;
		
		this.playTweenerAnimation = false;
		
		updatePos = Vector3.up * 0.04f;
	}
	
	/// <summary>
	/// Unlike the base class, this never clears Alive. playTweenerAnimation ensures the hand-off
	/// happens only once.
	/// </summary>
	public override void UpdateObject ()
	{
		this._myTransform.position += updatePos;
		
		this._spawnedTime += Time.deltaTime;
			
		if(_spawnedTime >= 0.8f && playTweenerAnimation == false){
				LevelController.animationController.CreateClickCoinRewardAnimation(this.gameObject);
				playTweenerAnimation = true;
		}
	}
	
	/// <summary>
	/// Also toggles the particle object, which the base activate leaves alone.
	/// </summary>
	public override void activate(bool activate){
		parent.SetActive(activate);
		child.SetActive(activate);
		particle.SetActive(activate);
	}
}
