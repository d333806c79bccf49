/*
 * Keeps a seahorse in place but bobs it along its forward axis; reSeekTreasure does nothing, so
 * the target never changes, and Initialize ignores the speed.
 */
using UnityEngine;

public class EnemySeahorseAI : EnemyAI
{
	private float upTimer;
	private bool up;

    #region implemented abstract members of EnemyAI

    public override void Initialize (float speed)
	{
		baseSetup();
		setupRotation();
		upTimer = .6f;
		up = false;
    }

	//not used for static enemies
	public override void reSeekTreasure ()
	{
	}

	public override void setupRotation ()
	{
		myTransform.Rotate(Vector3.left, 90);

		if (myTransform.position.x > treasureTargetTransform.position.x)
		{
			myTransform.Rotate(Vector3.forward, 135);
		}
		else 
		{
			myTransform.Rotate(Vector3.forward, -135);
		}
	}

	public override void moveToTarget ()
	{
		if (treasureTargetTransform != null)
		{
			// upTimer starts at 0.6, climbs by frame time and drops to -0.5 past 1.7; while
			// negative the step points backward, e.g. -0.5 × 0.1 = -0.05 times forward.
			upTimer += Time.deltaTime;

			if (upTimer > 1.7f)
			{
				upTimer = -.5f;
				up = false;
			}
			else if (upTimer > 0.0f)
			{
				up = true;
			}
			
			if (up)
			{
				moveStraight = myTransform.forward * (upTimer) * 0.15f;
				myTransform.position += moveStraight;
			}
			else
			{
				moveStraight = myTransform.forward * (upTimer) * 0.1f;
				myTransform.position += moveStraight;
			}
		}
	}

	public override void setupFleeRotation ()
	{
	}

    #endregion

}
