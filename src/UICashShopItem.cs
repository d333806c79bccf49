/*
 * Fills one cash-shop entry with its icon, description and formatted price, and gives the same
 * CashShopItem to its buy button.
 */
using UnityEngine;

public class UICashShopItem : MonoBehaviour {

	public UIDragPanelContents		dragPanelContents;
	
	public UISprite					icon;
	public UISprite					coinIcon;
	public UISprite					bg;
	
	public UILabel					desc;
	public UILabel					cost;
	public UICashShopItemBuyBtn		buyBtn;
	public UISprite					uiBuyBtn;
	public CashShopItem				item;
	
	public void setup( string spriteName ,string desc ,CashShopItem item ){
		this.item = item;
		setSprite( spriteName );
		// setDesc reads item.formatPrice, so the item must be assigned before it runs; setup
		// stores it first.
		setDesc( desc );
		buyBtn.item = this.item;
	}
	
	public void setSprite( string name ){
		icon.spriteName = name;
	}
	
	public void setDesc( string txt){
		desc.text = txt;
		cost.text = item.formatPrice;
	}
}
