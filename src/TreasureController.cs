/*
 * Spawns one treasure jar per spawn point and keeps both its Treasure script and its GameObject.
 * The jars can be shown or hidden together. Destroying a jar increments a loss count.
 */
using UnityEngine;
using System.Collections;


public class TreasureController : MonoBehaviour {
	
	public GameObject treasurePrefab;
	
	public Transform[] treasureSpawnPoints;
	
	// this are the scripts attached to the prefabs 
	public Treasure[] treasures;
	
	// each item is for renewing catchObj of each treasure script
	public ArrayList treasuresObj;
	
	// objects to be removed
	public ArrayList treasuresToRemove;
	
	/// <summary>
	/// Counts the jars passed to destroyTreasure.
	/// </summary>
	private int treasuresLost;
	
	// the fake Dessert prefab
	public GameObject fakeDessert;
	
	public void Initialize(){
		int len = treasureSpawnPoints.Length;
		treasures = new Treasure[len];
		treasuresObj = new ArrayList();
		treasuresToRemove = new ArrayList();
		
		for(int i = 0; i < len; i++){
			// treasures[i] belongs to spawn point i, because Initialize sizes the array to the
			// number of spawn points.
			spawnTreasure(treasureSpawnPoints[i].position, i);
		}
	}
	
	public void spawnTreasure(Vector3 position, int index){
		GameObject treasureJar = Instantiate(treasurePrefab, position, Quaternion.identity) as GameObject;
		treasuresObj.Add(treasureJar);
		
		Treasure treasure = treasureJar.GetComponent<Treasure>(); 
		treasures[index] = treasure;
		
		treasure.initialize();
	}
	
	public void destroyTreasure(GameObject objectToDestroy){
		// This counts any object passed in, whether or not it is a treasure jar.
		treasuresLost++;
		Destroy(objectToDestroy);
	}
	
	public void updateTreasures(){
	}
	
	public void activeTreasures(bool active){
		int len = treasuresObj.Count;
		for(int i = 0; i < len; i++){
			GameObject jar = treasuresObj[i] as GameObject;
			// Unity's equality treats destroyed objects as null, so jars removed by
			// destroyTreasure are skipped here.
			if(jar != null){
				jar.SetActive(active);
			}
		}
	}
	
	public void clearTreasures(){
		
	}
}
