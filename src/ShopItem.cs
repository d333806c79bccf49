using UnityEngine;

public class ShopItem {

    /// <summary>
    /// Ids 11 to 14 put the item on the attack panel; ids 5 and 16 are handled as stat upgrades
    /// when bought.
    /// </summary>
    public int id; 			// global itemId
    public int itemType; 	// type to use (e.g "consumable ","permanent")
    public int upgradeType; // id to use with “pall” for incraesing player parameters. see this Utility.getShopStat
    public string itemImage;
    public int cost;
    /// <summary>
    /// Set equal to cost in the constructor.
    /// </summary>
    public int originalPrice; //used to dertemine the original price of an upgradable item
    public bool Purchased;
    public string desc;
    public int level; // used to determine th level of an upgradable item
    public Utility.WeaponType weaponType;
    /// <summary>
    /// A value of 1 means the price is shown in coins; any other value shows cash.
    /// </summary>
    public int moneyType;
    public string name;
	
	
    public ShopItem(int id, int itemType, string desc, string itemImage, int cost, bool purchased, Utility.WeaponType type, int upgradeType, int level,int moneyType, string name)
    {
        this.id = id;
        this.itemType = itemType;
        this.itemImage = itemImage;
        this.cost = cost;
        this.Purchased = purchased;
        this.weaponType = type;
        this.desc = desc;
        this.upgradeType = upgradeType;
        this.originalPrice = cost;
        this.level = level;
        this.moneyType = moneyType;
        this.name = name;
    }
	
	
	

}
