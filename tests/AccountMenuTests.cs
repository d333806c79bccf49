/*
 * Plays the account screens and the main menu end to end through the typed-command interface and
 * checks what the player would see. AsPlayer builds each test's path from a few steps: Account
 * prepares an account on the server through a connection of its own, and Menu or Register then
 * boot the game and step frames until the wanted scene is reached. Server-side setup runs before
 * Boot, so the game's first login already sees it. xUnit makes a new instance of each test class
 * for every test, so the constructors' World.Fresh runs before each one. Tests that change
 * environment variables or the screen size put them back in finally blocks, so later tests are not
 * affected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// What the player does on the account screens (scenes 0 and 4) and in the menu (scene 1), played
// from the program's start: the host's scenes and commands, the game's own classes, the game server
// stand-in.
static class AsPlayer
{
	/// <summary>
	/// Every account made here gets this one password, so Menu and Register can type it; tests type
	/// other values on purpose to get a refused login.
	/// </summary>
	public const string Password = "secret";

	// Runs a command as the player types it; a missing object or an error fails the test.
	public static void Do(string line)
	{
		string output = Commands.Execute(line);
		// Commands.Execute reports problems in its returned text rather than by throwing, so a
		// reply that begins "no active" or contains "error:" fails the test, with the typed line
		// and the reply in the message.
		Assert.False(output.StartsWith("no active") || output.Contains("error:"), line + ": " + output);
	}

	// Starts the program in scene 0 as host/Program.cs does; Restart keeps the prefs file.
	public static void Boot()
	{
		Scenes.RegisterAll();
		Engine.Start(0);
	}

	public static void Restart()
	{
		// Engine.Reset drops the running program; Boot then registers the scenes again and starts
		// over from scene 0.
		Engine.Reset();
		Boot();
	}

	// Frames until the scene is loaded, then a little more for its first requests and slides;
	// returns the scenes passed on the way.
	public static List<int> Until(int scene)
	{
		// The scene at the start is listed first, so a test can check which scenes were passed
		// through; SavedLoginGoesFromStartupStraightToTheMenu asserts that 4 never appears.
		List<int> seen = new List<int> { Application.loadedLevel };
		// The 300-frame cap stops the loop from running forever; if the scene never comes, the
		// Assert.Equal after the loop fails.
		for (int i = 0; i < 300 && Application.loadedLevel != scene; i++) {
			Engine.Step();
			// The scene is sampled once per step, so a scene that is entered and left within a
			// single step is not recorded.
			if (!seen.Contains(Application.loadedLevel)) seen.Add(Application.loadedLevel);
		}
		Assert.Equal(scene, Application.loadedLevel);
		Engine.Run(0.5f);
		return seen;
	}

	// A connection of its own to the server, as another device of the same player would have.
	public static NetworkController Side()
	{
		// Each call makes a new object with its own NetworkController, separate from
		// MainController.networkController, which the game itself uses.
		return new GameObject("SideNet").AddComponent<NetworkController>();
	}

	// An account the server knows, already logged in once today (the daily reward is taken);
	// prepare then runs with that login's reply.
	public static string Account(Action<NetworkController, NetworkController.NetworkEventArg> prepare = null)
	{
		NetworkController net = Side();
		string name = World.NewAccount();
		Assert.Equal(8, World.Reply(net, () => net.register(name, Password)).Type);
		NetworkController.NetworkEventArg me = World.Reply(net, () => net.login(name, Password, false));
		Assert.Equal(7, me.Type);
		// prepare gets the side connection and the login reply, whose userId and life the helpers
		// below use; it runs before Boot, so the game's own login already sees what it changed.
		if (prepare != null) prepare(net, me);
		return name;
	}

	// Starts the program, logs a prepared account in through the login form, lands in the menu.
	public static string Menu(Action<NetworkController, NetworkController.NetworkEventArg> prepare = null)
	{
		string name = Account(prepare);
		Boot();
		// With no saved login, startup goes to the login form in scene 4; Until fails the test if
		// it does not.
		Until(4);
		Do("type Username " + name);
		Do("type Password " + Password);
		Do("press LoginBtn");
		// Reaching scene 1 within Until's frame limit is the only check that the login worked.
		Until(1);
		return name;
	}

	// Starts the program and registers through the register form, the first login of that account.
	public static void Register(string name)
	{
		// No account is made beforehand, so the name must be new, and this registration is also
		// the account's first login; the daily reward is therefore still open, which
		// DailyRewardListClosesIntoTheRanking relies on.
		Boot();
		Until(4);
		Do("press ShowRegisterBtn");
		Do("type UsernameReg " + name);
		Do("type PasswordReg " + Password);
		Do("press RegisterBtn");
		Until(1);
	}

	public static string Text(string spec)
	{
		GameObject go = Commands.Find(spec);
		// Fails with a readable message when the object is missing, rather than with an exception
		// on the GetComponent call below.
		Assert.True(go != null, spec + " is not shown");
		return go.GetComponent<UILabel>().text;
	}

	// The shown objects of that name, in the order "NAME#N" numbers them.
	public static List<GameObject> All(string name)
	{
		List<GameObject> list = new List<GameObject>();
		// Counts up from NAME#1 and stops at the first number Find does not resolve, so a gap in
		// the numbering ends the list early; if nothing is shown, the list is empty.
		for (GameObject go; (go = Commands.Find(name + "#" + (list.Count + 1))) != null; ) list.Add(go);
		return list;
	}

	// "NAME#N" of the shown object whose component T matches.
	public static string Which<T>(string name, Func<T, bool> match) where T : Component
	{
		List<GameObject> all = All(name);
		// FindIndex is zero-based while the spec numbering starts at 1, so a match at index 2
		// gives "NAME#3".
		int i = all.FindIndex(go => match(go.GetComponent<T>()));
		Assert.True(i >= 0, "no " + name + " matches");
		return name + "#" + (i + 1);
	}

	// Buys a shop item through its buy button and the confirm dialog; returns the info dialog's text.
	public static string Buy(int id)
	{
		Do("press " + Which<UIShopItemBuyBtn>("Shop/BuyBtn", b => b.Item.id == id));
		// Requires the ordinary confirm text, so a refusal shown in this dialog (too few coins)
		// has to be tested by hand, as ItemShopRefusesWithTooFewCoinsOrWhenTheServerSaysNo does.
		Assert.Equal(TextString.CONFIRM_PURCHASE, Text("PurchaseDialog/Desc"));
		Do("press PurchaseDialog/ConfirmBtn");
		// The info dialog's text is read before OkBtn closes it.
		string text = Text("InfoDialog/Desc");
		Do("press OkBtn");
		return text;
	}
}

public class AccountTests
{
	public AccountTests()
	{
		// Runs before every test in this class, because xUnit creates a new instance for each
		// test.
		World.Fresh();
	}

	[Fact]
	public void StartWithoutSavedLoginOpensTheLoginForm()
	{
		AsPlayer.Boot();
		AsPlayer.Until(4);
		Assert.NotNull(MainController.mainController);
		Assert.NotNull(Commands.Find("LoginScreen/Username"));
		// The login form is the one open by default; the register form stays hidden until it is
		// asked for.
		Assert.Null(Commands.Find("RegisterScreen"));
	}

	[Fact]
	public void RegisterMakesTheAccountAndOpensTheMenu()
	{
		string name = World.NewAccount();
		AsPlayer.Register(name);
		Assert.Equal(name, MainController.playerStats.account);
		// Registering also saves the account name to prefs, not only a login through the form
		// does.
		Assert.Equal(name, PlayerPrefs.GetString("account"));
	}

	[Fact]
	public void RegisterRefusesATakenNameAndSendsNothingWithAnEmptyField()
	{
		// Account registers this name on the server, so registering it again through the form must
		// be refused.
		string taken = AsPlayer.Account();
		AsPlayer.Boot();
		AsPlayer.Until(4);
		AsPlayer.Do("press ShowRegisterBtn");
		AsPlayer.Do("type UsernameReg " + taken);
		AsPlayer.Do("type PasswordReg other");
		AsPlayer.Do("press RegisterBtn");
		Assert.Equal("Account has existed!", AsPlayer.Text("InfoDialog/Desc"));
		AsPlayer.Do("press OkBtn");

		// The whole name reaches the server, which answers for it.
		AsPlayer.Do("type UsernameReg c#fan");
		// Only the name is retyped; the password field is left with the earlier value.
		AsPlayer.Do("press RegisterBtn");
		Assert.Equal("Account format is wrong!", AsPlayer.Text("InfoDialog/Desc"));
		AsPlayer.Do("press OkBtn");

		AsPlayer.Do("type PasswordReg");
		// With the password field typed empty, pressing Register must send nothing: World.Events
		// records the game's connection during the press and must come back empty, and no loading
		// overlay or dialog may appear.
		Assert.Empty(World.Events(MainController.networkController, () => AsPlayer.Do("press RegisterBtn")));
		Assert.Null(Commands.Find("LoadingUI"));
		Assert.Null(Commands.Find("InfoDialog"));
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void LoginRefusesAWrongPasswordThenOpensTheMenu()
	{
		string name = AsPlayer.Account();
		AsPlayer.Boot();
		AsPlayer.Until(4);
		AsPlayer.Do("type Username " + name);
		AsPlayer.Do("type Password wrong");
		AsPlayer.Do("press LoginBtn");
		Assert.Equal("Fail to login. Please try again!", AsPlayer.Text("InfoDialog/Desc"));
		AsPlayer.Do("press OkBtn");
		Assert.Null(Commands.Find("InfoDialog"));

		// Only the password is retyped; the username from the failed attempt is still in its
		// field.
		AsPlayer.Do("type Password " + AsPlayer.Password);
		AsPlayer.Do("press LoginBtn");
		AsPlayer.Until(1);
		Assert.Equal(name, MainController.playerStats.account);
	}

	[Fact]
	public void GuestPlaysOnlyAfterConfirming()
	{
		AsPlayer.Boot();
		AsPlayer.Until(4);
		AsPlayer.Do("press GuestBtn");
		Assert.Equal("Your stats will not be saved if you play as a guest.", AsPlayer.Text("GuestDialog/Desc"));
		// Cancel closes the dialog without starting anything, as the missing LoadingUI shows.
		AsPlayer.Do("press CancelBtn");
		Assert.Null(Commands.Find("GuestDialog"));
		Assert.Null(Commands.Find("LoadingUI"));

		AsPlayer.Do("press GuestBtn");
		AsPlayer.Do("press ConfirmGuestBtn");
		AsPlayer.Until(1);
		// A guest gets an account name that starts with "guest_" instead of a typed one.
		Assert.StartsWith("guest_", MainController.playerStats.account);
	}

	[Fact]
	public void SavedLoginGoesFromStartupStraightToTheMenu()
	{
		string name = AsPlayer.Menu();
		AsPlayer.Restart();
		// Menu logged in through the form, which saved the login, so after Restart the path to
		// scene 1 must not pass the login form.
		Assert.DoesNotContain(4, AsPlayer.Until(1));
		Assert.Equal(name, MainController.playerStats.account);
	}

	[Fact]
	public void RefusedSavedLoginShowsTheDialogWhoseOkOpensTheLoginForm()
	{
		AsPlayer.Menu();
		// Changing only the saved password makes the automatic login at startup fail, while the
		// account on the server stays as it was.
		PlayerPrefs.SetString("password", "changed elsewhere");
		AsPlayer.Restart();
		// Half a second lets the refused reply arrive; the program must still be in scene 0, with
		// the error dialog shown there.
		Engine.Run(0.5f);
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal("Fail to login. Please try again!", AsPlayer.Text("InfoDialog/Desc"));
		AsPlayer.Do("press OkBtn");
		// Only OK on that dialog opens the login form.
		AsPlayer.Until(4);
	}

	[Fact]
	public void LogoutClearsTheSavedLogin()
	{
		AsPlayer.Menu();
		AsPlayer.Do("press LogoutBtn");
		Assert.Equal("Are you sure you want to log out?.", AsPlayer.Text("LogoutDialog/Desc"));
		AsPlayer.Do("press LogoutDialog/ConfirmBtn");
		AsPlayer.Until(4);
		// All three saved-login keys must be gone, so the restart below lands on the login form
		// again.
		Assert.False(PlayerPrefs.HasKey("account") || PlayerPrefs.HasKey("password") || PlayerPrefs.HasKey("loginMethod"));
		AsPlayer.Restart();
		AsPlayer.Until(4);
	}

	[Fact]
	public void ServerDownShowsNetworkErrorAndOkRetries()
	{
		string gateway = Environment.GetEnvironmentVariable("GATEWAY_URL");
		// The gateway address is read from GATEWAY_URL; pointing it at a free local port leaves
		// nothing to answer, so requests fail.
		Environment.SetEnvironmentVariable("GATEWAY_URL", "http://127.0.0.1:" + World.FreePort() + "/gateway.php");
		try {
			// From the login form: the loading overlay goes when the error comes.
			AsPlayer.Boot();
			AsPlayer.Until(4);
			// This name is never registered; with no server reachable, the request fails before
			// the name matters.
			AsPlayer.Do("type Username diver");
			AsPlayer.Do("type Password " + AsPlayer.Password);
			AsPlayer.Do("press LoginBtn");
			Assert.Equal("Network error, please try again!", AsPlayer.Text("InfoDialog/Desc"));
			Assert.Null(Commands.Find("LoadingUI"));
		} finally {
			// Restored in finally so that a failed assert still leaves later tests with the real
			// gateway; a null value removes the variable again.
			Environment.SetEnvironmentVariable("GATEWAY_URL", gateway);
		}

		// The second half needs the real server for Menu; only the saved login at restart meets
		// the dead address.
		Engine.Reset();
		AsPlayer.Menu();
		Environment.SetEnvironmentVariable("GATEWAY_URL", "http://127.0.0.1:" + World.FreePort() + "/gateway.php");
		try {
			AsPlayer.Restart();
			Engine.Run(0.5f);
			Assert.Equal(0, Application.loadedLevel);
			Assert.Equal("Network error, please try again!", AsPlayer.Text("InfoDialog/Desc"));
		} finally {
			Environment.SetEnvironmentVariable("GATEWAY_URL", gateway);
		}
		// By now the gateway has been restored, so the retry that OK starts succeeds and lands in
		// the menu.
		AsPlayer.Do("press OkBtn");
		AsPlayer.Until(1);
	}

	[Fact]
	public void FormSwitchShowsLoginOrRegister()
	{
		AsPlayer.Boot();
		AsPlayer.Until(4);
		AsPlayer.Do("press ShowRegisterBtn");
		// Each press swaps both the form and the switch button: one form is shown, together with
		// only the button that leads to the other.
		Assert.NotNull(Commands.Find("RegisterScreen/UsernameReg"));
		Assert.NotNull(Commands.Find("ShowLoginBtn"));
		Assert.Null(Commands.Find("LoginScreen"));
		Assert.Null(Commands.Find("ShowRegisterBtn"));
		AsPlayer.Do("press ShowLoginBtn");
		Assert.NotNull(Commands.Find("LoginScreen/Username"));
		Assert.NotNull(Commands.Find("ShowRegisterBtn"));
		Assert.Null(Commands.Find("RegisterScreen"));
		Assert.Null(Commands.Find("ShowLoginBtn"));
	}
}

public class MenuTests
{
	public MenuTests()
	{
		World.Fresh();
	}

	static void SpendLives(NetworkController net, NetworkController.NetworkEventArg me)
	{
		// One started game per life in the login reply, each without a score upload, leaves the
		// account with no lives; every start must reply Type 13.
		for (int i = 0; i < me.life; i++) Assert.Equal(13, World.Reply(net, () => net.startGame(me.userId, 0, 0, 0)).Type);
	}

	static void Score(NetworkController net, NetworkController.NetworkEventArg me, int score)
	{
		// The started game supplies the playId that the upload needs, and it uses up a life just
		// as a play in the game does.
		NetworkController.NetworkEventArg play = World.Reply(net, () => net.startGame(me.userId, 0, 0, 0));
		Assert.Equal(24, World.Reply(net, () => net.uploadScore(me.userId, play.playId, score, 0, "[]")).Type);
	}

	[Fact]
	public void HeaderShowsMoneyHeartsAndTheRefillCountdown()
	{
		AsPlayer.Menu(SpendLives);
		// A new player's 1000 coins and 10 cash, plus the first day's 100 coins.
		Assert.Equal("1100", AsPlayer.Text("TopPanel/CoinNumber"));
		Assert.Equal("10", AsPlayer.Text("TopPanel/CashNumber"));
		// With every life spent, no full Heart is shown, and all six slots show HeartDown.
		Assert.Null(Commands.Find("Hearts/Heart"));
		Assert.Equal(6, AsPlayer.All("Hearts/HeartDown").Count);
		// The countdown starts close to ten minutes; 2 s of engine time must take 1 to 3 s off it,
		// which allows for the whole-second display.
		int before = TimerSeconds();
		Assert.InRange(before, 590, 600);
		Engine.Run(2f);
		Assert.InRange(before - TimerSeconds(), 1, 3);

		// The rest of the ten minutes is skipped; at zero the menu asks the server again.
		MainController.playerStats.heartTimer.reset(1f);
		// Events gathers what the game's connection receives during the run; a CHECK_LIFE among
		// them shows that the menu asked the server once the timer reached zero, after which the
		// countdown starts again near ten minutes.
		List<NetworkController.NetworkEventArg> events = World.Events(MainController.networkController, () => Engine.Run(2f));
		Assert.Contains(events, e => e.Type == (int)NetworkController.NETWORK_EVENT.CHECK_LIFE);
		Assert.InRange(TimerSeconds(), 580, 600);
	}

	// The refill countdown "m:s" in seconds.
	static int TimerSeconds()
	{
		// For example "9:58" gives 9 * 60 + 58 = 598; the "--:--" shown when no countdown runs
		// makes int.Parse throw, so call this only while a countdown is shown.
		string[] parts = AsPlayer.Text("HeartTimer").Split(':');
		return int.Parse(parts[0]) * 60 + int.Parse(parts[1]);
	}

	[Fact]
	public void DailyRewardListClosesIntoTheRanking()
	{
		AsPlayer.Register(World.NewAccount());
		Assert.Equal(1, MainController.playerStats.dailyCount);
		Assert.Equal(7, AsPlayer.All("DailyReward/RewardItem").Count);
		Assert.Equal("Day 1", AsPlayer.Text("RewardItem/Day"));
		// While the reward list is open, neither the main buttons nor the ranking are shown.
		Assert.Null(Commands.Find("ShopBtn"));
		Assert.Null(Commands.Find("RankingItem"));

		AsPlayer.Do("press DailyOkBtn");
		Engine.Run(0.5f);
		Assert.Null(Commands.Find("DailyReward"));
		Assert.NotNull(Commands.Find("MainBtns/ShopBtn"));
		Assert.NotEmpty(AsPlayer.All("RankingItem"));
		// After OK and the closing slide, the buttons and the ranking appear, and the timer reads
		// "--:--" for this account, which has spent no lives.
		Assert.Equal("--:--", AsPlayer.Text("HeartTimer"));
	}

	[Fact]
	public void RankingListsTheServersRowsWithThePlayerAsYou()
	{
		// The prepared account has scored 1000 before the game boots.
		string name = AsPlayer.Menu((net, me) => Score(net, me, 1000));
		List<UIRankingItem> rows = AsPlayer.All("RankingItem").Select(go => go.GetComponent<UIRankingItem>()).ToList();
		// Single requires exactly one row labelled "You"; the last assert checks that the player's
		// real name appears on no row.
		UIRankingItem you = rows.Single(r => r.account.text == "You");
		Assert.Equal("1000", you.score.text);
		Assert.Equal("Your Rank : " + you.rank.text, AsPlayer.Text("SelfRank"));
		// A row the server returns besides the player's own.
		Assert.Contains(rows, r => r.account.text == "captain" && r.score.text == "5200");
		Assert.DoesNotContain(rows, r => r.account.text == name);
	}

	[Fact]
	public void ItemShopSellsHealthLivesAndWeapons()
	{
		AsPlayer.Menu();
		PlayerStats stats = MainController.playerStats;
		AsPlayer.Do("press ShopBtn");
		// The defence tab hides the attack panel, so only defence items can be found by the buy
		// helper.
		AsPlayer.Do("press DefTabBtn");
		Assert.Null(Commands.Find("AtkPanel"));

		Assert.Equal("Success! You have upgraded your health!", AsPlayer.Buy(5));
		Assert.Equal(250, stats.playerHealth);
		Assert.Equal("Success! You have added 3 life!", AsPlayer.Buy(16));
		Assert.Equal(6, stats.numHeart);
		Assert.Equal(6, AsPlayer.All("Hearts/Heart").Count);

		AsPlayer.Do("press AtkTabBtn");
		Assert.Equal("Success! Item has been added to your inventory", AsPlayer.Buy(11));
		Assert.Equal(1, stats.inventoryItems[11].quantity);
		// Coins after the three purchases: 1100 - 300 - 250 - 100 = 450, and the header label must
		// show the same value.
		Assert.Equal(1100 - 300 - 250 - 100, stats.Coin);
		Assert.Equal(stats.Coin.ToString(), AsPlayer.Text("CoinNumber"));

		AsPlayer.Do("press ShopCloseBtn");
		Engine.Run(0.5f);
		Assert.Null(Commands.Find("Shop"));
	}

	[Fact]
	public void ItemShopRefusesWithTooFewCoinsOrWhenTheServerSaysNo()
	{
		// Three health upgrades leave 200 coins; two ice desserts spend the 10 cash.
		AsPlayer.Menu((net, me) => {
			foreach (string id in new[] { "5", "5", "5", "17", "17" }) Assert.Equal(11, World.Reply(net, () => net.purchaseItem(me.userId, id)).Type);
		});
		AsPlayer.Do("press ShopBtn");
		AsPlayer.Do("press DefTabBtn");
		// After the prepared buys only 200 coins are left, which is too few for item 5, so the
		// dialog shows the refusal and has no confirm button.
		AsPlayer.Do("press " + AsPlayer.Which<UIShopItemBuyBtn>("Shop/BuyBtn", b => b.Item.id == 5));
		Assert.Equal("You do not have\n enough coin.", AsPlayer.Text("PurchaseDialog/Desc"));
		Assert.Null(Commands.Find("PurchaseDialog/ConfirmBtn"));
		AsPlayer.Do("press PurchaseDialog/CancelBtn");
		Assert.Null(Commands.Find("PurchaseDialog"));

		// Item 17 is paid in cash, which is now 0; the client still shows the ordinary confirm,
		// the server refuses, and nothing changes: 200 coins, 0 cash, two item 17 as before.
		Assert.Equal("Purchase Failed! Please try again!", AsPlayer.Buy(17));
		Assert.Equal(200, MainController.playerStats.Coin);
		Assert.Equal(0, MainController.playerStats.Cash);
		Assert.Equal(2, MainController.playerStats.inventoryItems[17].quantity);
	}

	[Fact]
	public void CashAndCoinShopsListTopUpsAndTheStoreAnswersUnpaid()
	{
		AsPlayer.Menu();
		AsPlayer.Do("press CashShopBtn");
		Engine.Run(0.5f);
		// Sorted by the price text.
		Assert.Equal(new[] { "10 Cash", "120 Cash", "250 Cash", "55 Cash", "650 Cash" }, AsPlayer.All("CashShop/CashShopItem").Select(go => go.GetComponent<UICashShopItem>().desc.text));
		AsPlayer.Do("press CashShop/BuyBtn#1");
		Assert.Equal("Are you sure?", AsPlayer.Text("PurchaseDialog/Desc"));
		// The store does not complete the payment, so the dialog reports it as cancelled and Cash
		// stays at the new player's 10.
		AsPlayer.Do("press PurchaseDialog/ConfirmBtn");
		Assert.Equal("purchase cancelled ! Please Try again", AsPlayer.Text("InfoDialog/Desc"));
		AsPlayer.Do("press OkBtn");
		Assert.Equal(10, MainController.playerStats.Cash);

		AsPlayer.Do("press CoinShopBtn");
		Engine.Run(0.5f);
		// Opening the coin shop closes the cash shop.
		Assert.Null(Commands.Find("CashShop"));
		Assert.Equal(new[] { "1000 Coins", "12000 Coins", "25000 Coins", "5500 Coins", "65000 Coins" }, AsPlayer.All("CoinShop/CoinShopItem").Select(go => go.GetComponent<UICashShopItem>().desc.text));
	}

	[Fact]
	public void InventoryEquipsWeaponsUsesUpgradesAndSlotsGiveBack()
	{
		// Prepared inventory: one item 11 and two of item 6.
		AsPlayer.Menu((net, me) => {
			Assert.Equal(11, World.Reply(net, () => net.purchaseItem(me.userId, "11")).Type);
			Assert.Equal(11, World.Reply(net, () => net.purchaseItem(me.userId, "6")).Type);
			Assert.Equal(11, World.Reply(net, () => net.purchaseItem(me.userId, "6")).Type);
		});
		PlayerStats stats = MainController.playerStats;
		AsPlayer.Do("press InventoryBtn");
		Engine.Run(0.5f);
		// The two buys of item 6 share one slot that shows quantity 2; empty slots have a null
		// item, hence the null checks.
		Assert.Equal("2", AsPlayer.All("InventoryItem").Select(go => go.GetComponent<UIInventoryItem>()).Single(i => i.item != null && i.item.id == 6).quantity.text);

		// Pressing a weapon equips it into the first weapon slot and removes its key from the
		// inventory altogether.
		AsPlayer.Do("press " + AsPlayer.Which<UIInventoryItem>("InventoryItem", i => i.item != null && i.item.id == 11));
		Assert.Equal(11, stats.weaponSlot[0].id);
		Assert.Equal("i11", Commands.Find("ItemSlot1/Background").GetComponent<UISprite>().spriteName);
		Assert.False(stats.inventoryItems.ContainsKey(11));

		AsPlayer.Do("press " + AsPlayer.Which<UIInventoryItem>("InventoryItem", i => i.item != null && i.item.id == 6));
		Assert.Equal("Would you like to use this item?", AsPlayer.Text("UseItemDialog/Desc"));
		AsPlayer.Do("press UseItemDialog/ConfirmBtn");
		Assert.Null(Commands.Find("UseItemDialog"));
		Assert.Equal(1, stats.inventoryItems[6].quantity);

		// Pressing the filled slot gives the weapon back: the slot's id becomes 0 and the
		// inventory holds one again.
		AsPlayer.Do("press ItemSlot1");
		Assert.Equal(0, stats.weaponSlot[0].id);
		Assert.Equal(1, stats.inventoryItems[11].quantity);
		AsPlayer.Do("press InventoryOkBtn");
		Engine.Run(0.5f);
		Assert.Null(Commands.Find("Inventory"));
		// Each rebuild let go of the old slots' widgets.
		Assert.DoesNotContain(MenuController.inventoryController.clippingPanel.widgets, w => w == null);
	}

	[Fact]
	public void CollectionShowsEveryCardAndTheModelOfAnOwnedOne()
	{
		AsPlayer.Menu((net, me) => Score(net, me, 600));
		AsPlayer.Do("press CollectionBtn");
		Engine.Run(0.5f);
		List<UICard> cards = AsPlayer.All("Card").Select(go => go.GetComponent<UICard>()).ToList();
		// Every configured card is listed, owned or not.
		Assert.Equal(new CollectionConfig().cardItems.Count, cards.Count);
		// The one scored game gave the first card once; the second card, which has none, shows
		// sprite "c0".
		Assert.Equal("x1", cards[0].qty.text);
		Assert.Equal("c1", cards[0].image.spriteName);
		Assert.Equal("c0", cards[1].image.spriteName);

		AsPlayer.Do("press Card#1");
		Assert.NotNull(Commands.Find("FishModel1"));
		// Pressing a card without one keeps the model that is already shown.
		AsPlayer.Do("press Card#2");
		Assert.NotNull(Commands.Find("FishModel1"));
		AsPlayer.Do("press CollectionCloseBtn");
		Engine.Run(0.5f);
		Assert.Null(Commands.Find("Collection"));
		// Closing sets activeModelId back to -1.
		Assert.Equal(-1, MenuController.collectionController.activeModelId);
	}

	[Fact]
	public void NewsListsTheServersNewsById()
	{
		AsPlayer.Menu();
		AsPlayer.Do("press NewsBtn");
		Engine.Run(0.5f);
		// The titles come in the order of the news ids.
		Assert.Equal(new[] { "Welcome!", "New weapons" }, AsPlayer.All("NewsItem/Title").Select(go => go.GetComponent<UILabel>().text));
		Assert.StartsWith("Protect the dessert jars", AsPlayer.Text("NewsItem/Body"));
		AsPlayer.Do("press NewsCloseBtn");
		Engine.Run(0.5f);
		Assert.Null(Commands.Find("News"));
	}

	[Fact]
	public void MessageClaimAddsTheRewardOnceAndARefusedClaimSaysSo()
	{
		AsPlayer.Menu();
		PlayerStats stats = MainController.playerStats;
		AsPlayer.Do("press MessagesBtn");
		Engine.Run(0.5f);
		// The account starts with three messages; one of them with type COIN and one with type
		// ITEM are claimed below.
		Assert.Equal(3, AsPlayer.All("MessageItem").Count);
		Message coins = stats.messages.Values.First(m => m.type == (int)MessageController.MSG_TYPE.COIN);
		AsPlayer.Do("press " + AsPlayer.Which<UIClaimRewardBtn>("ClaimBtn", b => b.message == coins));
		Assert.Equal("Are you sure?", AsPlayer.Text("ReceiveRewardDialog/Desc"));
		AsPlayer.Do("press ReceiveRewardDialog/ConfirmBtn");
		Assert.Equal("Reward has been added!", AsPlayer.Text("InfoDialog/Desc"));
		AsPlayer.Do("press OkBtn");
		// The claimed message's qty is added to the 1100 starting coins; the message then leaves
		// stats, and the list shrinks to 2.
		Assert.Equal(1100 + coins.qty, stats.Coin);
		Assert.Equal(stats.Coin.ToString(), AsPlayer.Text("CoinNumber"));
		Assert.False(stats.messages.ContainsKey(coins.id));
		Assert.Equal(2, AsPlayer.All("MessageItem").Count);

		// Claimed meanwhile on another device: the server refuses.
		Message items = stats.messages.Values.First(m => m.type == (int)MessageController.MSG_TYPE.ITEM);
		// The claim goes through a second connection first, so the game's stats still list the
		// message when it is pressed.
		NetworkController side = AsPlayer.Side();
		Assert.Equal(35, World.Reply(side, () => side.receiveMsg(stats.userId, items.id)).Type);
		AsPlayer.Do("press " + AsPlayer.Which<UIClaimRewardBtn>("ClaimBtn", b => b.message == items));
		AsPlayer.Do("press ReceiveRewardDialog/ConfirmBtn");
		Assert.Equal("Claim Reward Failed! Please try again!", AsPlayer.Text("InfoDialog/Desc"));
		// The refused claim adds nothing to the inventory.
		Assert.False(stats.inventoryItems.ContainsKey(items.itemId));
	}

	[Fact]
	public void SettingsKeepSoundAndVibrationInPrefs()
	{
		AsPlayer.Menu();
		AsPlayer.Do("press SettingBtn");
		// Sound starts on, so only its On button is shown; pressing an On button switches it off
		// and swaps in the Off button.
		Assert.Null(Commands.Find("SoundOffBtn"));
		AsPlayer.Do("press SoundOnBtn");
		AsPlayer.Do("press VibOnBtn");
		Assert.NotNull(Commands.Find("SoundOffBtn"));
		Assert.NotNull(Commands.Find("VibOffBtn"));
		Assert.Null(Commands.Find("SoundOnBtn"));
		// The default of 1 makes a missing key fail, so 0 must have been written.
		Assert.Equal(0, PlayerPrefs.GetInt("soundOn", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("vibOn", 1));
		AsPlayer.Do("press SettingCloseBtn");
		Assert.Null(Commands.Find("SettingPanel"));

		AsPlayer.Restart();
		AsPlayer.Until(1);
		Assert.False(MainController.playerStats.SoundOn);
		Assert.False(MainController.playerStats.VibOn);
		AsPlayer.Do("press SettingBtn");
		AsPlayer.Do("press SoundOffBtn");
		Assert.True(MainController.playerStats.SoundOn);
		// Here the default of 0 makes the check prove that 1 was written.
		Assert.Equal(1, PlayerPrefs.GetInt("soundOn", 0));
	}

	[Fact]
	public void BackKeyAsksBeforeQuitting()
	{
		AsPlayer.Menu();
		AsPlayer.Do("key escape");
		Assert.Equal("Are you sure you want to quit?", AsPlayer.Text("ExitDialog/Desc"));
		AsPlayer.Do("press ExitDialog/CancelBtn");
		Assert.Null(Commands.Find("ExitDialog"));
		// Cancel must not ask to quit; only QuitBtn in the dialog sets QuitRequested.
		Assert.False(Engine.QuitRequested);
		AsPlayer.Do("key escape");
		AsPlayer.Do("press QuitBtn");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void PlaySpendsALifeAndOpensTheGameThroughALoadingTip()
	{
		AsPlayer.Menu();
		AsPlayer.Do("press PlayBtn");
		// Play loads scene 5 at once, with a tip from TextString.TIPS, before Until(2) reaches the
		// game.
		Assert.Equal(5, Application.loadedLevel);
		Assert.Contains(AsPlayer.Text("Loading/Tips"), TextString.TIPS);
		AsPlayer.Until(2);
		Assert.Equal(2, MainController.playerStats.numHeart);
		// The server's playId for this play is kept in the stats for use in the game.
		Assert.False(string.IsNullOrEmpty(MainController.playerStats.playId));
	}

	[Fact]
	public void PlayIsRefusedWithoutALifeOrWithAnItemNoLongerOwned()
	{
		// Owns one banana, has played away every life.
		AsPlayer.Menu((net, me) => {
			Assert.Equal(11, World.Reply(net, () => net.purchaseItem(me.userId, "11")).Type);
			SpendLives(net, me);
		});
		PlayerStats stats = MainController.playerStats;
		AsPlayer.Do("press InventoryBtn");
		Engine.Run(0.5f);
		// Equipping the banana puts it into the play request, which is what the second refusal
		// below is about.
		AsPlayer.Do("press " + AsPlayer.Which<UIInventoryItem>("InventoryItem", i => i.item != null && i.item.id == 11));
		AsPlayer.Do("press InventoryOkBtn");
		Engine.Run(0.5f);

		AsPlayer.Do("press PlayBtn");
		Assert.Equal("Fail to start game. You don't have enought life!", AsPlayer.Text("InfoDialog/Desc"));
		AsPlayer.Do("press OkBtn");

		// Elsewhere the banana is used and three lives are bought.
		NetworkController side = AsPlayer.Side();
		// Using the banana and buying lives elsewhere lets the life check pass, so the only reason
		// left to refuse is the equipped banana, which is no longer owned; the game stays in scene
		// 1.
		Assert.Equal(20, World.Reply(side, () => side.useItem(stats.userId, 11)).Type);
		Assert.Equal(11, World.Reply(side, () => side.purchaseItem(stats.userId, "16")).Type);
		AsPlayer.Do("press PlayBtn");
		Assert.Equal("Fail to start game. Your item number is wrong!", AsPlayer.Text("InfoDialog/Desc"));
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void CreditsPlayTheMenuMusicAndGoBack()
	{
		AsPlayer.Menu();
		AsPlayer.Do("press SettingBtn");
		AsPlayer.Do("press CreditsBtn");
		// Scene 7 is the credits scene; the menu music keeps playing there.
		AsPlayer.Until(7);
		Assert.StartsWith(TextString.ABOUT, AsPlayer.Text("CreditsText"));
		Assert.Contains("CREDITS", AsPlayer.Text("CreditsText"));
		Assert.True(MainController.soundController.musicSource.isPlaying);
		AsPlayer.Do("press BackBtn");
		AsPlayer.Until(1);
		Assert.NotNull(Commands.Find("MainBtns/PlayBtn"));
	}

	[Fact]
	public void ResolutionSwitchPicksAtlasAndFontsByScreenHeight()
	{
		try {
			foreach (int height in new[] { 640, 1080, 1920 }) {
				Engine.Reset();
				// Width is 1.5 times the height, for example 1080 gives 1620; the Reset before it
				// makes Boot pick the assets anew for each size.
				Engine.SetScreen(height * 3 / 2, height);
				AsPlayer.Boot();
				ResolutionSwitchController res = Commands.Find("ResolutionSwitch").GetComponent<ResolutionSwitchController>();
				// Tiers by height: 640 gives SD, 1080 gives HD (960 or more), 1920 gives SHD (1800
				// or more).
				string tier = height >= 1800 ? "SHD" : height >= 960 ? "HD" : "SD";
				Assert.Equal(tier + "Atlas", res.ReferenceAtlas.replacement.name);
				Assert.Equal(tier + "Font", res.ReferenceFont.replacement.name);
				Assert.Equal(tier + "BoldFont", res.ReferenceBoldFont.replacement.name);
				Assert.Equal(tier + "ArialFont", res.ReferenceArialFont.replacement.name);
			}
		} finally {
			// Put back in finally so that later tests run at 960x640 even after a failed assert.
			Engine.SetScreen(960, 640);
		}
	}

	[Fact]
	public void MenuRunsForSecondsWithoutAnException()
	{
		// Console.Error is captured during the run and restored in finally, so an exception
		// reported on the error stream without failing any Do step still fails the test.
		TextWriter stderr = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try {
			AsPlayer.Menu();
			AsPlayer.Do("press CollectionBtn");
			Engine.Run(5f);
		} finally {
			Console.SetError(stderr);
		}
		Assert.DoesNotContain("Exception:", log.ToString());
	}
}
