/*
 * Drives a boss that steps sideways and turns every two seconds, or whenever it lands exactly on x
 * = 0. Each turn reverses moveLeft and toggles moveDown, which negates the vertical part of the
 * step. A turn out of a non-moveDown leg raises spawn, which spawnFishes answers by creating four
 * minions and clearing the flag. Every second turn out of a moveDown leg teleports the boss
 * through flip. moveToTarget and randomMove differ only in the height that flip puts it at.
 */
using UnityEngine;
using System;

public class EnemyBossAI : EnemyAI {
	
	private Timer flipTimer;
	
	public bool spawn;
	private bool startAttack;
	private bool moveDown;
	private int forwardTimes;
	
	private bool changeDirection;
	
	/// <summary>
	/// Uses its own timings: a 0.3 s recoil window and a 1 s death delay. calculatedSpeed is not
	/// set, because moveForward works from moveSpeed directly.
	/// </summary>
	override public void Initialize(float speed){
		baseSetup();
		moveSpeed = speed;
		setupRotation();
		flipTimer = new Timer(2f);
		spawn = false;
		changeDirection = false;
		
		moveDown = false;
		forwardTimes = 0;
		idleTimer = new Timer(0.3f);
		killedTimer = new Timer(1f);
	}
	
	private int flipCount = 0;
	/// <summary>
	/// Toggles moveLeft, spins 260 degrees about world up, and jumps to x = -xpos when it is now
	/// moving left, or +xpos otherwise, at height ypos.
	/// </summary>
	private void flip(int xpos, int ypos){
		flipCount++;
		moveLeft = !moveLeft;
		if(moveLeft){
			if(flipCount > 1){
				myTransform.Rotate(Vector3.up, 260, Space.World);
			}else{
				myTransform.Rotate(Vector3.up, 260, Space.World);
			}
		}else{
			if(flipCount > 1){
				myTransform.Rotate(Vector3.up, -260, Space.World);
			}else{
				
				myTransform.Rotate(Vector3.up, -260, Space.World);
			}
		}
		myTransform.position = new Vector3((moveLeft)?-xpos:xpos, ypos, myTransform.position.z);
	}
	
	public void spawnFishes(){
		LevelController.enemyController.spawnEnemyAt(4, myTransform.position.x + 2, myTransform.position.y + 2);
		LevelController.enemyController.spawnEnemyAt(4, myTransform.position.x, myTransform.position.y + 1);
		
		LevelController.enemyController.spawnEnemyAt((int)Utility.EnemyType.ORANGE_PLANCO, myTransform.position.x + 1, myTransform.position.y + 2);
		LevelController.enemyController.spawnEnemyAt((int)Utility.EnemyType.ORANGE_PLANCO, myTransform.position.x, myTransform.position.y + 1);
		
		spawn = false;
	}
	
	/// <summary>
	/// Unlike the base version, the boss is not pushed back while the idle timer runs.
	/// </summary>
	override public bool gotAttacked(){
		idleTimer.updateTimer();
		if(idleTimer.getTime() > 0){
			return true;
		}else{
			idleTimer.reset(Utility.ENEMY_ATTACKED_IDLE_TIME);
			return false;
		}
	}
	
	override public void setupRotation(){
		if(myTransform.position.x < treasureTargetTransform.position.x){
			moveLeft = true;
			myTransform.Rotate(Vector3.up, 130);
		}else{
			moveLeft = false;
			myTransform.Rotate(Vector3.up, -130);
		}
		
		myTransform.Rotate(Vector3.left, 30);
	}
	
	override public void reSeekTreasure(){
		
	}
	
	override public void moveToTarget(){
		
		flipTimer.updateTimer();
		if(flipTimer.getTime() <= 0){
			changeDirection = true;
			flipTimer.reset(2);
		}
		if(changeDirection){
			changeDirection = false;
			moveLeft = !moveLeft;
			if(!moveDown){
				spawn = true;
			}else{
				forwardTimes++;
			}
			
			moveDown = !moveDown;
			
			// Starting from moveDown false, turns 2 and 4 each raise forwardTimes. So flip runs on
			// turn 4, the count resets, and the cycle repeats.
			if(forwardTimes == 2){
				flip(6, Utility.SCREEN_BOTTOM_Y + 1);
				forwardTimes = 0;
			}
		}
		moveForward();
	}
	
	public void randomMove(){
		
		flipTimer.updateTimer();
		if(flipTimer.getTime() <= 0){
			changeDirection = true;
			flipTimer.reset(2);
		}
		if(changeDirection){
			changeDirection = false;
			moveLeft = !moveLeft;
			if(!moveDown){
				spawn = true;
			}else{
				forwardTimes++;
			}
			
			moveDown = !moveDown;
			
			if(forwardTimes == 2){
				flip(6, UnityEngine.Random.Range(-5, -12));
				forwardTimes = 0;
			}
		}
		moveForward();
	}
	
	private void moveForward(){
		
		// PingPong bounces Time.time between 0 and moveSpeed × deltaTime, so the horizontal step
		// changes from frame to frame. The vertical step is forward.y scaled by moveSpeed ×
		// deltaTime.
		float value = Mathf.PingPong(Time.time, moveSpeed*Time.deltaTime);
		moveStraight = myTransform.forward * moveSpeed * Time.deltaTime;
		
		// The boss moves vertically only while it is more than one unit below the target's height;
		// above that it moves on x alone.
		if(myTransform.position.y < treasureTargetTransform.position.y - 1){
			if(moveLeft){
				if(moveDown){
					moveAmount.x = value;
					moveAmount.y = -moveStraight.y;
					myTransform.position += moveAmount;
				}else{
					moveAmount.x = value;
					moveAmount.y = moveStraight.y;
					myTransform.position += moveAmount;
				}
			}else{
				if(moveDown){
					moveAmount.x = -value;
					moveAmount.y = -moveStraight.y;
					myTransform.position += moveAmount;
				}else{
					moveAmount.x = -value;
					moveAmount.y = moveStraight.y;
					myTransform.position += moveAmount;
				}
			}
			
		}else{
			if(moveLeft){
				moveAmount.x = value;
				moveAmount.y = 0;
				myTransform.position += moveAmount;
			}else{
				moveAmount.x = -value;
				moveAmount.y = 0;
				myTransform.position += moveAmount;
			}
		}
		
		if(myTransform.position.x == 0){
			changeDirection = true;
		}
	}
	
	public bool attack(){
		return false;
	}
	
	override public bool killed(){
		killedTimer.updateTimer();
		if(killedTimer.getTime() <= 0){
			return true;
		}else{
			return false;
		}
	}
}
