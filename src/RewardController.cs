/*
 * Spawns pooled reward pickups (coins, weapon, bomb, cake and reload) at random or given
 * positions, and runs every active one each update. Initialize must run first, because it builds
 * the pools and the tracking dictionary. Each create method takes an object from its cache, places
 * it, tags it with a DynamicObjectType and marks its Reward as active in activeCachedObjs.
 * updateRewards updates the live rewards and deactivates the dead ones. Dead coins are credited to
 * LevelController.statsController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class RewardController : MonoBehaviour {
	
	
	// DynamicObjectCache for rewards: coin(0), weapon(1), bomb(2), cake(3)
	private DynamicObjectCache _coinRewardCache;
	private DynamicObjectCache _bombRewardCache;
	private DynamicObjectCache _weaponRewardCache;
	private DynamicObjectCache _cakeRewardCache;
	private DynamicObjectCache _reloadRewardCache;
	
	/// <summary>
	/// Keys are every Reward ever handed out from the caches, and values say whether it is
	/// currently in use. Pooled objects are reused, so a key is set back to true rather than added
	/// again.
	/// </summary>
	private Dictionary<Reward, bool> activeCachedObjs;
	
	private float _rewardCoolDown;
	public float RewardCoolDown{
		get{return _rewardCoolDown;}
		set{_rewardCoolDown = value;}
	}
	
	// list of prefabs for rewards
	public GameObject[] rewardPrefabs;
	
	// objects to be removed (no longer active)
	private ArrayList rewardToRemove;
	
	
	public void Initialize(){
		activeCachedObjs = new Dictionary<Reward, bool>();
		// specialWeaponFrequencyLevel must be a valid index into Utility.REWARD_COOLDOWN.
		RewardCoolDown = Utility.REWARD_COOLDOWN[MainController.playerStats.specialWeaponFrequencyLevel];
		createRewardCache();
		rewardToRemove = new ArrayList();
	}
	
	private void createRewardCache(){
		// rewardPrefabs is indexed by the RewardType values, so the array must be ordered to match
		// the enum. Pool sizes are 20 coins, 1 weapon and 5 each of bomb, cake and reload.
		int index = (int)Utility.RewardType.Coin;
		_coinRewardCache  = new DynamicObjectCache(20, rewardPrefabs[index], rewardPrefabs[index].transform.rotation);
		index = (int)Utility.RewardType.Weapon;
		_weaponRewardCache  = new DynamicObjectCache(1, rewardPrefabs[index], rewardPrefabs[index].transform.rotation);
		index = (int)Utility.RewardType.Bomb;
		_bombRewardCache  = new DynamicObjectCache(5, rewardPrefabs[index], rewardPrefabs[index].transform.rotation);
		index = (int)Utility.RewardType.Cake;
		_cakeRewardCache  = new DynamicObjectCache(5, rewardPrefabs[index], rewardPrefabs[index].transform.rotation);
		index = (int)Utility.RewardType.Reload;
		_reloadRewardCache  = new DynamicObjectCache(5, rewardPrefabs[index], rewardPrefabs[index].transform.rotation);
	}
	
	public void createRandomReward(){
		// The integer Random.Range excludes its upper bound, so the result is 0 to 3. 0 gives a
		// weapon and 1 gives a cake, while 2 and 3 create nothing, so half of the calls spawn no
		// reward.
		int ranNumber = Random.Range(0,4);
		
		if(ranNumber == 0){
				createWeaponReward();
		}
		else if(ranNumber == 1){
			createCakeReward();
		}
			
	}
	
	
	public void createWeaponReward(){
		// Random.Range(0,2) with integer arguments yields 0 or 1, which picks the left (-6) or
		// right (6) side of the screen.
		float x = Random.Range(0,2);
		float y = Random.Range(Utility.SCREEN_BOTTOM_Y+2,-5);
		createReward(_weaponRewardCache, Utility.RewardType.Weapon, new Vector3(x == 0 ? -6 : 6,y,Utility.WEAPON_Z_INDEX));
	}
	
	public void createReloadReward(){
		float x = Random.Range(Utility.SCREEN_LEFT_X+2,Utility.SCREEN_RIGHT_X-2);
		// The reload reward starts one to two units below SCREEN_BOTTOM_Y.
		float y = Random.Range(Utility.SCREEN_BOTTOM_Y-1,Utility.SCREEN_BOTTOM_Y-2);
		createReward(_reloadRewardCache, Utility.RewardType.Reload, new Vector3(x,y,Utility.WEAPON_Z_INDEX));
	}
	
	public void createCakeReward(){
		float x = Random.Range(Utility.SCREEN_LEFT_X+2,Utility.SCREEN_RIGHT_X-2);
		float y = Random.Range(-7,Utility.SCREEN_BOTTOM_Y+2);
		createReward(_cakeRewardCache, Utility.RewardType.Cake, new Vector3(x,y,Utility.WEAPON_Z_INDEX));
	}
	
	public void createCoinReward(Vector3 pos, Utility.EnemyType enemyType){
		GameObject obj = _coinRewardCache.getNextObjectInCache();
		obj.transform.localScale = new Vector3(1f, 1f, 1f);
		// Coins use a fixed z of -18 instead of WEAPON_Z_INDEX.
		obj.transform.position = new Vector3(pos.x, pos.y, -18);
		RewardCoin reward = obj.GetComponent<RewardCoin>();
		reward.activate(true);
		Utility.DynamicObjectType type = new Utility.DynamicObjectType();
		type.setup(Utility.RewardType.Coin, Utility.WeaponType.Null, Utility.EnemyType.Null);
		reward.Initialize(type, 0);
		reward.enemyType = enemyType;
		// The enemyType stored here is what CollectCoin later uses to decide how many coins the
		// reward is worth.
		activeCachedObjs[reward] = true;
	}
	
	public void createBomb(){
		float x = Random.Range(0,2);
		float y = Random.Range(Utility.SCREEN_BOTTOM_Y+3,-5);
		createReward(_bombRewardCache, Utility.RewardType.Bomb, new Vector3(x == 0 ? -6 : 6, y, Utility.WEAPON_Z_INDEX));
	}
	
	private void createReward(DynamicObjectCache cache, Utility.RewardType type, Vector3 pos){
			GameObject obj = cache.getNextObjectInCache();
			obj.transform.position = pos;
			// Bombs keep whatever scale their pooled object already had, while the other rewards
			// are reset to unit scale.
			if(type != Utility.RewardType.Bomb)
				obj.transform.localScale = new Vector3(1f, 1f, 1f);
			Reward reward = obj.GetComponent<Reward>();
			reward.activate(true);
			Utility.DynamicObjectType tempType = new Utility.DynamicObjectType();
			if(type == Utility.RewardType.Weapon){
				int nameLenth = System.Enum.GetNames(typeof(Utility.WeaponType)).Length;
				nameLenth = 5;
				// The integer Random.Range excludes 5, so the weapon type is one of the WeaponType
				// values 1 through 4.
				int index = Random.Range(1, nameLenth);
				tempType.setup(type, (Utility.WeaponType)index, Utility.EnemyType.Null);
			}
			else{
				tempType.setup(type, Utility.WeaponType.Null, Utility.EnemyType.Null);
			}
			if(type == Utility.RewardType.Cake){
				// Only cakes receive a level other than 0, taken from the player's
				// cakeRewardLevel.
				reward.Initialize(tempType, MainController.playerStats.cakeRewardLevel);
			}
			else{
				reward.Initialize(tempType, 0);
			}
			activeCachedObjs[reward] = true;
		}
	
	
		/* update rewards in gameplay */
	public void updateRewards(){
		// Dead rewards are collected first and deactivated after the loop, because assigning
		// dictionary values while enumerating Keys would invalidate the enumerator.
		foreach(Reward r in activeCachedObjs.Keys){
			if(r != null){
				bool isActive = activeCachedObjs[r];
				
				if(isActive){
					if(!r.Alive) // if reward should not be alive
						rewardToRemove.Add(r);
					else
						r.UpdateObject(); //if reward should be alive, update it
				}
			}
		}
		
		// remove dead reward
		int len = rewardToRemove.Count;
		for(int i= 0; i < len; i++){
			Reward r = rewardToRemove[i] as Reward;
			// A coin is credited whenever it stops being alive, whatever the reason. The cast
			// relies on every Coin-typed reward carrying a RewardCoin component.
			if(r.Type.RewardType == Utility.RewardType.Coin){
				LevelController.statsController.CollectCoin(((RewardCoin)r).enemyType);
			}
			r.activate(false);
			activeCachedObjs[r] = false; //de-activate reward
		}
		// empty rewardToRemove
		rewardToRemove.Clear();
		
	}
	
	public void resetRewards()
	{
		// Only Alive and activation are changed here, and the dictionary flags stay true. The next
		// updateRewards therefore still sends these rewards through removal, and that includes
		// crediting coins.
		foreach(Reward r in activeCachedObjs.Keys)
		{
			r.Alive = false;
			r.activate(false);
		}
	}
}
