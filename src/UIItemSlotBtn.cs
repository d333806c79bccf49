/*
 * Weapon-slot button whose behaviour depends on the scene: in the Game scene it uses the slotted
 * item once, locks the slot and reports the use to the server; elsewhere it unequips the item and
 * shows the empty sprite.
 */
using UnityEngine;

public class UIItemSlotBtn : MonoBehaviour {

	public int weaponSlotIndex;
	
	public InventoryItem item;
	
	public UIImageButton imageBtn;
	
	public UISprite background;
	
	public bool used;

	public void setup( InventoryItem item ,string spriteName ,int weaponSlotIndex ){
		this.item = item;
		setSprite(spriteName);
		this.weaponSlotIndex = weaponSlotIndex;
		// Clearing used lets the slot be used again after it is set up anew.
		this.used = false; 
	}

	public void setSprite( string name ){
		imageBtn.normalSprite = name;
		imageBtn.hoverSprite = name;
		imageBtn.pressedSprite = name;
		background.spriteName = name;
	}

	void OnPress ( bool isDown ){
		if( isDown ){
			useItem();
		}
	}
	
	public void useItem(){
		if(Application.loadedLevel == (int)Utility.SCENE.Game){
			
			// An item id of 0 counts as empty, and used blocks a second use in the same setup.
			if(!used && item != null && item.id != 0){
				LevelController.player.useItem(item.weaponType,weaponSlotIndex);
				setSprite("lockedBubble");
				used = true;
				
				// item is still held after the slot reset, so its id can be sent to the server
				// next.
				MainController.playerStats.resetItemSlot(weaponSlotIndex);
				
				MainController.networkController.inGameUseItem(MainController.playerStats.userId,MainController.playerStats.playId,item.id, weaponSlotIndex);
			}else{
				// do nothing
			}
		}else{
			if(item != null){
				MainController.playerStats.unEquipItem(item, weaponSlotIndex);
				setSprite("s00");
				item = null;
			}
		}
	}
}
