/*
 * Turns a shark at setup to face its target in the x-y plane: right of x = 0 it yaws -90 degrees
 * and looks with Vector3.right as up, otherwise it yaws 90 with Vector3.left, keeping its own z in
 * the look point.
 */
using UnityEngine;

public class EnemySharkAI : EnemyAI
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
			// With a fake dessert as target, a shark below it is flipped 180 degrees about x
			// before the turn.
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
