/*
 * On press-down while no dialog is open, raises the static itemPurchase event with this button's
 * cash-shop item and purchase type 1.
 */
using UnityEngine;

public class UICashShopItemBuyBtn : MonoBehaviour {
		
	public CashShopItem item;
	public delegate void ItemPurchaseEventHandler(object sender, ShopDisplayController.ItemPurcahseEventArg e);
	 
	/// <summary>
	/// Static, so one subscription receives presses from every instance; the sender argument tells
	/// them apart.
	/// </summary>
	public static event ItemPurchaseEventHandler itemPurchase;  
 
	void OnPress ( bool isDown ){

		if( isDown && !MainController.dialogIsOn ){
			ShopDisplayController.ItemPurcahseEventArg args = new ShopDisplayController.ItemPurcahseEventArg();
			args.cashShopItem = item;
			args.purchaseType = 1;
			onItemPurchase(args);
		}
	}
	
	protected virtual void onItemPurchase(ShopDisplayController.ItemPurcahseEventArg e) {
        // With no subscribers the press does nothing.
        if (itemPurchase != null)
            itemPurchase(this, e);
    }
}
