/*
 * Moves a fish enemy toward the nearest active treasure. Initialize runs baseSetup, which creates
 * the two timers, caches the transform and start position and picks a target. It then derives the
 * per-step speeds and lets setupRotation orient the fish. After that the caller invokes
 * moveToTarget, gotAttacked and killed repeatedly, and subclasses override these virtual hooks
 * while reusing baseSetup.
 */
using UnityEngine;
using SimpleJSON;

public class EnemyAI : MonoBehaviour {

	public GameObject treasureObj;
	public float moveSpeed;
	protected int rotationSpeed;
	public int maxDistance;
	protected Transform myTransform;
	public Transform treasureTargetTransform;
	protected Vector3 initalPositon;
	
	protected Timer idleTimer;
	protected Timer killedTimer;
	
	protected bool moveLeft;
	protected Vector3 moveStraight;
	
	protected bool targetFakeDessert;

	protected Vector3 moveAmount;

	//MoveSpeed, calculating once to be light; Enemy.updateSpeed scales it with moveSpeed
	public float calculatedSpeed;
	protected float calculatedBackwardSpeed;

	bool slowedDown;

	virtual public void Initialize(float speed){
		baseSetup();

		moveSpeed = speed;

		// For example, speed 5 gives a forward step of 0.1 and a recoil step of 0.1 × -1.8 =
		// -0.18.
		calculatedSpeed = moveSpeed * 0.02f;
		calculatedBackwardSpeed = calculatedSpeed * -1.8f;
		setupRotation();
		slowedDown = false;
	}

	/// <summary>
	/// The flag stops repeat calls from stacking: at speed 5 the step drops once from 0.1 to 0.08,
	/// and the backward speed is left as it was.
	/// </summary>
	public void slowDown(){
		if(!slowedDown){
			calculatedSpeed = (moveSpeed - 1) * 0.02f;
			slowedDown = true;
		}
	}

	protected void baseSetup(){
		idleTimer = new Timer(Utility.ENEMY_ATTACKED_IDLE_TIME);
		killedTimer = new Timer(0.1f);
		myTransform = transform;
		initalPositon = myTransform.position;
		
		treasureObj = FindClosestTreasure();
		if(treasureObj != null){
			treasureTargetTransform = treasureObj.transform;
		}
		
		moveAmount = new Vector3(0,0,0);
		
	}
	
	virtual public void reSeekTreasure(){
		treasureObj = FindClosestTreasure();
		if(treasureObj != null && treasureObj.activeSelf){
			treasureTargetTransform = treasureObj.transform;
			if(treasureTargetTransform.position.y - myTransform.position.y > 1){
				setupRotation();
			}else{
				setupRotation();
			}
		}
	}
	
	virtual public void setupRotation(){
	}
	
	virtual public void moveToTarget(){
		if(treasureTargetTransform != null){
			myTransform.position += moveStraight = myTransform.forward*calculatedSpeed;
		}
	}
	
	/// <summary>
	/// While the idle timer runs, the fish is pushed backward and true is returned. Once the timer
	/// runs out it is re-armed for the next hit and false is returned.
	/// </summary>
	virtual public bool gotAttacked(){
		idleTimer.updateTimer();
		if(idleTimer.getTime() > 0){
			myTransform.position += myTransform.forward*calculatedBackwardSpeed;
			return true;
		}else{
			idleTimer.reset(Utility.ENEMY_ATTACKED_IDLE_TIME);
			return false;
		}
	}
	
	virtual public bool killed(){
		killedTimer.updateTimer();
		if(killedTimer.getTime() <= 0){
			return true;
		}else{
			return false;
		}
	}
	
	virtual public void setupFleeRotation(){
		// Faces the start position mirrored across x = 0. Slerp clamps the factor 20 to 1, so the
		// turn happens at once.
		Vector3 fleeTarget = new Vector3(initalPositon.x * -1, initalPositon.y, initalPositon.z);
		myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(fleeTarget - myTransform.position), 20f);
	}
	
	
	/// <summary>
	/// Keeps the active treasure nearest in the x-y plane. If there is none, it falls back to the
	/// active object with a FakeDessert component, or else returns null. targetFakeDessert records
	/// which case won and is left unchanged when null is returned.
	/// </summary>
	public GameObject FindClosestTreasure() {
		Treasure[] gos;
		gos = LevelController.treasureController.treasures;
		GameObject closest = null;
		float distance = Mathf.Infinity;
		foreach (Treasure go in gos) {
			if(go.gameObject.activeSelf){
				float curDistance = this.distance(go.myTransform.position, myTransform.position);
				if (curDistance < distance) {
					closest = go.gameObject;
					distance = curDistance;
				}
			}
		}
		
		if(closest == null){
			GameObject fakeDessert = LevelController.treasureController.fakeDessert;
			if(fakeDessert.activeSelf){
				FakeDessert fakeDessertScript = fakeDessert.GetComponent<FakeDessert>();
				if(fakeDessertScript != null){
					closest = fakeDessert;
					targetFakeDessert = true;
				}
			}
		}else{
			targetFakeDessert = false;
		}
		
		return closest;
	}
	/// <summary>
	/// Ignores z; for example, (3,4,9) and (0,0,0) are 5 apart.
	/// </summary>
	public float distance(Vector3 v1, Vector3 v2) {
		float x = v1.x - v2.x
			, y = v1.y - v2.y;
		return Mathf.Sqrt(y * y + x * x);
	}
}
