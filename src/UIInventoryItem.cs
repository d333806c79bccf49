/*
 * One inventory entry: shows the item's image and a given quantity, and on press-down with no
 * dialog open it equips type-1 items or asks for confirmation before using type-0 items.
 */
using UnityEngine;

public class UIInventoryItem : MonoBehaviour {
	
	public UIDragPanelContents		dragPanelContents;
	
	public UIImageButton 			iconBtn;
	
	public UISprite 				icon;
	
	public UISprite					bg;
	
	public UILabel					quantity;
	
	public InventoryItem 			item;
	
	public void setup(int quantity ,InventoryItem item){
		this.item = item;
		setSprite( item.itemImage);
		// The shown count comes from the argument, not from the item.
		this.quantity.text = quantity.ToString();
	}
	
	public void setSprite( string name ){
		iconBtn.normalSprite = name;
		iconBtn.hoverSprite = name;
		iconBtn.pressedSprite = name;
		icon.spriteName = name;
	}
	
	void OnPress ( bool isDown ){
		if( item != null && isDown && !MainController.dialogIsOn ){
			
			// Any item type other than 0 or 1 ignores the press.
			if( item.itemType == 1 ){
				
				// equip
				MainController.playerStats.equipItem(item);
				
			}else if(item.itemType == 0){
				
				// confirm item use
				MenuController.inventoryController.showConfirmDialog(item);
				
			}
			
		}
	}
}
