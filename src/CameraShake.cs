/*
 * shake() stores the current position as a center; each physics step then places the object at a
 * random point within a shrinking radius around it.
 */
using UnityEngine;
/**
 * for cake hitting effect
 */
public class CameraShake : MonoBehaviour {
  
  private Vector3 originPosition;
  private float shake_decay;
  private float shake_intensity;
	private Transform myTransform;
	
	void Awake(){
		myTransform = transform;
	}
  
  void FixedUpdate(){
    if(shake_intensity > 0){
      myTransform.position = originPosition + Random.insideUnitSphere * shake_intensity;
      // Starting at 0.2 and falling by 0.006, the offset lasts 34 physics steps.
      shake_intensity -= shake_decay;
    }
  }
  
  public void shake(){
    originPosition = myTransform.position;
    shake_intensity = 0.2f;
    shake_decay = 0.006f;
  }

}
