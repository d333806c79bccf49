/*
 * Fills one message row: the icon sprite, a quantity label written as X plus the message's qty,
 * and a name label; it also hands the message to the claim button.
 */
using UnityEngine;

public class UIMessageItem : MonoBehaviour {
	public UISprite icon;
	public UISprite bg;
	public UILabel desc;
	public UILabel name;
	public UISprite uiBtn;
	public UIClaimRewardBtn uiClaimBtn;
	public Message message;
	
	public void setup(string spriteName, string name, Message message) {
		this.message = message;
		this.icon.spriteName = spriteName;
		this.uiClaimBtn.message = message;
		this.desc.text = "X" + message.qty.ToString();
		this.name.text = name;
	}
	
}
