/*
 * On press-down while no dialog is open, raises the static rewardClaim event carrying this
 * button's message.
 */
using UnityEngine;

public class UIClaimRewardBtn : MonoBehaviour {

	public Message message;
	
	public delegate void RewardClaimEventHandler(object sender, MessageController.RewardClaimEventArg e);
	public static event RewardClaimEventHandler rewardClaim;  
	
	void OnPress ( bool isDown ){
		// Logs on both press and release; the second log appears only when the claim is raised.
		Debug.Log("press claim reward btn");
		if( isDown && !MainController.dialogIsOn){
			Debug.Log("press claim reward btn");
			
			MessageController.RewardClaimEventArg args = new MessageController.RewardClaimEventArg();
			args.message = message;
			onRewardClaim(args);
		}
	}
	
	protected virtual void onRewardClaim(MessageController.RewardClaimEventArg e) {
        // Static event shared by all instances; with no subscribers nothing happens.
        if (rewardClaim != null)
            rewardClaim(this, e);
    }
}
