/*
 * Orients a piranha once toward its target: one on the right of x = 0 yaws -90 degrees and looks
 * at the target with Vector3.right as up, one on the left yaws 90 with Vector3.left. The look
 * point keeps the piranha's own z, so the turn stays in the x-y plane.
 */
using UnityEngine;

public class EnemyPiranhaAI : EnemyAI
{

    #region implemented abstract members of EnemyAI

    public override void setupRotation ()
	{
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
			// Only against a fake dessert: a piranha above it rolls 180 degrees about z first.
			if (myTransform.position.y > treasureObj.transform.position.y)
			{
				myTransform.Rotate(Vector3.forward, 180);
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
