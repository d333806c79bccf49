/*
 * Shows one shop entry's icon, description, cost and name, and hands its ShopItem to the buy
 * button.
 */
using UnityEngine;

public class UIShopItem : MonoBehaviour {
	public UIDragPanelContents dragPanelContents;
	public UISprite icon;
	public UISprite coinIcon;
	public UISprite cashIcon;
	public UISprite bg;
	public UILabel desc;
	public UILabel cost;
	public UILabel name;
	public UIShopItemBuyBtn buyBtn;
	public UISprite uiBuyBtn;
	private ShopItem _item;
		
	public ShopItem Item {  
   		get{ return _item;}
    	set{ _item = value;}
	}
		
	
	public void setup(string spriteName, string desc, ShopItem item) {
		this.Item = item;
		this.setSprite(spriteName);
		this.setDesc(desc);
		this.buyBtn.Item = Item;
		this.name.text = item.name;
	}
	
	public void setSprite(string name) {
		this.icon.spriteName = name;
	}

	/// <summary>
	/// This also fills the cost label from the stored item, so Item must be set before it runs;
	/// setup sets Item first for this reason.
	/// </summary>
	public void setDesc(string txt) {
		this.desc.text = txt;
		this.cost.text = _item.cost.ToString();
	}
	
}
