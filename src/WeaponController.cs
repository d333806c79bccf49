/*
 * Fires pooled projectiles for the player and enemies, and keeps them updated. Initialize must run
 * before fire, because it builds one cache per weapon type and the tracking dictionary. fire picks
 * a cache by WeaponType, then places and scales the cached object. It tags the object with a
 * DynamicObjectType, pushes objects that have a gravity-using rigidbody with an impulse, and
 * records the Weapon in activeCachedObjs. updateBullets then updates live weapons and deactivates
 * dead ones. Some weapons also play sounds, switch the player back to Coconut, or hand a fake
 * dessert to the treasure controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponController : MonoBehaviour {
	
	
	// list of DynamicObjectCaches for player bullet like object
	private DynamicObjectCache _coconutWeaponCache;
	private DynamicObjectCache _bananaWeaponCache;
	private DynamicObjectCache _grapeWeaponCache;
	private DynamicObjectCache _bombWeaponCache;
	private DynamicObjectCache _shieldWeaponCache;
	private DynamicObjectCache _fakeDessertCache;
	private DynamicObjectCache _slowDownDessertCache;
	
	// DynamicObjectCache for enemy weapons
	private DynamicObjectCache _enemyNinjaCache;
	private DynamicObjectCache _enemyAxeCache;

	
	/// <summary>
	/// Holds every Weapon that has been handed out, mapped to whether it is in use. Reused pooled
	/// objects have their flag set back to true.
	/// </summary>
	private Dictionary<Weapon, bool> activeCachedObjs;
	
	public GameObject[] weaponPrefabs;
	
	// weapon player is holding right now
	private GameObject currentWeaponObj;
	
	// objects to be removed (no longer active)
	private ArrayList weaponToRemove;
	
	// Initialization 
	public void Initialize(){
		activeCachedObjs = new Dictionary<Weapon, bool>();
		createWeaponCache();
		weaponToRemove = new ArrayList();
	}
	
	// 1. create DynamicObjectCache from weapon prefabs and puts the objects in a cache for reuse,
	private void createWeaponCache(){
		int index = (int)Utility.WeaponType.Coconut;
		// weaponPrefabs is indexed by WeaponType values. Pool sizes are 20 coconuts, 20 bananas,
		// 30 grapes, 10 of each enemy weapon and 1 of each single-use item.
		_coconutWeaponCache  = new DynamicObjectCache(20, weaponPrefabs[index], weaponPrefabs[index].transform.rotation);
		index = (int)Utility.WeaponType.Banana;
		_bananaWeaponCache  = new DynamicObjectCache(20, weaponPrefabs[index], weaponPrefabs[index].transform.rotation);
		index = (int)Utility.WeaponType.Grape;
		_grapeWeaponCache  = new DynamicObjectCache(30, weaponPrefabs[index], weaponPrefabs[index].transform.rotation);
		index = (int)Utility.WeaponType.Pineapple;
		_bombWeaponCache  = new DynamicObjectCache(1, weaponPrefabs[index], weaponPrefabs[index].transform.rotation);
		index = (int)Utility.WeaponType.Shield;
		_shieldWeaponCache  = new DynamicObjectCache(1, weaponPrefabs[index], weaponPrefabs[index].transform.rotation);
		index = (int)Utility.WeaponType.FakeDessert;
		_fakeDessertCache  = new DynamicObjectCache(1, weaponPrefabs[index], weaponPrefabs[index].transform.rotation);
		index = (int)Utility.WeaponType.SlowDownDessert;
		_slowDownDessertCache  = new DynamicObjectCache(1, weaponPrefabs[index], weaponPrefabs[index].transform.rotation);

		// enemy weapons
		index = (int)Utility.WeaponType.EnemyNinja;
		_enemyNinjaCache  = new DynamicObjectCache(10, weaponPrefabs[index], weaponPrefabs[index].transform.rotation);
		index = (int)Utility.WeaponType.EnemyAxe;
		_enemyAxeCache = new DynamicObjectCache(10, weaponPrefabs[index], weaponPrefabs[index].transform.rotation);
	}
	
	public void fire(Vector3 pos, Quaternion rotation, Utility.WeaponType type, int level, float scale){
		// Types not listed here fire nothing.
		switch (type){
		case Utility.WeaponType.Coconut:
			fireWeapon(_coconutWeaponCache, Utility.WeaponType.Coconut, pos, rotation, 14f, level, scale);
			MainController.soundController.playThrowCoconut();
			break;
		case Utility.WeaponType.Banana:
			fireBanana(pos, rotation, 15f, level, scale);
			MainController.soundController.playThrowBanana();
			break;
		case Utility.WeaponType.Grape:
			fireWeapon(_grapeWeaponCache, Utility.WeaponType.Grape, pos, rotation, 14f, level, scale);
			MainController.soundController.playThrowGrape();
			break;
		case Utility.WeaponType.Pineapple:
			fireWeapon(_bombWeaponCache, Utility.WeaponType.Pineapple, pos, rotation, 14f, level, scale);
			// Pineapple, shield and both desserts are one-shot weapons, so the player is switched
			// back to Coconut after firing one.
			LevelController.player.changeWeapon(Utility.WeaponType.Coconut);
			break;
		case Utility.WeaponType.Shield:
			fireWatermelon(level);
			break;
		case Utility.WeaponType.FakeDessert:
			GameObject fakeDessert = firePowerUp(level, Utility.WeaponType.FakeDessert, _fakeDessertCache);
			// The fired fake dessert is handed to the treasure controller, and the real treasure
			// jars are hidden.
			LevelController.treasureController.fakeDessert = fakeDessert;
			LevelController.treasureController.activeTreasures(false);
			break;
		case Utility.WeaponType.SlowDownDessert:
			firePowerUp(level, Utility.WeaponType.SlowDownDessert, _slowDownDessertCache);
			break;
		case Utility.WeaponType.EnemyNinja:
			fireEnemyBullet(_enemyNinjaCache, Utility.WeaponType.EnemyNinja, pos, rotation, 14f, level, scale);
			MainController.soundController.playThrowCoconut();
			break;
		case Utility.WeaponType.EnemyAxe:
			fireEnemyBullet(_enemyAxeCache, Utility.WeaponType.EnemyAxe, pos, rotation, 14f, level, scale);
			MainController.soundController.playThrowCoconut();
			break;
		default:
			break;
		}
	}
	
	private GameObject fireEnemyBullet(DynamicObjectCache cache, Utility.WeaponType type, Vector3 pos, Quaternion rotation, float forceFactor, int level, float scale){
		GameObject weaponObj = cache.getNextObjectInCache();
		Transform weaponT = weaponObj.transform;
		weaponT.position = pos;
		weaponT.rotation = rotation;
		weaponT.localScale = weaponPrefabs[(int)type].transform.localScale;
		
		weaponObj.SetActive(true);
		Weapon weapon = weaponObj.GetComponent<Weapon>();
		Utility.DynamicObjectType weaponType = new Utility.DynamicObjectType();
		weaponType.setup(Utility.RewardType.Null, type, Utility.EnemyType.Null);
		// Enemy projectiles always initialize at level 2, and their level and scale arguments are
		// ignored.
		weapon.Initialize(weaponType, 2);
		if(weaponT.rigidbody != null && weaponT.rigidbody.useGravity){
			weaponT.rigidbody.velocity = Vector3.zero;
			weaponT.rigidbody.angularVelocity = Vector3.zero;
			// Enemy projectiles always get an impulse of 25 along forward, whatever forceFactor
			// was passed.
			forceFactor = 25f;
			weaponObj.rigidbody.AddForceAtPosition(weaponT.forward * forceFactor,pos, ForceMode.Impulse);
		}
		
		activeCachedObjs[weapon] = true; 
		
		return weaponObj;
	}
	
	private GameObject fireWeapon(DynamicObjectCache cache, Utility.WeaponType type, Vector3 pos, Quaternion rotation, float forceFactor, int level, float scale){
		GameObject weaponObj = cache.getNextObjectInCache();
		Transform weaponT = weaponObj.transform;
		weaponT.position = pos;
		weaponT.rotation = rotation;
		weaponT.localScale = weaponPrefabs[(int)type].transform.localScale;
		if(type == Utility.WeaponType.Coconut){
			// The extra scale is capped at 1 and added to the prefab's scale. For example, a
			// prefab at 1 with scale 0.6 gives 1.6. Above POWER_WEAPON_SCALE the object is tagged
			// PowerCoconut but still comes from the coconut cache.
			if(scale > 1f) scale = 1f;
			weaponT.localScale += new Vector3(scale, scale, scale);
			if(weaponT.localScale.x > Utility.POWER_WEAPON_SCALE){
				type = Utility.WeaponType.PowerCoconut;
			}
		}
		
		weaponObj.SetActive(true);
		Weapon weapon = weaponObj.GetComponent<Weapon>();
		Utility.DynamicObjectType weaponType = new Utility.DynamicObjectType();
		weaponType.setup(Utility.RewardType.Null, type, Utility.EnemyType.Null);
		weapon.Initialize(weaponType, level);
		if(weaponT.rigidbody != null && weaponT.rigidbody.useGravity){
			// Velocities are cleared first, so a reused pooled body does not keep its old motion.
			weaponT.rigidbody.velocity = Vector3.zero;
			weaponT.rigidbody.angularVelocity = Vector3.zero;
			// Any force below 140 becomes 140, and any force from 140 up to 250 becomes 250,
			// before it is scaled by 0.1. The callers' values of 14, 15 and 1 therefore all give
			// an impulse of 14.
			if(forceFactor < 140f) forceFactor = 140f;
			else if(forceFactor < 250f) forceFactor = 250f;
			weaponObj.rigidbody.AddForceAtPosition(weaponT.forward * forceFactor * 0.1f,pos, ForceMode.Impulse);
		}
		
		activeCachedObjs[weapon] = true; 
	    
		return weaponObj;
	}
	
	private void fireBanana(Vector3 pos, Quaternion rotation, float magnitude, int level, float scale){
		GameObject banana1 =  fireWeapon(_bananaWeaponCache, Utility.WeaponType.Banana, pos, rotation, magnitude, level, scale);
		Bullet b1 = banana1.GetComponent<Bullet>();
		
		Transform banana1T = banana1.transform;
		// This turns the first banana after its impulse has been applied, so it keeps travelling
		// along its original forward. The second banana is fired along the turned direction, 15
		// degrees apart from it.
		banana1T.Rotate(banana1.transform.right, 15, Space.World);
		GameObject banana2 =  fireWeapon(_bananaWeaponCache, Utility.WeaponType.Banana, pos, banana1T.rotation, magnitude, level, scale);
		Bullet b2 = banana2.GetComponent<Bullet>();
		
		// Each banana refers to the other as its group.
		b1.groupBullet = b2;
		b2.groupBullet = b1;
	}
	
	// fire watermelon to protect the player
	public GameObject fireWatermelon(int level){
		// The shield is placed at its prefab's own position and rotation. fireWeapon has already
		// initialized and tracked it, and the lines below initialize the Shield component again
		// with the same type and level.
		GameObject weaponObj = fireWeapon(_shieldWeaponCache, Utility.WeaponType.Shield, weaponPrefabs[(int)Utility.WeaponType.Shield].transform.position, weaponPrefabs[(int)Utility.WeaponType.Shield].transform.rotation, 1, level, 0);
		weaponObj.active = true;
		Shield weapon = weaponObj.GetComponent<Shield>();
		Utility.DynamicObjectType weaponType = new Utility.DynamicObjectType();
		weaponType.setup(Utility.RewardType.Null, Utility.WeaponType.Shield, Utility.EnemyType.Null);
		weapon.Initialize(weaponType, level);
		
		
		activeCachedObjs[weapon] = true; 
		
		LevelController.player.changeWeapon(Utility.WeaponType.Coconut);
		return weaponObj;
	}
	
	public GameObject firePowerUp(int level, Utility.WeaponType type, DynamicObjectCache cache){
		
		// Power-ups spawn at their prefab's position and rotation. They are not added to
		// activeCachedObjs again here, because fireWeapon already did that.
		GameObject weaponObj = fireWeapon(cache, type, weaponPrefabs[(int)type].transform.position, weaponPrefabs[(int)type].transform.rotation, 1, level, 0);
		Weapon weapon = weaponObj.GetComponent<Weapon>();
		
		weapon.activate(true);
		Utility.DynamicObjectType weaponType = new Utility.DynamicObjectType();
		weaponType.setup(Utility.RewardType.Null, type, Utility.EnemyType.Null);
		weapon.Initialize(weaponType, level);
		
		LevelController.player.changeWeapon(Utility.WeaponType.Coconut);
		return weaponObj;
	}
	
	public void updateBullets(){
		
		// Dead weapons are collected first and deactivated after the loop, because changing
		// dictionary values while enumerating Keys would invalidate the enumerator.
		foreach(Weapon w in activeCachedObjs.Keys){
			if(w != null){
				bool isActive = activeCachedObjs[w];
				
				if(isActive){
					if(!w.Alive) {// if weapon should not be alive
						weaponToRemove.Add(w);
					}
					else{
						w.UpdateObject(); //if weapon should be alive, update it
					}
				}
			}
		}
		
		// remove dead weapon
		int len = weaponToRemove.Count;
		for(int i= 0; i < len; i++){
			Weapon w = weaponToRemove[i] as Weapon;
			w.activate(false);
			// The scale is set back to 1, since coconut firing can enlarge pooled objects.
			w.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			activeCachedObjs[w] = false; //de-activate weapon
		}
		// empty weaponToRemove
		weaponToRemove.Clear();
	}
	
	public void resetWeapons()
	{
		// Dictionary flags stay true, so the next updateBullets sends these weapons through
		// removal again.
		foreach(Weapon w in activeCachedObjs.Keys)
		{
			w.Alive = false;
			w.activate(false);
			w.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}
}
