/*
 * Holds a player's session state: currency, scores, health, hearts, inventory, three equipped
 * weapon slots and server configs. The Coin and Cash setters, the inventory methods and the slot
 * methods raise playerStatsChange with a StatsType code. SoundOn and VibOn write to PlayerPrefs
 * instead. The constructor reuses the shop and weapon configs cached in PlayerPrefs unless the
 * given version is newer. In that case it marks them old and saves the new version, and
 * storeShopConfig and storeWeaponValues parse and cache fresh JSON under the same keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//Keep all player's info

public class PlayerStats
{
	private bool _soundOn;
	/// <summary>
	/// Setting this also toggles the music and saves 1 or 0 under the soundOn key.
	/// </summary>
	public bool SoundOn {
		get
		{return _soundOn;}
		set
		{
			_soundOn = value;
			MainController.soundController.toggleMusic(_soundOn);
			PlayerPrefs.SetInt("soundOn", ((_soundOn == false)? 0 : 1));
		}
	}
	
	private bool _vibOn;
	public bool VibOn {
		get
		{return _vibOn;}
		set
		{	
			_vibOn = value;
			PlayerPrefs.SetInt("vibOn", ((_vibOn == false)? 0 : 1));
		}
	}

	private int _coin;
	/// <summary>
	/// Every assignment raises a COIN event, even when the value has not changed.
	/// </summary>
	public int Coin{
		get
		{return _coin;}
		set
		{
			_coin = value;
			PlayerStatsEventArg args = new PlayerStatsEventArg();
			args.StatsType = PlayerStatsEventArg.COIN;
			onPlayerStatsChange(args);
		}
	}
	
	private int _cash;
	public int Cash{
		get
		{return _cash;}
		set
		{
			_cash = value;
			PlayerStatsEventArg args = new PlayerStatsEventArg();
			args.StatsType = PlayerStatsEventArg.CASH;
			onPlayerStatsChange(args);
		}
	}
	
	private int _bestScore;
	public int BestScore{
		get
		{return _bestScore;}
		set
		{_bestScore = value;}
	}
	
	private int _currentScore;
	/// <summary>
	/// Raising the score past the best also lifts _bestScore. For example, with a best of 120, a
	/// score of 150 makes the best 150, while a score of 100 leaves it at 120.
	/// </summary>
	public int CurrentScore{
		get
		{return _currentScore;}
		set
		{
			_currentScore = value;
			if(_currentScore > BestScore){
				_bestScore = _currentScore;
			}
		}
	}

	public bool oldShopConfig;
	public string userId;
	public string account;
	public int playerHealth = 200;
	public int dailyCount;
	public int selfRank;
	
	public string playId;
	
	public Dictionary<int, Card> cards = new Dictionary<int, Card>();
	public int cardRewardId = -1;
	public ShopConfig _shopConfig;
	public CashShopConfig cashShopConfig;
	public CollectionConfig collectionConfig;
	public bool oldWeaponConfig;
	public WeaponValueConfig weaponValueConfig;
	public PlayerRank playerRank;
	public int[] weaponValues;
	
	//Player special weapon
	public int specialWeaponTimeLevel;
	public int specialWeaponFrequencyLevel;
	public int cakeRewardLevel;
	public int stunLevel;
	public int[] specialWeaponProperties;
	public int[] weaponLevel;
	public PlayerRank[] playerRanks;
	public Dictionary<int, InventoryItem> inventoryItems = new Dictionary<int, InventoryItem>();
	public InventoryItem[] weaponSlot;
	public Timer heartTimer;
	public Dictionary<string, Message> messages = new Dictionary<string,Message>();
	public int numHeart;
	public List<News> news;
	public DailyReward[] dailyReward;
	
	public GooglePurchase purchase;
	public String purchaseData;
	
	/// <summary>
	/// Coin and Cash go through their setters here, but a new instance has no subscribers yet, so
	/// onPlayerStatsChange raises nothing.
	/// </summary>
	public PlayerStats(int coin, int cash, int life, string userId, float shopVersion, float weaponVersion, string account, string pass, int loginMethod, int time, int hp, Dictionary<String, Message> messages, int dailyCount){
		Coin = coin;
		Cash = cash;		
		this.userId = userId;
		this.numHeart = life;
		this.account = account;
		this.messages = messages;
		this.dailyCount = dailyCount;
		
		collectionConfig = new CollectionConfig();
		int size = 3;
		weaponSlot = new InventoryItem[size];
		for(int cnt=0; cnt<size;++cnt){
			// An empty slot is an InventoryItem(0, -1); equipItem looks for id 0 to find a free
			// slot.
			weaponSlot[cnt] = new InventoryItem(0, -1);
		}
		weaponLevel = new int[7]{0, 0, 0, 0, 0, 0, 0};

		// -1 is the same value that updateHeartTimer and stopHeartTimer reset the timer to.
		if(time < 0){
			heartTimer = new Timer(-1);
		}else{
			heartTimer = new Timer(time);
		}

		//Kind of special weapon
		weaponLevel = new int[7] {0, 0, 0, 0, 0, 0, 0};
		specialWeaponFrequencyLevel = 0;
		specialWeaponTimeLevel = 0;
		playerHealth = hp;
		stunLevel = 0;
		cakeRewardLevel = 0;
		SoundOn = true;
		VibOn = true;
		
		// A missing key reads as -1, so a first run with any version above -1 counts as outdated.
		// Otherwise the JSON cached under shop is parsed for its propsValue array.
		float currentVersion = PlayerPrefs.GetFloat("shopVersion", -1);
		if(currentVersion < shopVersion){
			oldShopConfig = true;
			PlayerPrefs.SetFloat("shopVersion",shopVersion);
		}else{
			oldShopConfig = false;
			string configs = PlayerPrefs.GetString("shop");
			SimpleJSON.JSONNode Nodes = SimpleJSON.JSON.Parse(configs);
			_shopConfig = new ShopConfig(Nodes["propsValue"] as SimpleJSON.JSONArray);
		}
		
		float version = PlayerPrefs.GetFloat("weaponVer", -1);
		if(version < weaponVersion){
			oldWeaponConfig = true;
			PlayerPrefs.SetFloat("weaponVer", weaponVersion);
		}else{
			oldWeaponConfig = false;
			string configs = PlayerPrefs.GetString("weaponValue");
			SimpleJSON.JSONNode Nodes = SimpleJSON.JSON.Parse(configs);
			weaponValueConfig = new WeaponValueConfig(Nodes["weaponValue"] as SimpleJSON.JSONArray);
		}
		PlayerPrefs.SetString("account", account);
		PlayerPrefs.SetString("password", pass);
		PlayerPrefs.SetInt("loginMethod", loginMethod);
	}

	//For updating the UI when the player's stats change.
	public event PlayerStatsEventHandler playerStatsChange;
	public delegate void PlayerStatsEventHandler(object sender, PlayerStatsEventArg e);

	// The StatsType values that PlayerStatsEventArg carries
	public enum PLAYER_STATS_TYPE
	{
		/// <summary>
		/// Values 2 to 6 mirror the int constants in PlayerStatsEventArg. Events carry those ints,
		/// not this enum.
		/// </summary>
		HEART_CHANGE = 2,
		COIN_CHANGE = 3,
		CASH_CHANGE = 4,
		UPGRADE_CHANGE = 5,
		ITEM_CHANGE = 6,
	}
	
	public class PlayerStatsEventArg : EventArgs{
		public const int HEART = 2;
		public const int COIN = 3;
		public const int CASH = 4;
		public const int WEAPON = 5;
		public const int ITEM = 6;

		private int _statsType;
		public int StatsType{
			get {return _statsType;}
			set {_statsType = value;}
		}
	}

	/// <summary>
	/// Increments the quantity of an existing entry, or adds a new entry with quantity 1, and
	/// raises ITEM in either case.
	/// </summary>
	public void addItemToInventory(int itemId){
		if(inventoryItems.ContainsKey(itemId)){
			InventoryItem item = inventoryItems[itemId];
			item.quantity++;
		}else{
			InventoryItem item = new InventoryItem(itemId, 1);
			inventoryItems.Add(itemId, item);
		}
		
		PlayerStatsEventArg e = new PlayerStatsEventArg();
		e.StatsType = PlayerStatsEventArg.ITEM;
		onPlayerStatsChange(e);
	}
	
	/// <summary>
	/// Fills the first slot whose id is 0, takes one from the item's quantity, and drops the item
	/// from inventory once the quantity reaches 0. If all three slots are filled, nothing changes
	/// and no event fires.
	/// </summary>
	public void equipItem(InventoryItem item){
		//Add to slot
		if(weaponSlot[0].id == 0){
			weaponSlot[0] = item;
			item.quantity--;
			
			if(item.quantity <= 0){
				inventoryItems.Remove(item.id);
			}
			
			PlayerStatsEventArg e = new PlayerStatsEventArg();
			e.StatsType = PlayerStatsEventArg.WEAPON;
			onPlayerStatsChange(e);
		}else if(weaponSlot[1].id == 0){
			weaponSlot[1] = item;
			item.quantity--;
			
			if(item.quantity <= 0){
				inventoryItems.Remove(item.id);
			}
			
			PlayerStatsEventArg e = new PlayerStatsEventArg();
			e.StatsType = PlayerStatsEventArg.WEAPON;
			onPlayerStatsChange(e);
		}else if(weaponSlot[2].id == 0){
			weaponSlot[2] = item;
			item.quantity--;
			
			if(item.quantity <= 0){
				inventoryItems.Remove(item.id);
			}
			
			PlayerStatsEventArg e = new PlayerStatsEventArg();
			e.StatsType = PlayerStatsEventArg.WEAPON;
			onPlayerStatsChange(e);
		}
	}
	
	/// <summary>
	/// Adds one back to the item's quantity and re-adds it to inventory if it had been removed.
	/// resetItemSlot then empties the slot and raises WEAPON.
	/// </summary>
	public void unEquipItem(InventoryItem item, int slotIndex){
		item.quantity++;
		if(!inventoryItems.ContainsKey(item.id)){
			inventoryItems.Add(item.id, item);
		}
		
		resetItemSlot(slotIndex);
	}
	
	public void resetItemSlot(int slotIndex){
		weaponSlot[slotIndex] = new InventoryItem(0, -1);
		
		PlayerStatsEventArg e = new PlayerStatsEventArg();
		e.StatsType = PlayerStatsEventArg.WEAPON;
		onPlayerStatsChange(e);
	}
	
	/// <summary>
	/// An id that is not in the inventory is ignored and no event fires.
	/// </summary>
	public void useUpgrade(int itemId){
		if(inventoryItems.ContainsKey(itemId)){
			InventoryItem item = inventoryItems[itemId];
			item.quantity--;
			
			if(item.quantity <= 0){
				inventoryItems.Remove(itemId);
			}
			
			PlayerStatsEventArg e = new PlayerStatsEventArg();
			e.StatsType = PlayerStatsEventArg.ITEM;
			onPlayerStatsChange(e);
		}
	}
	
	/// <summary>
	/// Parses the string and then caches it under the shop key, where the constructor reads it on a
	/// later run.
	/// </summary>
	public void storeShopConfig(string configString){
		SimpleJSON.JSONNode Nodes = SimpleJSON.JSON.Parse(configString);
		this._shopConfig = new ShopConfig(Nodes["propsValue"] as SimpleJSON.JSONArray);
		PlayerPrefs.SetString("shop", configString);
	}
	
	public void storeWeaponValues(string configString){
		SimpleJSON.JSONNode Nodes = SimpleJSON.JSON.Parse(configString);
		this.weaponValueConfig = new WeaponValueConfig(Nodes["weaponValue"] as SimpleJSON.JSONArray);
		PlayerPrefs.SetString("weaponValue", configString);
	}
	
	/// <summary>
	/// If the timer has run out and no hearts are left, a HEART event fires and the timer restarts
	/// for Utility.HEART_GENERATE_TIME. If it runs out while hearts remain, the timer is reset to
	/// -1 instead.
	/// </summary>
	public void updateHeartTimer(){
		heartTimer.updateTimer();
		if(heartTimer.getTime() <= 0 && numHeart == 0){
			PlayerStatsEventArg e = new PlayerStatsEventArg();
			e.StatsType = PlayerStatsEventArg.HEART;
			onPlayerStatsChange(e);
			
			heartTimer.reset(Utility.HEART_GENERATE_TIME);
		}else if(heartTimer.getTime() <= 0){
			heartTimer.reset(-1f);
		}
	}
	
	public void stopHeartTimer(){
		heartTimer.stopTime();
		heartTimer.reset(-1f);
	}

	/// <summary>
	/// Calls playerStatsChange with this as the sender only when at least one handler is attached.
	/// </summary>
	virtual protected void onPlayerStatsChange(PlayerStatsEventArg e){
		if(playerStatsChange != null){
			playerStatsChange(this, e);
		}
	}
}
