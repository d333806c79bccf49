/*
 * An eel that slides only along x, whatever its target's height. setupRotation sets moveLeft from
 * which side of the target it starts on. Entering a trigger whose tag parses to 8 toggles that
 * flag and turns the eel 180 degrees about world up.
 */
using UnityEngine;

public class EnemyEelAI : EnemyAI {
	override public void Initialize(float speed){
		baseSetup();
		moveSpeed = speed;
		calculatedSpeed = moveSpeed * 0.01f;
		calculatedBackwardSpeed = calculatedSpeed * -1.5f;
		setupRotation();
	}

	private void flip(){
		moveLeft = !moveLeft;
		transform.Rotate(Vector3.up, 180, Space.World);
	}

	override public void setupRotation(){
		if(myTransform.position.x > treasureTargetTransform.position.x){
			moveLeft = true;
			myTransform.Rotate(Vector3.up, 90);
		}else{
			moveLeft = false;
			myTransform.Rotate(Vector3.up, -90);
		}
	}

	override public void reSeekTreasure(){
		treasureObj = FindClosestTreasure();
		if(treasureObj != null){
			treasureTargetTransform = treasureObj.transform;
		}
	}

	override public void moveToTarget(){
		if(treasureObj != null){
			// PingPong bounces Time.time between 0 and calculatedSpeed, so each step varies from 0
			// up to that cap; at speed 5 the cap is 0.05.
			float value = Mathf.PingPong(Time.time, calculatedSpeed);
			
			if(moveLeft){
				myTransform.position += new Vector3(value, 0, 0);
			}else{
				myTransform.position += new Vector3(-value, 0, 0);
			}
		}
	}

	override public void setupFleeRotation(){
		myTransform.Rotate(Vector3.left, -60);
	}

	private void OnTriggerEnter(Collider other){
		int tagValue = int.Parse(other.tag);
		
		if(tagValue == 8){
			flip();
		}
	}

	override public bool gotAttacked(){
		idleTimer.updateTimer();
		if(idleTimer.getTime() > 0){
			return true;
		}else{
			idleTimer.reset(Utility.ENEMY_ATTACKED_IDLE_TIME);
			return false;
		}
	}
}
