/*
 * Moves a sea star sideways along x toward the nearest treasure. setupRotation picks the direction
 * from which side of the target it starts on, moveToTarget steps it each frame, and a trigger
 * tagged 8 reverses direction and yaws the model. gotAttacked times the hit pause with idleTimer.
 */
using UnityEngine;

public class EnemySeaStarAI : EnemyAI
{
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

    private void flip()
    {
        moveLeft = !moveLeft;
		flipCount++;

        if (moveLeft)
        {
			// The first flip turns 140 degrees, later ones 280.
			if (flipCount > 1)
			myTransform.Rotate(Vector3.up, 280, Space.World);
			else
			myTransform.Rotate(Vector3.up, 140, Space.World);

        }
        else
        {
			if (flipCount > 1)
			myTransform.Rotate(Vector3.up, -280, Space.World);
			else
			myTransform.Rotate(Vector3.up, -140, Space.World);
        }
    }

	public override void setupRotation ()
	{
		if (myTransform.position.x > treasureTargetTransform.position.x)
		{
			moveLeft = true;
		}
		else 
		{
			moveLeft = false;
		}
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
			// PingPong keeps the step between 0 and moveSpeed × deltaTime: speed 3 at 0.02 s per
			// frame gives at most 0.06.
			float translationX = Mathf.PingPong(Time.time, moveSpeed * Time.deltaTime);

			if (moveLeft)
			{
				myTransform.position += new Vector3(translationX, 0, 0);
			}
			else
			{
				myTransform.position += new Vector3(-translationX, 0, 0);
			}
		}
	}

	public override void setupFleeRotation ()
	{
		myTransform.Rotate(Vector3.left, -60);
	}

	private void OnTriggerEnter(Collider other)
	{
		int tagValue = int.Parse(other.tag);
		if (tagValue == 8)
		{
			flip();
		}
	}

	/// <summary>
	/// True while the pause runs; when it ends the timer is reset for the next hit and false tells
	/// Enemy to leave Attacked.
	/// </summary>
	public override bool gotAttacked ()
	{
		idleTimer.updateTimer();
		if (idleTimer.getTime() > 0.0f)
		{
			return true;
		}
		else
		{
			idleTimer.reset(Utility.ENEMY_ATTACKED_IDLE_TIME);
			return false;
		}
	}

    #endregion

}
