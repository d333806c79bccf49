using UnityEngine;

/// <summary>
/// A fixed pool of inactive copies of one prefab. Copies are handed out in turn, so once every
/// copy has been used the oldest one is taken again, whether or not it is still in play.
/// </summary>
public class DynamicObjectCache {
	
	private GameObject[] objects;
	private int next;
	
	public DynamicObjectCache(int size, GameObject prefab, Quaternion rotation){
		objects = new GameObject[size];
		for(int i = 0; i < size; i++){
			objects[i] = Object.Instantiate(prefab, prefab.transform.position, rotation) as GameObject;
			objects[i].SetActive(false);
		}
		next = 0;
	}
	
	/// <summary>
	/// The caller positions and activates the object it gets.
	/// </summary>
	public GameObject getNextObjectInCache(){
		GameObject obj = objects[next];
		next = (next + 1) % objects.Length;
		return obj;
	}
}
