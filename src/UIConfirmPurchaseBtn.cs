/*
 * Confirms a purchase: a set cashShopItem goes to GoogleIAB by product id, otherwise a shop item
 * is bought from the server if the player's coins cover its cost.
 */
using UnityEngine;

public class UIConfirmPurchaseBtn : MonoBehaviour {

	private ShopItem _item;
	public CashShopItem cashShopItem;

	public ShopItem Item { get { return _item; } set { _item = value; } }

	void OnPress ( bool isDown ){
		if( isDown && MainController.loadingUI == null ){
			
			// cashShopItem takes precedence when both it and Item are set.
			if(cashShopItem != null){
				Debug.Log("cashShopItem " + cashShopItem.id);
				GoogleIAB.purchaseProduct(cashShopItem.id);
				MenuController.menuController.displayLoadingUI();
			}else if(Item != null && MainController.playerStats.Coin >= _item.cost){
				MainController.networkController.purchaseItem(MainController.playerStats.userId,_item.id.ToString());
				Debug.Log("confirm " + _item.desc);
				MenuController.menuController.displayLoadingUI();
			}else{
				
			}

		}
	}
}
