/*
 * Defines shop catalogs: top-up items for two currencies and the in-game item catalog.
 * CashShopConfig and CoinShopConfig either read XML text assets from Resources, taking the
 * attributes of each data node under root>0>data, or wrap a list of store SKU records.
 * CashShopItem holds one entry and, for store records, derives its image key from the product id.
 * ShopConfig turns a SimpleJSON array into a Hashtable of ShopItem objects keyed by id. Integer
 * fields go through int.Parse, so a non-numeric value throws and ends the constructor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using Holoville.HOTween;

/// <summary>
/// Config of Cash shop item 
/// </summary>
public class CashShopConfig {
    /// <summary>
    /// Both lists are non-null after either constructor, even when no data is found.
    /// </summary>
    public List<CashShopItem> cashShopItems;
    public List<CashShopItem> coinShopItems;
    public CashShopConfig()
    {
        cashShopItems = new List<CashShopItem>();
        //Read xml config of Cash shop item 
        TextAsset topupData = Resources.Load("topupCash", typeof(TextAsset)) as TextAsset;
        // A missing topupCash asset only logs and leaves cashShopItems empty; the coin list is
        // still loaded below.
        if (topupData == null)
        {
            Debug.Log("can't file topup.xml");
        }
        else
        {
            XMLParser cashParser = new XMLParser();
            XMLNode rootNode = cashParser.Parse(topupData.text);

            // Each data node under the first root element yields one item from its id, money,
            // cash, desc and img attributes.
            XMLNodeList nodeList = rootNode.GetNodeList("root>0>data");
        
            int j = 0;
            foreach (XMLNode node in nodeList)
            {
                string id = node.GetValue("@id");
                int money = int.Parse(node.GetValue("@money"));
                int cash = int.Parse(node.GetValue("@cash"));
                string desc = node.GetValue("@desc");
                string img = node.GetValue("@img");

           
                //Adding Cash shop item to the inv
                cashShopItems.Add(new CashShopItem(id, money, cash, desc, img));
                j++;

            }
        }

        coinShopItems = new List<CashShopItem>();

        // Without a topupCoin asset the constructor returns with coinShopItems empty.
        TextAsset topupCoinData = Resources.Load("topupCoin", typeof(TextAsset)) as TextAsset;
        if (topupCoinData == null)
            {               
                return;
            }
            XMLParser coinParser = new XMLParser();
            XMLNode coinRootNode = coinParser.Parse(topupCoinData.text);

            XMLNodeList coinNodeList = coinRootNode.GetNodeList("root>0>data");

            int x = 0;
            foreach (XMLNode node in coinNodeList)
            {
                string id = node.GetValue("@id");
                int money = int.Parse(node.GetValue("@money"));
                // Coin entries read the coin attribute into the cash field, so cash holds the
                // granted amount in both lists.
                int cash = int.Parse(node.GetValue("@coin"));
                string desc = node.GetValue("@desc");
                string img = node.GetValue("@img");


                //Adding Cash shop item to the inv
                coinShopItems.Add(new CashShopItem(id, money, cash, desc, img));
                x++;

            }

    }


    /// <summary>
    /// Splits store SKUs by exact product id: the five listed coin ids go to coinShopItems and
    /// every other id goes to cashShopItems, then each record is logged.
    /// </summary>
    public CashShopConfig(List<GoogleSkuInfo> purchases)
    {
        coinShopItems = new List<CashShopItem>();
        cashShopItems = new List<CashShopItem>();

        foreach (GoogleSkuInfo p in purchases)
        {            
            if (p.productId == "mik.coin_01" 
            || p.productId == "mik.coin_02"
            || p.productId == "mik.coin_03"
            || p.productId == "mik.coin_04"
            || p.productId == "mik.coin_05")
            {
                // The four-argument constructor fills title, price text and description, and
                // setupImg picks the image key.
                coinShopItems.Add(new CashShopItem(p.productId, p.title, p.price, p.description));

            }
            else
            {
                cashShopItems.Add(new CashShopItem(p.productId, p.title, p.price, p.description));
            }
            
        }


        foreach (GoogleSkuInfo p in purchases)
        {
            Debug.Log(p.ToString() + "\n");
        }

    }

}



/// <summary>
/// config of item in shop
/// </summary>
public class CashShopItem
{
    public string id;
    
    public int cash;
    public string desc;
    public string img;
    public string title;
    public string formatPrice;
    public string currencyCode;
    

    /// <summary>
    /// The XML form stores the money amount as text in formatPrice and takes img directly; title
    /// and currencyCode stay null.
    /// </summary>
    public CashShopItem(string id, int money, int cash, string desc, string img)
    {

        this.id = id;
        this.formatPrice = money.ToString();
        this.cash = cash;
        this.desc = desc;
        this.img = img;
    }


    public CashShopItem(string id, string title, string formatPrice, string desc, string currencyCode)
    {

        this.id = id;
        this.title = title;
        this.formatPrice = formatPrice;
        this.desc = desc;
        this.currencyCode = currencyCode;
        setupImg(id);
    }

    public CashShopItem(string id, string title, string formatPrice, string desc)
    {

        this.id = id;
        this.title = title;
        this.formatPrice = formatPrice;
        this.desc = desc;
        setupImg(id);
    }

    /// <summary>
    /// Maps ten known product ids to image keys, for example "mik.coin_03" to "coin3"; any other id
    /// leaves img unchanged, which is null for a new object.
    /// </summary>
    private void setupImg(string id)
    {
        if (id == "mik.cash_01")
        {
            img = "l1";
        }

        if (id == "mik.cash_02")
        {
            img = "l2";
        }

        if (id == "mik.cash_03")
        {
            img = "l3";
        }

        if (id == "mik.cash_04")
        {
            img = "l4";
        }

        if (id == "mik.cash_05")
        {
            img = "l5";
        }

        if (id == "mik.coin_01")
        {
            img = "coin1";
        }

        if (id == "mik.coin_02")
        {
            img = "coin2";
        }

        if (id == "mik.coin_03")
        {
            img = "coin3";
        }

        if (id == "mik.coin_04")
        {
            img = "coin4";
        }

        if (id == "mik.coin_05")
        {
            img = "coin5";
        }
    
    }
}


/// <summary>
/// Loads only the topupCoin XML, the same way as the coin half of CashShopConfig, into a single
/// list.
/// </summary>
public class CoinShopConfig
{
    public List<CashShopItem> shopItems;
   
    public CoinShopConfig()
    {
        shopItems = new List<CashShopItem>();
        //Read xml config of Cash shop item 
        TextAsset topupData = Resources.Load("topupCoin", typeof(TextAsset)) as TextAsset;
        if (topupData == null)
        {            
            // A missing asset leaves shopItems empty.
            return;
        }
        XMLParser parser = new XMLParser();
        XMLNode rootNode = parser.Parse(topupData.text);

        XMLNodeList nodeList = rootNode.GetNodeList("root>0>data");
        
        int j = 0;
        foreach (XMLNode node in nodeList)
        {
            string id = node.GetValue("@id");
            int money = int.Parse(node.GetValue("@money"));
            int coin = int.Parse(node.GetValue("@coin"));
            string desc = node.GetValue("@desc");
            string img = node.GetValue("@img");


            //Adding Cash shop item to the inv
            shopItems.Add(new CashShopItem(id, money, coin, desc, img));
            j++;

        }


        
    }


    /// <summary>
    /// Puts every SKU into shopItems with no filtering by id, then logs each record.
    /// </summary>
    public CoinShopConfig(List<GoogleSkuInfo> purchases)
    {
            shopItems = new List<CashShopItem>();
            foreach (GoogleSkuInfo p in purchases)
            {
                shopItems.Add(new CashShopItem(p.productId, p.title, p.price, p.description));
            }

            foreach (GoogleSkuInfo p in purchases)
            {
                Debug.Log(p.ToString() + "\n");
            }
    }    
}


/// <summary>
/// Shop config.
/// </summary>
public class ShopConfig {

    /// <summary>
    /// Keyed by the boxed int id; Hashtable.Add throws on a duplicate id, which ends the load.
    /// </summary>
    public Hashtable shopItems;
	
	/// <summary>
	/// Read config from db
	/// </summary>
	public ShopConfig(JSONArray array) {
        shopItems = new Hashtable();
        for (int i = 0; i < array.Count; i++)
        {
            // Each field is read as a string, and seven of them are parsed as ints, so every entry
            // needs numeric strings for those keys.
            int itemType = int.Parse((string)array[i]["itemType"]);
            int id = int.Parse((string)array[i]["id"]);
            string desc = (string)array[i]["desc"];
            string name = (string)array[i]["name"];
            string image = (string)array[i]["itemImage"];
            int price = int.Parse((string)array[i]["price"]);
            int weaponType = int.Parse((string)array[i]["weaponType"]);
            int upgradeType = int.Parse((string)array[i]["upgradeType"]);
            int moneyType = int.Parse((string)array[i]["moneyType"]);
                                                                        
            // weaponType is cast to Utility.WeaponType, and false and 0 fill two arguments that do
            // not come from the JSON.
            shopItems.Add(id, new ShopItem(id, itemType, desc, image, price, false, (Utility.WeaponType)weaponType, upgradeType, 0, moneyType, name));
        }
	}
}
