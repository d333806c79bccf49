/*
 * Rising coconut pickup that lives 6 seconds and only marks itself hit on its first contact with a
 * collider tagged 0.
 */
using UnityEngine;

public class RewardCoconut : Reward {
	public override void UpdateObject ()
	{
		this._myTransform.position += (Vector3.up * 0.04f);
		
		this._spawnedTime += Time.deltaTime;
		
		if(this._spawnedTime >= 6.0f)
			this.Alive = false;
	}
		
	void OnTriggerEnter(Collider other){
		int colliderTag = int.Parse(other.tag);
		if(colliderTag == 0 && !hit){
			hit = true;
  		}
		
	}
}
