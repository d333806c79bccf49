/*
 * Orients a planco once toward its target, choosing yaw and LookAt up vector by the side of x = 0
 * it starts on; the look point keeps its own z so it turns only within the x-y plane.
 */
using UnityEngine;

public class EnemyPlancoAI : EnemyAI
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
			// Against a fake dessert, a planco starting below it first flips 180 degrees about x.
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
