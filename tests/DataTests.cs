/*
 * Checks the game's data layer without playing the game: the bundled card and top-up lists, a shop
 * list parsed from server-style JSON, PlayerStats inventory and weapon-slot bookkeeping with its
 * change events, the tutorial flag string, and the enemy-kill JSON. Each test starts from
 * World.Fresh, so engine objects and saved prefs do not carry over. The PlayerStats tests share
 * NewStats, which sets up a sound controller and records every raised stats type in the caller's
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The bundled data read through XMLParser, the server's shop list, and the rules PlayerStats,
// TutorialStatus and StatsController keep.
public class DataTests
{
	public DataTests()
	{
		// Resets the engine and deletes the prefs file, so no test sees objects or saved prefs
		// left by an earlier one.
		World.Fresh();
	}

	[Fact]
	public void BundledCardsAndTopUpsAreRead()
	{
		CollectionConfig cards = new CollectionConfig();
		Assert.Equal(8, cards.cardItems.Count);
		// Index 7 is the last of the eight cards.
		Assert.Equal("c7", cards.cardItems[7].image);

		CashShopConfig shop = new CashShopConfig();
		Assert.Equal(5, shop.cashShopItems.Count);
		Assert.Equal("mik.cash_02", shop.cashShopItems[1].id);
		// formatPrice stays text, while cash is read as a number.
		Assert.Equal("5", shop.cashShopItems[1].formatPrice);
		Assert.Equal(55, shop.cashShopItems[1].cash);
		// Coin top-ups keep the coin amount in the cash field.
		Assert.Equal(1000, shop.coinShopItems[0].cash);

		CoinShopConfig coins = new CoinShopConfig();
		// CoinShopConfig must read the same coin list that CashShopConfig exposes, with the same
		// count and the same first amount.
		Assert.Equal(shop.coinShopItems.Count, coins.shopItems.Count);
		Assert.Equal(shop.coinShopItems[0].cash, coins.shopItems[0].cash);
	}

	[Fact]
	public void ShopConfigReadsThePropsValueList()
	{
		// The first entry quotes every number as a string and the second writes them as bare
		// numbers, so both forms must parse into the same fields.
		SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse("{\"propsValue\":[{\"id\":\"12\",\"itemType\":\"1\",\"name\":\"Grape\",\"desc\":\"d\",\"itemImage\":\"i12\",\"price\":\"100\",\"weaponType\":\"2\",\"upgradeType\":\"0\",\"moneyType\":\"1\"},{\"id\":5,\"itemType\":0,\"name\":\"Health\",\"desc\":\"d\",\"itemImage\":\"i5\",\"price\":300,\"weaponType\":11,\"upgradeType\":1,\"moneyType\":2}]}");
		ShopConfig config = new ShopConfig(node["propsValue"] as SimpleJSON.JSONArray);
		// shopItems is keyed by item id, not by position: 12 and 5 here are ids.
		ShopItem grape = (ShopItem)config.shopItems[12];
		// weaponType "2" maps to WeaponType.Grape.
		Assert.Equal(Utility.WeaponType.Grape, grape.weaponType);
		Assert.Equal(100, grape.cost);
		Assert.Equal("Grape", grape.name);
		ShopItem health = (ShopItem)config.shopItems[5];
		Assert.Equal(2, health.moneyType);
		Assert.Equal(1, health.upgradeType);
	}

	/// <summary>
	/// Builds a PlayerStats for the inventory tests. A SoundController with its three music sources
	/// is set on MainController first, so the PlayerStats calls run with one in place. The handler
	/// appends each event's StatsType to raised, which lets tests check which changes were
	/// signalled.
	/// </summary>
	static PlayerStats NewStats(List<int> raised)
	{
		GameObject sound = new GameObject("sound");
		SoundController controller = sound.AddComponent<SoundController>();
		controller.musicSource = sound.AddComponent<AudioSource>();
		controller.bossMusicSource = sound.AddComponent<AudioSource>();
		controller.menuMusicSource = sound.AddComponent<AudioSource>();
		MainController.soundController = controller;
		PlayerStats stats = new PlayerStats(100, 5, 3, "1", 1, 1, "someone", "hash", 1, -1, 200, new Dictionary<string, Message>(), 0);
		stats.playerStatsChange += (s, e) => raised.Add(e.StatsType);
		return stats;
	}

	[Fact]
	public void EquipFillsTheFirstFreeSlotAndUnequipGivesItBack()
	{
		List<int> raised = new List<int>();
		PlayerStats stats = NewStats(raised);
		stats.addItemToInventory(11);
		stats.addItemToInventory(11);
		stats.addItemToInventory(12);
		Assert.Equal(2, stats.inventoryItems[11].quantity);

		// Slots fill in order: 11 takes slot 0 and 12 takes slot 1, and slot 2 keeps id 0, which
		// marks it empty. Each equip takes one from the stack, and a stack that reaches zero is
		// removed from inventoryItems.
		stats.equipItem(stats.inventoryItems[11]);
		stats.equipItem(stats.inventoryItems[12]);
		Assert.Equal(11, stats.weaponSlot[0].id);
		Assert.Equal(12, stats.weaponSlot[1].id);
		Assert.Equal(0, stats.weaponSlot[2].id);
		Assert.Equal(1, stats.inventoryItems[11].quantity);
		Assert.False(stats.inventoryItems.ContainsKey(12));
		Assert.Contains((int)PlayerStats.PLAYER_STATS_TYPE.UPGRADE_CHANGE, raised);

		// The last 11 goes into slot 2, so its key is dropped.
		stats.equipItem(stats.inventoryItems[11]);
		Assert.False(stats.inventoryItems.ContainsKey(11));
		// All three slots are full: the item stays in the inventory.
		stats.addItemToInventory(13);
		stats.equipItem(stats.inventoryItems[13]);
		Assert.Equal(1, stats.inventoryItems[13].quantity);

		// Unequipping slot 1 empties it and puts item 12 back with quantity 1, recreating the key
		// removed above.
		stats.unEquipItem(stats.weaponSlot[1], 1);
		Assert.Equal(0, stats.weaponSlot[1].id);
		Assert.Equal(1, stats.inventoryItems[12].quantity);
	}

	[Fact]
	public void UseUpgradeCountsDownAndRemovesTheLastOne()
	{
		List<int> raised = new List<int>();
		PlayerStats stats = NewStats(raised);
		stats.addItemToInventory(6);
		stats.addItemToInventory(6);
		// Each use takes one: 2 becomes 1, then using the last one removes the key, and the last
		// event raised is ITEM_CHANGE.
		stats.useUpgrade(6);
		Assert.Equal(1, stats.inventoryItems[6].quantity);
		stats.useUpgrade(6);
		Assert.False(stats.inventoryItems.ContainsKey(6));
		Assert.Equal((int)PlayerStats.PLAYER_STATS_TYPE.ITEM_CHANGE, raised[raised.Count - 1]);
	}

	[Fact]
	public void TutorialStatusReadsSixFlags()
	{
		// Flags are '$'-separated 1/0 values read by position: ultimate, powershot, attack,
		// special weapon, single-use item, avoid-hitting-bomb. So "1$0$1$0$0$1" sets the first,
		// third and sixth.
		TutorialStatus status = new TutorialStatus("1$0$1$0$0$1");
		Assert.True(status.showedUltimate);
		Assert.False(status.showedPowershot);
		Assert.True(status.showedAttack);
		Assert.False(status.showedSpecialWeapon);
		Assert.False(status.showedSingleUsedItem);
		Assert.True(status.showedAvoidHitingBomb);
	}

	[Fact]
	public void EnemyListIsTheJsonTheServerTakes()
	{
		StatsController stats = new GameObject("stats").AddComponent<StatsController>();
		stats.enemyKilledTable = new Dictionary<Utility.EnemyType, int>();
		// An empty table serializes to an empty JSON array.
		Assert.Equal("[]", stats.getEnemyKilledList());
		stats.enemyKilledTable.Add(Utility.EnemyType.YELLOW_PIRANHA, 3);
		stats.enemyKilledTable.Add(Utility.EnemyType.YELLOW_SHARK, 1);
		// Each entry becomes an object whose id and qty are both strings, listed in the order
		// added. NetworkTests uploads the same shape.
		Assert.Equal("[{\"id\":\"21\",\"qty\":\"3\"},{\"id\":\"34\",\"qty\":\"1\"}]", stats.getEnemyKilledList());
	}
}
