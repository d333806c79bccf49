/*
 * On press-down with no loading UI, shows loading and sends a use request for this inventory item.
 */
using UnityEngine;

public class UIConfirmUseItemBtn : MonoBehaviour {

	public InventoryItem item;
	
	void OnPress ( bool isDown ){
		if( isDown && MainController.loadingUI == null){
			MenuController.menuController.displayLoadingUI();
			
			MainController.networkController.useItem(MainController.playerStats.userId,item.id);
		}
	}
}
