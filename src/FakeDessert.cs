using UnityEngine;

/// <summary>
/// The decoy cake. While it is out the jars are hidden and the fish bite it instead (its own
/// trigger collider is the tag-4 attack range). When it is eaten or its time is up it goes and the
/// jars come back.
/// </summary>
public class FakeDessert : Weapon {
	
	public int maxHealth = 50;
	
	private int currentHealth;
	
	public override void Initialize(Utility.DynamicObjectType type, int level){
		base.Initialize(type, level);
		currentHealth = maxHealth;
	}
	
	public override void UpdateObject(){
		base.UpdateObject();
		if(!Alive){
			restoreTreasures();
		}
	}
	
	public void adjustHealth(int damage){
		currentHealth -= damage;
		if(currentHealth <= 0 && Alive){
			Alive = false;
			restoreTreasures();
		}
	}
	
	private void restoreTreasures(){
		if(LevelController.treasureController.fakeDessert == gameObject){
			LevelController.treasureController.activeTreasures(true);
			LevelController.treasureController.fakeDessert = null;
		}
	}
}
