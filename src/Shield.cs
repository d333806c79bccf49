using UnityEngine;

/// <summary>
/// The watermelon: placed in front of the jars, it hits every fish that reaches it, which knocks
/// the fish back. It breaks after maxHits fish or when its time is up.
/// </summary>
public class Shield : Weapon {
	
	public int maxHits = 10;
	
	private int hits;
	
	public override void Initialize(Utility.DynamicObjectType type, int level){
		base.Initialize(type, level);
		hits = 0;
	}
	
	void OnTriggerEnter(Collider other){
		if(Alive && other.gameObject.GetComponent<Enemy>() != null){
			hits++;
			if(hits >= maxHits){
				Alive = false;
			}
		}
	}
}
