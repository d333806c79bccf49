using UnityEngine;

/// <summary>
/// An enemy's hit points. Each hit costs the damage the server's weapon values give for that
/// weapon and level.
/// </summary>
public class Health : MonoBehaviour {
	
	public int maxHealth;
	public int currentHealth;
	
	public void Initialize(int health){
		maxHealth = health;
		currentHealth = health;
	}
	
	public void AdjustCurrentHealth(Utility.WeaponType type, int level){
		currentHealth -= MainController.playerStats.weaponValueConfig.getDamage(type, level);
		if(currentHealth < 0){
			currentHealth = 0;
		}
	}
	
	public bool isDead(){
		return currentHealth <= 0;
	}
}
