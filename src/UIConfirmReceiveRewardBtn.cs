/*
 * On press-down with no loading UI, shows the loading UI and asks the server to receive this
 * message for the player.
 */
using UnityEngine;

public class UIConfirmReceiveRewardBtn : MonoBehaviour {
	
	public Message message;
	
	void OnPress(bool isDown){
		if(isDown && MainController.loadingUI == null ){
			
			MenuController.menuController.displayLoadingUI();
			MainController.networkController.receiveMsg(MainController.playerStats.userId, message.id); 
		}
	}
}
