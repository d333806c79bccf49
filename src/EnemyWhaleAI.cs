/*
 * Moves a whale sideways toward the nearest treasure, rising while well below it. setupRotation
 * sets the facing side and tilt, moveToTarget steps it each frame, and a trigger tagged 8 flips
 * its direction and turns the model.
 */
using UnityEngine;

public class EnemyWhaleAI : EnemyAI
{
	/// <summary>
	/// Counts flips.
	/// </summary>
	private int flipCount;

	#region implemented abstract members of EnemyAI

	public override void Initialize (float speed)
	{
		flipCount = 0;
		baseSetup();
		moveSpeed = speed;
		// Speed 5 gives calculatedSpeed 0.05 and backward speed -0.075.
		calculatedSpeed = moveSpeed * .01f;
		calculatedBackwardSpeed = calculatedSpeed * -1.5f;
		myTransform.rotation = Quaternion.identity;
		setupRotation();
    }
	
    /// <summary>
    /// Every flip turns 240 degrees, from the 120 degree yaw of one side to that of the other:
    /// 120 - 240 gives -120, and -120 + 240 gives 120 again.
    /// </summary>
    private void flip()
    {
        moveLeft = !moveLeft;
		flipCount++;

        if (moveLeft)
        {
			if (flipCount > 1)
			myTransform.Rotate(Vector3.up, 240, Space.World);
			else
			myTransform.Rotate(Vector3.up, 240, Space.World);

        }
        else
        {
			if (flipCount > 1)
			myTransform.Rotate(Vector3.up, -240, Space.World);
			else
			myTransform.Rotate(Vector3.up, -240, Space.World);
        }
    }

	public override void setupRotation ()
	{
		// Yaws 120 degrees when starting right of the target, -120 when left, then pitches 30
		// degrees about Vector3.left in both cases.
		if (myTransform.position.x > treasureTargetTransform.position.x)
		{
			moveLeft = true;
			myTransform.Rotate(Vector3.up, 120);

		}
		else 
		{
			moveLeft = false;
			myTransform.Rotate(Vector3.up, -120);

		}
		myTransform.Rotate(Vector3.left, 30);
	}

	public override void reSeekTreasure ()
	{
		treasureObj = FindClosestTreasure();
		if (treasureObj != null)
		{
			treasureTargetTransform = treasureObj.transform;
		}
	}

	public override void moveToTarget ()
	{
		if (treasureObj != null)
		{
			// PingPong bounds the x step by moveSpeed × deltaTime; speed 3 at 0.02 s gives at most
			// 0.06.
			float translationX = Mathf.PingPong(Time.time, moveSpeed * Time.deltaTime);

			moveStraight = myTransform.forward * moveSpeed * Time.deltaTime;

			// Climbing uses the y part of the forward step: with the target at y 5, a whale at 3.5
			// rises, one at 4.2 only moves in x.
			if (myTransform.position.y < treasureTargetTransform.position.y - 1)
			{
				if (moveLeft)
				{
					moveAmount.x = translationX;
					moveAmount.y = moveStraight.y;
					myTransform.position += moveAmount;
				}
				else
				{
					moveAmount.x = -translationX;
					moveAmount.y = moveStraight.y;
					myTransform.position += moveAmount;
				}
			}
			else
			{
				if (moveLeft)
				{
					moveAmount.x = translationX;
					moveAmount.y = 0;
					myTransform.position += moveAmount;
				}
				else
				{
					moveAmount.x = -translationX;
					moveAmount.y = 0;
					myTransform.position += moveAmount;
				}
			}
		}
	}

	public override void setupFleeRotation ()
	{
		myTransform.Rotate(Vector3.left, -60);
	}

	private void OnTriggerEnter(Collider other)
	{
		// int.Parse throws on a tag that is not a number.
		int tagValue = int.Parse(other.tag);
		if (tagValue == 8)
		{
			flip();
		}
	}

	#endregion

}
