/*
 * Fills one reward row: the icon sprite by name, the quantity as X plus the number, and Day plus
 * the day number.
 */
using UnityEngine;

public class UIRewardItem : MonoBehaviour {

	public UISprite icon;
	public UISprite bg;
	public UILabel day;
	public UILabel quantity;
	public UISprite mikHead;
		
	public void setup(string name, int quantity, int day) {
		this.quantity.text = "X" + quantity.ToString();
		this.icon.spriteName = name;
		this.day.text = "Day " + day.ToString();
	}
	
	
}
