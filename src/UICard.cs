/*
 * Shows one collection card as an image button with an id label and an optional quantity label;
 * pressing it asks the collection view to show that card's model.
 */
using UnityEngine;

public class UICard : MonoBehaviour {
	public UIDragPanelContents dragPanelContents;
	
	public UIImageButton	imageBtn;
	public UISprite			image;
	public UILabel			text;
	public UILabel			qty;
 	
 	private Card				_card;
	
	public Card Card { get { return _card; } set { _card = value; } }
	
	public void setup( string spriteName ,Card card ){
		
		// A null card blanks the label but leaves the previously stored Card unchanged.
		if(card != null){
			this.Card = card;
			text.text = card.id.ToString();
		}else{
			text.text = string.Empty;
		}
		
		if(qty != null){
			// Only a positive quantity is shown: 3 becomes "x3", while 0 leaves the label empty.
			if(card != null && card.quantity > 0){
				qty.text = "x" + card.quantity.ToString();
			}else{
				qty.text = string.Empty;
			}	
		}
		
		setSprite(spriteName);
	}
	
	public void setSprite( string name ){
		imageBtn.normalSprite = name;
		imageBtn.hoverSprite = name;
		imageBtn.pressedSprite = name;
		
		image.spriteName = name;
	}
	
	void OnPress ( bool isDown ){
		
		if( isDown ){
			
			// Sprite "c0" turns the press off; any other sprite reads _card.id, so a card must
			// have been set first.
			if(image.spriteName != "c0"){
				MenuController.collectionController.showModel(_card.id);
			}
			
		}
	}
}
