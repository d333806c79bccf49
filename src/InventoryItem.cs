/*##################################################################
 * 
 *  InventoryItem: an item the player owns or has in a weapon slot
 * 
 * #################################################################
 */

public class InventoryItem 
{
	public int id;
	public int quantity;
	
	// Copied from the shop config by InventoryController when the inventory is shown
	public Utility.WeaponType weaponType;
	public int upgradeType;
	public string itemImage;
	public int itemType;
	
	public InventoryItem( int id, int quantity )
	{
		this.id	 		= id;
		this.quantity 	= quantity;
	}
}
