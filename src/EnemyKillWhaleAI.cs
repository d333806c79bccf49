/*
 * A kill whale that surges along a diagonal fixed at start while keeping its z, and fades out as
 * it surges. Initialize never stores the speed it is passed.
 */
using UnityEngine;

public class EnemyKillWhaleAI : EnemyAI {
	private float upTimer;
	private bool up;

	override public void Initialize(float speed){
		baseSetup();

		setupRotation();
		upTimer = -0.5f;
		up = false;
	}

	override public void reSeekTreasure(){

	}

	override public void setupRotation(){
		myTransform.Rotate(Vector3.left, 90);
		if(myTransform.position.x > treasureTargetTransform.position.x){
			myTransform.Rotate(Vector3.forward, -135);
		}else{
			myTransform.Rotate(Vector3.forward, 135);
		}
	}

	override public void moveToTarget(){
		if(treasureTargetTransform != null){
			//up
			upTimer+=Time.deltaTime;
			// upTimer starts at -0.5 and rises with frame time. While it is below 0 the whale
			// backs off at factor 0.1. From 0 to 1 it surges at factor 0.15 and its alpha eases
			// toward 0, after which the cycle restarts.
			if(upTimer > 1f){
				upTimer = -0.5f;
				up = false;
			}else if(upTimer > 0){
				up = true;
			}

			if(up){
				Vector3 movement = myTransform.forward*upTimer*0.15f;
				myTransform.position += new Vector3(movement.x, movement.y, 0);

				//Transparency
				float v = Mathf.Lerp(renderer.material.color.a, 0, Time.deltaTime * 0.2f);
				renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, v);
			}else{
				//down
				Vector3 movement = myTransform.forward*upTimer*0.1f;
				myTransform.position += new Vector3(movement.x, movement.y, 0);
			}
		}
	}

	override public void setupFleeRotation(){

	}
}
