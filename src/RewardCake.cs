/*
 * Rising cake pickup, alive 6 seconds. On first contact with a collider tagged 0 it counts a cake,
 * heals the player by the amount for the current cake reward level and starts its reward animation
 * toward the player's left hand.
 */
using UnityEngine;

public class RewardCake : Reward {

	public override void UpdateObject ()
	{
		this._myTransform.position += (Vector3.up * 0.04f);
		
		this._spawnedTime += Time.deltaTime;
		
		if(this._spawnedTime >= 6.0f)
			this.Alive = false;
	}
		
	void OnTriggerEnter(Collider other){
		int colliderTag = int.Parse(other.tag);
		// hit makes the reward apply only once per spawn; the base Initialize clears it.
		if(colliderTag == 0 && !this.hit){
			this.hit = true;
			LevelController.statsController.Cake += 1;
			LevelController.player.regenerateHealth(Utility.CAKE_REWARD_HEALTH[MainController.playerStats.cakeRewardLevel]);
			LevelController.animationController.CreateCakeAnimation(this.gameObject);
  		}
	}

}
