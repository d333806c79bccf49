using UnityEngine;

/// <summary>
/// Thrown fruit that breaks on the first fish it hits (the fish takes the hit in its own trigger
/// handler). Bananas fly in pairs, and WeaponController links the two through groupBullet.
/// </summary>
public class Bullet : Weapon {
	
	public Bullet groupBullet;
	
	void OnTriggerEnter(Collider other){
		if(Alive && other.gameObject.GetComponent<Enemy>() != null){
			Alive = false;
		}
	}
}
