/*
 * Prepares a squid: Initialize runs the base setup, stores the speed in moveSpeed and then orients
 * it once.
 */
using UnityEngine;

public class EnemySquidAI : EnemyAI
{
    #region implemented abstract members of EnemyAI

    public override void Initialize (float speed)
	{
		baseSetup();
		moveSpeed = speed;
		setupRotation();
    }

	public override void setupRotation ()
	{
		// A squid right of x = 0 yaws -90 degrees and looks at the target with Vector3.right as
		// up, one on the left yaws 90 with Vector3.left; the look point keeps its own z.
		if (!targetFakeDessert)
		{
			if (myTransform.position.x > 0)
			{
				myTransform.Rotate(Vector3.up, -90);
				myTransform.LookAt(new Vector3(treasureTargetTransform.position.x, treasureTargetTransform.position.y, myTransform.position.z), Vector3.right);
			}
			else 
			{
				myTransform.Rotate(Vector3.up, 90);
				myTransform.LookAt(new Vector3(treasureTargetTransform.position.x, treasureTargetTransform.position.y, myTransform.position.z), Vector3.left);
			}
		}
		else
		{
			// Only with a fake dessert target: a squid below it flips 180 degrees about x first.
			if (myTransform.position.y < treasureObj.transform.position.y)
			{
				myTransform.Rotate(Vector3.right, 180);
			}
			
			if (myTransform.position.x > 0)
			{
				myTransform.Rotate(Vector3.up, -90);
				myTransform.LookAt(new Vector3(treasureTargetTransform.position.x, treasureTargetTransform.position.y, myTransform.position.z), Vector3.right);
			}
			else 
			{
				myTransform.Rotate(Vector3.up, 90);
				myTransform.LookAt(new Vector3(treasureTargetTransform.position.x, treasureTargetTransform.position.y, myTransform.position.z), Vector3.left);
			}
		}
	}

	#endregion
}
