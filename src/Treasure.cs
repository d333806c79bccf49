using UnityEngine;

/// <summary>
/// A dessert jar the fish swim to. Its attack-range child (tag 4) is where fish stop and bite.
/// </summary>
public class Treasure : MonoBehaviour {
	
	public Transform myTransform;
	
	public void initialize(){
		myTransform = transform;
		gameObject.SetActive(true);
	}
}
