/*
 * Pools enemy GameObjects, one DynamicObjectCache per species, and places, skins and advances
 * them. Initialize has to run before any spawn or update, because it builds the caches from
 * enemyPrefabs and creates activeCachedObjs and enemyToRemove. spawnEnemyAt and spawnEnemySurvival
 * both go through spawn, which picks a cache and a start position from the enemy type and hands
 * off to initializeEnemy. That method takes the next pooled object, resets it from the variant's
 * prefab, applies textures and scale, and records it in activeCachedObjs as true. updateEnemies,
 * resetEnemies, updateEnemySpeed and enemyCleared all walk that same map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyController : MonoBehaviour
{	
	/// <summary>
	/// Colour variants of a species share its cache, so yellow, orange and pink piranhas all come
	/// out of _piranhaEnemyCache.
	/// </summary>
	DynamicObjectCache   _piranhaEnemyCache;
	DynamicObjectCache   _sharkEnemyCache;
	DynamicObjectCache   _whaleEnemyCache;
	DynamicObjectCache   _blowFishEnemyCache;
	DynamicObjectCache   _eelEnemyCache;
	DynamicObjectCache   _plancoEnemyCache;
	DynamicObjectCache   _smallBossEnemyCache;
	DynamicObjectCache   _seastarEnemyCache;

	/// <summary>
	/// Read in groups of three by variant: 0–2 for yellow types and the miniboss, 3–5 orange, 6–8
	/// pink, 9–11 green, so at least twelve entries are needed.
	/// </summary>
	public Texture[] textures;
	/// <summary>
	/// Indexed by (int)Utility.EnemyType; initializeEnemy reads rotation and scale from the entry
	/// of the exact variant spawned, so every spawnable variant needs an entry, not only the ones
	/// the caches are built from.
	/// </summary>
	public GameObject[] enemyPrefabs;
	/// <summary>
	/// Keys are every Enemy handed out since the last Initialize; the value is true while that
	/// enemy is in play and false once it has been retired, and a reused pooled object is set back
	/// to true under the same key.
	/// </summary>
	public Dictionary<Enemy,bool> activeCachedObjs;
	public ArrayList enemiesObj; 
	public ArrayList enemiesToRemove;
	
	private int EnemySpawned = 0;
	private int EnemyKilled  = 0;
	/// <summary>
	/// Depth given to the next spawn, stepping by 2 through -10..8 so enemies spawned one after
	/// another sit at different z values.
	/// </summary>
	private	int enemyZIndex;
	
	private ArrayList enemyToRemove;
	
	/// <summary>
	/// Scratch position reused by spawn; all three components are written at the start of each call
	/// before any case reads them.
	/// </summary>
	private Vector3 initPos;
	
	public EnemyConfig enemyConfig; 
	
	public void Initialize()
	{
		//Overall Config
		enemyConfig = new EnemyConfig();
		enemyZIndex = 0;

		enemyToRemove = new ArrayList();
		// A second call replaces this map and the caches, so objects handed out before it are no
		// longer listed or updated here.
		activeCachedObjs = new Dictionary<Enemy,bool>();
		
		// Only i = 0–6 and 13 match a case, so exactly eight caches are built; the other
		// iterations do nothing.
		for(int i = 0; i < 14; i++)
		{	
			switch(i)
			{
				case 0:
					_piranhaEnemyCache = new DynamicObjectCache(40,enemyPrefabs[(int)Utility.EnemyType.YELLOW_PIRANHA], enemyPrefabs[(int)Utility.EnemyType.YELLOW_PIRANHA].transform.rotation);	
					break;
				case 1:
					_sharkEnemyCache = new DynamicObjectCache(20,enemyPrefabs[(int)Utility.EnemyType.YELLOW_SHARK], enemyPrefabs[(int)Utility.EnemyType.YELLOW_SHARK].transform.rotation);	
					break;
				case 2:
					_whaleEnemyCache = new DynamicObjectCache(20,enemyPrefabs[(int)Utility.EnemyType.YELLOW_WHALE], enemyPrefabs[(int)Utility.EnemyType.YELLOW_WHALE].transform.rotation);
					break;
				case 3:
					_blowFishEnemyCache = new DynamicObjectCache(20,enemyPrefabs[(int)Utility.EnemyType.YELLOW_BLOWFISH], enemyPrefabs[(int)Utility.EnemyType.YELLOW_BLOWFISH].transform.rotation);
					break;
				case 4:
					_eelEnemyCache = new DynamicObjectCache(20,enemyPrefabs[(int)Utility.EnemyType.YELLOW_ELECTRICEEL], enemyPrefabs[(int)Utility.EnemyType.YELLOW_ELECTRICEEL].transform.rotation);
					break;
				case 5:
					_plancoEnemyCache = new DynamicObjectCache(30, enemyPrefabs[(int)Utility.EnemyType.YELLOW_PLANCO], enemyPrefabs[(int)Utility.EnemyType.YELLOW_PLANCO].transform.rotation);
					break;
				case 6:
					_smallBossEnemyCache = new DynamicObjectCache(20, enemyPrefabs[(int)Utility.EnemyType.YELLOW_MINIBOSS], enemyPrefabs[(int)Utility.EnemyType.YELLOW_MINIBOSS].transform.rotation);
					break;
				case 13:
					_seastarEnemyCache = new DynamicObjectCache(20, enemyPrefabs[(int)Utility.EnemyType.YELLOW_SEASTAR], enemyPrefabs[(int)Utility.EnemyType.YELLOW_SEASTAR].transform.rotation);
					break;
			}
		}
		
	}
	
	public void spawnEnemyAt(int enemyIndex, float x, float y)
	{
		// Places the spawn at exactly (x, y); species with a fixed start (miniboss, eels,
		// seastars) still ignore these values.
		spawn(enemyIndex, false, x, y);
	}
	
	public void spawnEnemySurvival(int enemyIndex)
	{
		// Random.Range with int arguments leaves out its maximum, so x runs from SCREEN_LEFT_X+1
		// to SCREEN_RIGHT_X-2.
		int randomX = Random.Range(Utility.SCREEN_LEFT_X+1, Utility.SCREEN_RIGHT_X-1);
		
		// For the same reason y is always SCREEN_BOTTOM_Y-1.
		int randomY = Random.Range(Utility.SCREEN_BOTTOM_Y-1,Utility.SCREEN_BOTTOM_Y);
		spawn(enemyIndex, true, randomX, randomY);
	}
	
	/// <summary>
	/// Chooses the cache and start position from enemyIndex; an index with no case spawns nothing,
	/// but the z depth still advances.
	/// </summary>
	private void spawn(int enemyIndex, bool mutation, float randomX, float randomY)
	{
		initPos.x = randomX;
		initPos.y = randomY;
		initPos.z	= enemyZIndex;
		
		switch(enemyIndex)
		{
			case (int)Utility.EnemyType.YELLOW_PLANCO:
				initializeEnemy(_plancoEnemyCache, initPos, enemyIndex);
				break;
			case (int)Utility.EnemyType.ORANGE_PLANCO:
				initializeEnemy(_plancoEnemyCache, initPos, enemyIndex);
				break;
			case (int)Utility.EnemyType.YELLOW_MINIBOSS:
				// The miniboss ignores the given x and y and always starts at x -6 on
				// SCREEN_BOTTOM_Y with z 14, outside the cycling depth range.
				initializeEnemy(_smallBossEnemyCache, new Vector3(-6,Utility.SCREEN_BOTTOM_Y,14), enemyIndex);
				break;
				
			// Piranhas come in threes forming a V that trails downward: with x 0 and y -5, yellow
			// gives (1,-6), (0,-5) and (-1,-6); orange and pink use an offset of 2 instead of 1.
			case (int)Utility.EnemyType.YELLOW_PIRANHA:
				initializeEnemy(_piranhaEnemyCache, new Vector3(randomX+1, randomY-1, enemyZIndex),enemyIndex);
				initializeEnemy(_piranhaEnemyCache, initPos, enemyIndex);
				initializeEnemy(_piranhaEnemyCache, new Vector3(randomX-1, randomY-1, enemyZIndex), enemyIndex);
				break;
			case (int)Utility.EnemyType.ORANGE_PIRANHA:
				initializeEnemy(_piranhaEnemyCache, new Vector3(randomX+2, randomY-2, enemyZIndex),enemyIndex);
				initializeEnemy(_piranhaEnemyCache, initPos, enemyIndex);
				initializeEnemy(_piranhaEnemyCache, new Vector3(randomX-2, randomY-2, enemyZIndex),enemyIndex);
				break;
			case (int)Utility.EnemyType.PINK_PIRANHA:
				initializeEnemy(_piranhaEnemyCache, new Vector3(randomX+2, randomY-2, enemyZIndex),enemyIndex);
				initializeEnemy(_piranhaEnemyCache, initPos, enemyIndex);
				initializeEnemy(_piranhaEnemyCache, new Vector3(randomX-2, randomY-2, enemyZIndex), enemyIndex);
				break;
			case (int)Utility.EnemyType.YELLOW_BLOWFISH:
				initializeEnemy(_blowFishEnemyCache, initPos, enemyIndex);
				break;
			case (int)Utility.EnemyType.ORANGE_BLOWFISH:
				initializeEnemy(_blowFishEnemyCache, initPos, enemyIndex);
				break;
			case (int)Utility.EnemyType.PINK_BLOWFISH:
				initializeEnemy(_blowFishEnemyCache, initPos, enemyIndex);
				break;
			case (int)Utility.EnemyType.GREEN_BLOWFISH:
				initializeEnemy(_blowFishEnemyCache, initPos, enemyIndex);
				break;
			case (int)Utility.EnemyType.YELLOW_WHALE:
				initializeEnemy(_whaleEnemyCache, initPos, enemyIndex);
				break;
			case (int)Utility.EnemyType.ORANGE_WHALE:
				initializeEnemy(_whaleEnemyCache, initPos, enemyIndex);
				break;
			case (int)Utility.EnemyType.PINK_WHALE:
				initializeEnemy(_whaleEnemyCache, initPos, enemyIndex);
				break;
			case (int)Utility.EnemyType.YELLOW_SHARK:
				initializeEnemy(_sharkEnemyCache, initPos, enemyIndex);
				break;
			case (int)Utility.EnemyType.ORANGE_SHARK:
				initializeEnemy(_sharkEnemyCache, initPos, enemyIndex);
				break;
			case (int)Utility.EnemyType.PINK_SHARK:
				initializeEnemy(_sharkEnemyCache, initPos, enemyIndex);
				break;
			case (int)Utility.EnemyType.YELLOW_ELECTRICEEL:
				// Random.Range(0,2) yields 0 or 1: 0 puts the eel three units past SCREEN_RIGHT_X,
				// 1 three units before SCREEN_LEFT_X; y is an integer from SCREEN_BOTTOM_Y+3 to
				// SCREEN_BOTTOM_Y+5.
				int randomXDir = Random.Range(0,2);
				randomY = Random.Range(Utility.SCREEN_BOTTOM_Y+3, Utility.SCREEN_BOTTOM_Y+6);
				initPos.x =  (randomXDir == 0)?  Utility.SCREEN_RIGHT_X+3 : Utility.SCREEN_LEFT_X - 3;
				initPos.y = randomY;
				initializeEnemy(_eelEnemyCache, initPos, enemyIndex);
				break;
			case (int)Utility.EnemyType.ORANGE_ELECTRICEEL:
				int randomX3Dir = Random.Range(0,2);
				randomY = Random.Range(Utility.SCREEN_BOTTOM_Y+3, Utility.SCREEN_BOTTOM_Y+6);
				initPos.x = (randomX3Dir == 0)?  Utility.SCREEN_RIGHT_X+3 : Utility.SCREEN_LEFT_X - 3;
				initPos.y = randomY;
				initializeEnemy(_eelEnemyCache, initPos, enemyIndex);
				break;
			case (int)Utility.EnemyType.YELLOW_SEASTAR:
				int randomXSeastarDir = Random.Range(0,2);
				// Seastars ignore the given position: y is fixed at -13 and x is two units past
				// SCREEN_RIGHT_X or three before SCREEN_LEFT_X.
				randomY = -13;
				initPos.x = (randomXSeastarDir == 0)? Utility.SCREEN_RIGHT_X+2: Utility.SCREEN_LEFT_X-3;
				initPos.y = randomY;
				initializeEnemy(_seastarEnemyCache, initPos, enemyIndex);
				break;
			case (int)Utility.EnemyType.ORANGE_SEASTAR:
				int randomXSeastarDir1 = Random.Range(0,2);
				randomY = -13;
				initPos.x = (randomXSeastarDir1 == 0)? Utility.SCREEN_RIGHT_X+2: Utility.SCREEN_LEFT_X-3;
				initPos.y = randomY;
				initializeEnemy(_seastarEnemyCache, initPos, enemyIndex);
				break;
			case (int)Utility.EnemyType.PINK_SEASTAR:
				int randomXSeastarDir2 = Random.Range(0,2);
				randomY = -13;
				initPos.x = (randomXSeastarDir2 == 0)? Utility.SCREEN_RIGHT_X+2: Utility.SCREEN_LEFT_X-3;
				initPos.y = randomY;
				initializeEnemy(_seastarEnemyCache, initPos, enemyIndex);
				break;
			default:
				break;
		}	
		
		// Tracing from 0: 0, 2, 4, 6, 8, then 10 wraps to -10, giving ten depths from -10 to 8
		// before the cycle repeats.
		enemyZIndex += 2;
		if( enemyZIndex >= 10)
		{
			enemyZIndex = -10;
		}
	}
	

	
	/// <summary>
	/// Every enemy placed by spawn passes through here, including each of the three piranhas in a
	/// group.
	/// </summary>
	private void initializeEnemy(DynamicObjectCache cache, Vector3 pos, int enemyIndex)
	{
		GameObject obj = cache.getNextObjectInCache();
		Transform trans = obj.transform;
		trans.position  = pos;
		// Rotation and scale come from the prefab of enemyIndex rather than the cache's own
		// prefab, so a reused object starts from this variant's values before the adjustments
		// below.
		trans.rotation  = enemyPrefabs[enemyIndex].transform.rotation;
		trans.localScale = enemyPrefabs[enemyIndex].transform.localScale;
		obj.SetActive(true);
		Enemy enemyScript = obj.GetComponent<Enemy>();  
		Utility.DynamicObjectType type = new Utility.DynamicObjectType();
		// Only the enemy type is set; reward and weapon type are both Null.
		type.setup(Utility.RewardType.Null, Utility.WeaponType.Null, (Utility.EnemyType)enemyIndex);
		enemyScript.Initialize(type, 1);
			
		// Every orange variant uses textures 3–5 and gets the same 0.3 extra scale.
		if(enemyIndex == (int)Utility.EnemyType.ORANGE_PIRANHA   || 
			enemyIndex == (int)Utility.EnemyType.ORANGE_SHARK ||
			enemyIndex == (int)Utility.EnemyType.ORANGE_WHALE	    ||
			enemyIndex == (int)Utility.EnemyType.ORANGE_ELECTRICEEL    ||
			enemyIndex == (int)Utility.EnemyType.ORANGE_BLOWFISH     ||
			enemyIndex == (int)Utility.EnemyType.ORANGE_PLANCO    ||
			enemyIndex == (int)Utility.EnemyType.ORANGE_SEASTAR)
		{
			enemyScript.setTextures(textures[3],textures[4],textures[5]);
			enemyScript.addScale(new Vector3(0.3f,0.3f,0.3f));
			
		}else if(enemyIndex == (int)Utility.EnemyType.PINK_PIRANHA	||		
			enemyIndex == (int) Utility.EnemyType.PINK_BLOWFISH 	||
			enemyIndex == (int) Utility.EnemyType.PINK_WHALE	 	||
			enemyIndex == (int) Utility.EnemyType.PINK_SHARK	||
			enemyIndex == (int) Utility.EnemyType.PINK_SEASTAR)
		{		
		  	enemyScript.setTextures(textures[6],textures[7],textures[8]);
			// Pink scale depends on species: sharks shrink by 0.2, whales grow by 1.0, the rest
			// grow by 0.3.
			if(enemyIndex == (int) Utility.EnemyType.PINK_SHARK)
			{
				enemyScript.addScale(new Vector3(-0.2f,-0.2f,-0.2f));
			}else if(enemyIndex == (int) Utility.EnemyType.PINK_WHALE)
			{
				enemyScript.addScale(new Vector3(1.0f,1.0f,1.0f));
			}else
			{
				enemyScript.addScale(new Vector3(0.3f,0.3f,0.3f));
			}			
		}else if(enemyIndex == (int)Utility.EnemyType.GREEN_BLOWFISH)
		{
			enemyScript.setTextures(textures[9],textures[10],textures[11]);
			enemyScript.addScale(new Vector3(0.3f,0.3f,0.3f));
		}else if(enemyIndex == (int)Utility.EnemyType.YELLOW_MINIBOSS)
		{
			// The miniboss uses textures[0] in the first two slots, unlike the 0, 1, 2 used by the
			// yellow types in the else branch.
			enemyScript.setTextures(textures[0],textures[0],textures[2]);
		}else
		{
			enemyScript.setTextures(textures[0],textures[1],textures[2]);
		}
		
		
		// Assigning through the indexer adds the key or overwrites it, so a reused pooled object
		// still appears only once.
		activeCachedObjs[enemyScript] = true;
	}
	
	
	public void updateEnemySpeed(int amount)
	{
		// Tests the GameObject's activeSelf rather than the map's flag, so any enemy still shown
		// gets the change.
		foreach(Enemy enemyScript in activeCachedObjs.Keys)
		{
			if(enemyScript.gameObject.activeSelf)
			{
				enemyScript.updateSpeed(amount);
			}
		}
	}
	
	public void resetEnemies()
	{
		if(activeCachedObjs != null)
		{
			// Enemies are gathered first and changed afterwards, because writing dictionary values
			// while foreach walks Keys breaks the enumeration.
			ArrayList toRemove = new ArrayList();
			foreach(Enemy enemyScript in activeCachedObjs.Keys)
			{
				if(enemyScript!=null)
				{
					bool active =activeCachedObjs[enemyScript];
					
					// Only enemies both shown and flagged true are retired; nothing here gives
					// rewards, stats or kill animations, unlike updateEnemies.
					if(enemyScript.gameObject.activeSelf && active)
					{
						toRemove.Add(enemyScript);
					}
				}
			}
			
			int n = toRemove.Count;
			for(int i = 0; i < n; i++)
			{
				Enemy tempEnemy = toRemove[i] as Enemy;
	            tempEnemy.gameObject.SetActive(false);
				activeCachedObjs[tempEnemy] = false;
			}
		}	
	}
	
	/// <summary>
	/// Works in two phases: first each enemy flagged true is advanced, or queued if its Alive is
	/// false; then the queued ones are retired outside the loop over the map.
	/// </summary>
	public void updateEnemies()
	{
		
		foreach(Enemy enemyScript in activeCachedObjs.Keys)
		{
			if(enemyScript!=null)
			{
				bool alive = activeCachedObjs[enemyScript];
			
				if(alive)
				{
	                if (!enemyScript.Alive)
	                {
						// Queued in enemyToRemove instead of being changed here, since the map
						// can't be written while its keys are being enumerated.
						enemyToRemove.Add(enemyScript);
	                }else
					{
						enemyScript.UpdateObject();
					}
				}
			}
		}

		
		int n = enemyToRemove.Count;
		for(int i = 0; i < n; i++)
		{
			Enemy tempEnemy = enemyToRemove[i] as Enemy;
            tempEnemy.gameObject.SetActive(false);
			
		
			activeCachedObjs[tempEnemy]= false;
			Vector3 position = tempEnemy.gameObject.transform.position;
			
			// The coin value comes from enemyConfig.enemyItems indexed by enemy type, reached
			// through the static LevelController.enemyController; a type worth 0 coins drops no
			// coin reward.
			int coin = LevelController.enemyController.enemyConfig.enemyItems[(int)tempEnemy.Type.EnemyType].coin;
			if(coin!= 0)
			{
				LevelController.rewardController.createCoinReward(position, tempEnemy.Type.EnemyType);
			}
			
			// Stats and the kill animation happen for every retired enemy, whether or not it
			// dropped coins.
			LevelController.statsController.enemyKilled(1, tempEnemy.Type.EnemyType);
			LevelController.animationController.CreateEnemyKilledAnimation(position, tempEnemy.Type.EnemyType);
		}
		
		// Emptied so the next call does not retire and reward the same enemies again.
		enemyToRemove.Clear();
    }
	
	/// <summary>
	/// True when no tracked enemy's GameObject is active, including when nothing has been spawned
	/// yet.
	/// </summary>
	public bool enemyCleared()
	{
		
		foreach(Enemy enemyScript in activeCachedObjs.Keys)
		{
			if(enemyScript.gameObject.activeSelf)
			{
				return false;
			}
		}
		
		return true;
	}
}
