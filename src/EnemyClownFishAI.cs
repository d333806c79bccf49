/*
 * Sets up a clown fish using the base setup and the shared face-the-target rotation. Unlike the
 * base Initialize, it does not derive calculatedSpeed or calculatedBackwardSpeed, so movement uses
 * whatever values those fields already hold.
 */
using UnityEngine;

public class EnemyClownFishAI : EnemyAI {
	override public void Initialize(float speed){
		baseSetup();
		moveSpeed = speed;
		setupRotation();
	}

	override public void setupRotation(){
		if(!targetFakeDessert){
			if(myTransform.position.x > 0){
				myTransform.Rotate(Vector3.up, -90);
				myTransform.LookAt(new Vector3(treasureTargetTransform.position.x, treasureTargetTransform.position.y, myTransform.position.z), Vector3.right);
			}else{
				myTransform.Rotate(Vector3.up, 90);
				myTransform.LookAt(new Vector3(treasureTargetTransform.position.x, treasureTargetTransform.position.y, myTransform.position.z), Vector3.left);
			}
		}else{
			// When the fallback dessert is the target, a fish starting below it is first rolled
			// 180 degrees about x, before the sideways turn and LookAt.
			if(myTransform.position.y < treasureObj.transform.position.y){
				myTransform.Rotate(Vector3.right, 180);
			}
			if(myTransform.position.x > 0){
				myTransform.Rotate(Vector3.up, -90);
				myTransform.LookAt(new Vector3(treasureTargetTransform.position.x, treasureTargetTransform.position.y, myTransform.position.z), Vector3.right);
			}else{
				myTransform.Rotate(Vector3.up, 90);
				myTransform.LookAt(new Vector3(treasureTargetTransform.position.x, treasureTargetTransform.position.y, myTransform.position.z), Vector3.left);
			}
		}
	}
}
