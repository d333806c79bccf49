using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Weapon damage by weapon type and level, from the server's weaponValue list:
/// [{"weaponType": n, "level": n, "damage": n}, ...].
/// </summary>
public class WeaponValueConfig {
	
	private Dictionary<int, int> damages;
	
	public WeaponValueConfig(JSONArray array) {
		damages = new Dictionary<int, int>();
		for (int i = 0; i < array.Count; i++)
		{
			int weaponType = int.Parse((string)array[i]["weaponType"]);
			int level = int.Parse((string)array[i]["level"]);
			int damage = int.Parse((string)array[i]["damage"]);
			damages[key(weaponType, level)] = damage;
		}
	}
	
	/// <summary>
	/// A level with no entry uses the weapon's level 0 damage; a weapon with no entry does 1.
	/// </summary>
	public int getDamage(Utility.WeaponType type, int level) {
		int damage;
		if (damages.TryGetValue(key((int)type, level), out damage)) {
			return damage;
		}
		if (damages.TryGetValue(key((int)type, 0), out damage)) {
			return damage;
		}
		return 1;
	}
	
	private int key(int weaponType, int level) {
		return weaponType * 1000 + level;
	}
}
