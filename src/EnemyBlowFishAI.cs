/*
 * A blowfish that drifts in bursts along a diagonal fixed once at start, and that ignores
 * reSeekTreasure.
 */
using UnityEngine;

public class EnemyBlowFishAI : EnemyAI {
	private float upTimer;
	private bool up;

	override public void Initialize(float speed){
		baseSetup();
		moveSpeed = speed;

		calculatedSpeed = moveSpeed * 0.015f;
		setupRotation();

		upTimer = 0.6f;
		up = false;
	}

	override public void reSeekTreasure(){

	}

	override public void setupRotation(){
		myTransform.Rotate(Vector3.left, 90);

		if(myTransform.position.x > treasureTargetTransform.position.x){
			myTransform.Rotate(Vector3.forward, 135);
		}else{
			myTransform.Rotate(Vector3.forward, -135);
		}
	}

	/// <summary>
	/// upTimer starts at 0.6 and grows by the frame time. Past 1.7 it drops to -0.5, and while it
	/// is negative the step forward × upTimer × 0.1 carries the fish backward. Once it is positive
	/// again the fish moves forward, faster as the timer rises.
	/// </summary>
	override public void moveToTarget(){
		if(treasureTargetTransform != null){
			upTimer+=Time.deltaTime;
			if(upTimer > 1.7f){
				upTimer = -0.5f;
				up = false;
			}else if(upTimer > 0){
				up = true;
			}

			if(up){
				myTransform.position += myTransform.forward*upTimer*calculatedSpeed;
			}else{
				myTransform.position += myTransform.forward*upTimer*0.1f;
			}
		}
	}
}
