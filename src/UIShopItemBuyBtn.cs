/*
 * On press-down while no dialog is open, raises the static itemPurchase event for a regular shop
 * item with purchase type 0.
 */
using UnityEngine;

public class UIShopItemBuyBtn : MonoBehaviour {
		
	private ShopItem _item;
	
	public delegate void ItemPurchaseEventHandler(object sender, ShopDisplayController.ItemPurcahseEventArg e);
	 
	/// <summary>
	/// This event is separate from UICashShopItemBuyBtn's event of the same name, so a listener
	/// must subscribe to each to hear both kinds of purchase.
	/// </summary>
	public static event ItemPurchaseEventHandler itemPurchase;  
 
	public ShopItem Item { get { return _item; } set { _item = value; } }

	void OnPress ( bool isDown ){

		if( isDown && !MainController.dialogIsOn ){

			Debug.Log("press buy btn");
			
			ShopDisplayController.ItemPurcahseEventArg args = new ShopDisplayController.ItemPurcahseEventArg();
			args.ShopItem = _item;
			// Type 0 marks a regular shop item, while the cash-shop button sends 1.
			args.purchaseType = 0;
			onItemPurchase(args);
		}
	}
	
	protected virtual void onItemPurchase(ShopDisplayController.ItemPurcahseEventArg e) {
        if (itemPurchase != null)
            itemPurchase(this, e);
    }
}
