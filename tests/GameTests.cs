/*
 * Drives whole play sessions through the engine as a player would. InGame.Play goes through the
 * menu, presses Play and waits for scene 2 and the end of the opening pause; tests then spawn
 * fish, throw by touching the screen, press buttons and step frames. Throw aims by simulating
 * coconut flights, Await waits for a named reward, Hit clears fish and throws at a drifting
 * reward, and Until steps frames against a condition and a deadline. Each GameTests case starts on
 * a fresh engine with Console.Error captured, and Dispose fails the case if any captured text
 * contains "Exception:".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// What the player does in the game scene (scene 2), played from the program's start: logged in
// through the menu, Play, then touches and buttons as the player gives them.
static class InGame
{
	// Logs a prepared account in, does inMenu, plays, and runs until "gogogo" is over and the level
	// runs.
	public static void Play(Action<NetworkController, NetworkController.NetworkEventArg> prepare = null, Action inMenu = null)
	{
		// prepare is handed to AsPlayer.Menu. inMenu runs while the menu is shown, before Play is
		// pressed, so inventory changes made there carry into the level.
		AsPlayer.Menu(prepare);
		if (inMenu != null) inMenu();
		AsPlayer.Do("press PlayBtn");
		// Waits for scene 2, then steps at most 90 frames until LevelController.Pause clears; the
		// assert fails the test if the opening pause outlasts that.
		AsPlayer.Until(2);
		for (int i = 0; i < 90 && LevelController.Pause; i++) Engine.Step();
		Assert.False(LevelController.Pause);
	}

	public static Enemy Spawn(Utility.EnemyType type, float x, float y)
	{
		LevelController.enemyController.spawnEnemyAt((int)type, x, y);
		// Takes the last entry marked active in activeCachedObjs as the fish just spawned, which
		// relies on that collection listing a new spawn after older ones.
		return LevelController.enemyController.activeCachedObjs.Last(e => e.Value).Key;
	}

	// Taps (or holds) where a coconut from the hand meets the target moving at velocity.
	public static void Throw(Vector3 target, Vector3 velocity, float hold = 0.1f)
	{
		Vector3 hand = LevelController.player.playerLeftHand.transform.position;
		float best = float.MaxValue;
		Vector3 aim = target;
		// Tries 901 directions across the lower half-circle at speed 14: straight right at i = 0,
		// straight down at i = 450, straight left at i = 900. Each flight is sampled every 0.02 s
		// up to 1.5 s.
		for (int i = 0; i <= 900; i++) {
			Vector3 v0 = new Vector3(MathF.Cos(-MathF.PI * i / 900), MathF.Sin(-MathF.PI * i / 900), 0) * 14f;
			for (float t = 0.02f; t < 1.5f; t += 0.02f) {
				// This is the gap between the coconut under gravity and where the target will be,
				// led by a further 0.1 s beyond the flight time. z is dropped so only the
				// screen-plane gap counts.
				Vector3 miss = hand + v0 * t + Physics.gravity * (t * t / 2) - (target + velocity * (t + 0.1f));
				miss.z = 0;
				if (miss.magnitude < best) {
					best = miss.magnitude;
					// The touch point lies along the best direction, v0/3 from the hand, that is
					// 14/3 ≈ 4.67 units out, rather than at the target itself.
					aim = hand + v0 / 3f;
				}
			}
		}
		Vector3 s = Camera.main.WorldToScreenPoint(aim);
		// The invariant culture keeps '.' as the decimal mark in the command whatever the
		// machine's locale.
		AsPlayer.Do(string.Format(CultureInfo.InvariantCulture, "touch {0} {1} {2}", s.x, s.y, hold));
	}

	// The active reward of that name (a crate, cake or bomb), waiting for it at most the seconds.
	public static Reward Await(string name, float seconds)
	{
		// Each loop advances one frame and counts FrameTime toward the limit, so seconds is game
		// time, not wall time. The method throws if nothing of that name appears in time.
		for (float t = 0; t < seconds; t += Engine.FrameTime) {
			GameObject go = Commands.Find(name);
			if (go != null) return go.GetComponent<Reward>();
			Engine.Step();
		}
		throw new Exception("no " + name + " came");
	}

	// Clears the fish out of the way (as a revive does), then throws at the drifting reward until
	// done, at most three times.
	public static bool Hit(Reward reward, Func<bool> done)
	{
		// Each try stops early once done holds or the reward has been switched off.
		for (int i = 0; i < 3 && !done() && reward.gameObject.activeSelf; i++) {
			// Clears the fish first, so a coconut cannot strike one instead of the reward.
			LevelController.enemyController.resetEnemies();
			Vector3 from = reward.transform.position;
			Engine.Run(0.2f);
			// The reward's movement over 0.2 s gives its velocity, which Throw uses to lead it.
			// For example, 0.3 units in 0.2 s is 1.5 units/s. Up to 1.5 s is then allowed for the
			// hit.
			Throw(reward.transform.position, (reward.transform.position - from) / 0.2f);
			Until(done, 1.5f);
		}
		// Reports the final state, so a reward that vanished before done ever held gives false.
		return done();
	}

	public static bool Until(Func<bool> done, float seconds)
	{
		// Checks done before each frame and once more after the deadline, so a condition met on
		// the last frame still gives true, and a timeout gives false.
		for (float t = 0; t < seconds && !done(); t += Engine.FrameTime) Engine.Step();
		return done();
	}

	public static bool JarsShown()
	{
		// All is true for an empty treasures list, so having no jars counts as shown.
		return LevelController.treasureController.treasures.All(jar => jar.gameObject.activeSelf);
	}
}

public class GameTests : IDisposable
{
	/// <summary>
	/// Kept so that Dispose can put the original error writer back.
	/// </summary>
	readonly TextWriter stderr = Console.Error;
	readonly StringWriter log = new StringWriter();

	public GameTests()
	{
		World.Fresh();
		// From here on, anything written to the error stream lands in log.
		Console.SetError(log);
	}

	// Every test runs with no exception in the scripts' messages, the visual helpers' included (the
	// engine logs them).
	public void Dispose()
	{
		// The stream is restored before the assert, so a failing check still leaves later tests
		// writing to the real stream.
		Console.SetError(stderr);
		Assert.DoesNotContain("Exception:", log.ToString());
	}

	[Fact]
	public void StartSaysGogogoThenFishSpawnAndSwimToTheJars()
	{
		AsPlayer.Menu();
		AsPlayer.Do("press PlayBtn");
		// Without Play's waiting loop, the opening pause is still on right after scene 2 loads.
		AsPlayer.Until(2);
		Assert.Equal("gogogo", AsPlayer.Text("CenterText"));
		Assert.True(LevelController.Pause);
		// The first fish appears within 5 s, and by then the center text object has been removed.
		Assert.True(InGame.Until(() => LevelController.enemyController.activeCachedObjs.Any(e => e.Value), 5f));
		Assert.Null(Commands.Find("CenterText"));
		Enemy fish = LevelController.enemyController.activeCachedObjs.First(e => e.Value).Key;
		float y = fish.transform.position.y;
		Engine.Run(2f);
		Assert.True(fish.transform.position.y > y + 1, "the fish swims up towards the jars");
	}

	[Fact]
	public void AWhaleTurnsAtEachEdgeToFaceTheOtherWay()
	{
		InGame.Play();
		Enemy whale = InGame.Spawn(Utility.EnemyType.YELLOW_WHALE, 4, -10);
		Vector3 start = whale.transform.forward;
		List<Vector3> facing = new List<Vector3>();
		// Into the right edge, back, into the left edge, back.
		foreach (float x in new[] { 11f, 0f, -11f, 0f }) {
			whale.transform.position = new Vector3(x, -10, 0);
			// One frame at each position gives the whale an update there.
			Engine.Step();
			facing.Add(whale.transform.forward);
		}
		// facing[1] comes after a return from the right edge at x = 11, and its forward x must be
		// flipped. facing[3] comes after the left edge at x = -11 and must match the start again.
		// Both are checked to 3 decimals.
		Assert.Equal(-start.x, facing[1].x, 3);
		Assert.Equal(start.x, facing[3].x, 3);
	}

	[Fact]
	public void CombinedMeshesStayWhereTheirPartsWereUnderAMovedTurnedScaledObject()
	{
		GameObject island = new GameObject("Island");
		island.transform.position = new Vector3(5, 2, 0);
		island.transform.rotation = Quaternion.Euler(0, 0, 90);
		island.transform.localScale = new Vector3(2, 2, 2);
		// The island needs its own MeshFilter and renderer; its mesh starts empty, and the
		// combined mesh is read back from it after one frame.
		island.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		island.AddComponent<MeshRenderer>();
		GameObject sand = new GameObject("Sand");
		sand.transform.parent = island.transform;
		sand.transform.localPosition = new Vector3(1, 0, 0);
		sand.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(0, 1, 0) } };
		island.AddComponent<CombineMeshes>();
		Engine.Step();
		// Drawn through the island's transform, the vertex is where the sand had it.
		Vector3 v = island.transform.localToWorldMatrix.MultiplyPoint3x4(island.GetComponent<MeshFilter>().mesh.vertices[0]);
		// Expected point: the sand sits at island-local (1,0,0), which scale 2 makes (2,0,0), the
		// 90° turn about z makes (0,2,0), and the offset (5,2,0) makes (5,4,0). Its vertex (0,1,0)
		// scales to (0,2,0) and turns to (-2,0,0), so the world point is (3,4,0).
		Vector3 was = sand.transform.localToWorldMatrix.MultiplyPoint3x4(new Vector3(0, 1, 0));
		Assert.True((v - was).magnitude < 1e-3f, v + " is not " + was);
	}

	[Fact]
	public void AHeldTapThrowsAPowerCoconutThatKillsAFishForScoreAngerAndACoinThatFliesToTheCounter()
	{
		InGame.Play();
		// 20 health: a coconut's 10 would not kill it, a power coconut's 30 does.
		Enemy fish = InGame.Spawn(Utility.EnemyType.ORANGE_PLANCO, 0.5f, -8);
		// A 1 s hold makes this a held tap. The fish stays still, so the velocity given is zero.
		InGame.Throw(fish.transform.position, Vector3.zero, 1f);
		Assert.True(InGame.Until(() => !fish.gameObject.activeSelf, 1.5f));
		// One kill gives 15 score and 16.5 anger, and the score label shows the same number.
		Assert.Equal(15, LevelController.statsController.Score);
		Assert.Equal("15", AsPlayer.Text("TopRight/Score"));
		Assert.Equal(16.5f, LevelController.player.Anger, 3);
		Assert.Equal(1, LevelController.statsController.enemyKilledTable[Utility.EnemyType.ORANGE_PLANCO]);
		GameObject coin = Commands.Find("Coin");
		Assert.NotNull(coin);
		// After 2.5 s the coin sits exactly on the counter icon, CurrentCoin is 2 and the label
		// shows it.
		Engine.Run(2.5f);
		Assert.Equal(LevelController.animationController.CoinIcon.position, coin.transform.position);
		Assert.Equal(2, LevelController.statsController.CurrentCoin);
		Assert.Equal("2", AsPlayer.Text("TopRight/Coins"));
	}

	[Fact]
	public void TheCrateGivesASpecialWeaponACakeHealsAndAHitBombExplodes()
	{
		InGame.Play();
		// The bomb is awaited first, then the cake, then the crate. The crate is expected within 1
		// s once the cake has been hit.
		Reward bomb = InGame.Await("Bomb", 11f);
		// A hit on the bomb is judged by a BombExplosion object appearing; half a second later the
		// bomb itself is inactive.
		Assert.True(InGame.Hit(bomb, () => Commands.Find("BombExplosion") != null));
		Engine.Run(0.5f);
		Assert.False(bomb.gameObject.activeSelf);

		Reward cake = InGame.Await("Cake", 11f);
		// AdjustCurrentHealth(50) is applied before the baseline is read. The cake must then add
		// between 10 and 20 to the health label's number.
		LevelController.player.AdjustCurrentHealth(50);
		int bitten = Health();
		Assert.True(InGame.Hit(cake, () => LevelController.statsController.Cake == 1));
		Assert.InRange(Health(), bitten + 10, bitten + 20);

		Reward crate = InGame.Await("WoodenCrate", 1f);
		// Any weapon other than Coconut shows the crate was collected. Its number must lie in
		// 1..4, and the CurrentWeapon sprite is named "w_" plus that number, for example w_3.
		Assert.True(InGame.Hit(crate, () => LevelController.player.getCurrentWeaponType() != Utility.WeaponType.Coconut));
		int weapon = (int)LevelController.player.getCurrentWeaponType();
		Assert.InRange(weapon, 1, 4);
		Assert.Equal("w_" + weapon, Commands.Find("CurrentWeapon").GetComponent<UISprite>().spriteName);
	}

	static int Health()
	{
		// Reads the number before '/' in the health label, so "194/200" gives 194. A label with no
		// leading number makes int.Parse throw.
		return int.Parse(AsPlayer.Text("TopLeft/HealthText").Split('/')[0]);
	}

	[Fact]
	public void AFishAtAJarBitesTheHealthBarDropsAndTheWarningShows()
	{
		InGame.Play();
		Assert.Null(Commands.Find("AttackedWarning"));
		Enemy shark = InGame.Spawn(Utility.EnemyType.YELLOW_SHARK, 4, -6);
		// The shark must reach Attack within 5 s and bite within 2 s more.
		Assert.True(InGame.Until(() => shark.CurrentState == Enemy.State.Attack, 5f));
		Assert.True(InGame.Until(() => Health() < 200, 2f));
		// One bite takes 6, and the bar shows the fraction left: 194 / 200 = 0.97.
		Assert.Equal(194, Health());
		Assert.Equal(0.97f, LevelController.guiController.healthBar.sliderValue, 3);
		Assert.NotNull(Commands.Find("AttackedWarning"));
	}

	[Fact]
	public void TheUltimateShowsWhenTheAngerBarIsFullAndHitsEveryFish()
	{
		InGame.Play();
		Assert.Null(Commands.Find("UltimateBtn"));
		Enemy[] fish = {
			InGame.Spawn(Utility.EnemyType.YELLOW_PLANCO, -5, -12),
			InGame.Spawn(Utility.EnemyType.YELLOW_WHALE, 4, -10),
			InGame.Spawn(Utility.EnemyType.YELLOW_SHARK, 0, -14),
		};
		// As after enough kills.
		LevelController.player.Anger = Utility.MAX_ANGER_HIT;
		// The button only exists once anger is at the maximum, and it is gone again after use.
		AsPlayer.Do("press UltimateBtn");
		Assert.True(InGame.Until(() => fish.All(f => !f.gameObject.activeSelf), 1f));
		// The score is the three fishes' scores added together: 10 + 30 + 25 = 65.
		Assert.Equal(10 + 30 + 25, LevelController.statsController.Score);
		Assert.Null(Commands.Find("UltimateBtn"));
		Engine.Run(0.5f);
		// Half a second on, the ultimate effect object is switched off.
		Assert.False(LevelController.player.ultimateAttack.activeSelf);
	}

	[Fact]
	public void EquippedItemsAreEachUsedOnceAndTheServerIsTold()
	{
		string userId = null;
		// In prepare, buys items 15, 17 and 14 on the server, and each purchase replies with Type
		// 11. inMenu then equips them in that order on the inventory screen.
		InGame.Play((net, me) => {
			userId = me.userId;
			foreach (string id in new[] { "15", "17", "14" }) Assert.Equal(11, World.Reply(net, () => net.purchaseItem(me.userId, id)).Type);
		}, () => {
			AsPlayer.Do("press InventoryBtn");
			Engine.Run(0.5f);
			// AsPlayer.Which picks the InventoryItem entry whose item has that id. Pressing the
			// entries in turn fills ItemSlot1 to ItemSlot3 with 15, 17 and 14.
			foreach (int id in new[] { 15, 17, 14 }) AsPlayer.Do("press " + AsPlayer.Which<UIInventoryItem>("InventoryItem", i => i.item != null && i.item.id == id));
			AsPlayer.Do("press InventoryOkBtn");
			Engine.Run(0.5f);
		});
		AsPlayer.Do("press ItemSlot1");
		// Using slot 1 shows DecoyCake, hides the jars and sets the slot's icon to lockedBubble.
		Assert.NotNull(Commands.Find("DecoyCake"));
		Assert.False(InGame.JarsShown());
		Assert.Equal("lockedBubble", Commands.Find("ItemSlot1/Icon").GetComponent<UISprite>().spriteName);
		AsPlayer.Do("press ItemSlot2");
		Assert.NotNull(Commands.Find("SlowDownDessert"));
		AsPlayer.Do("press ItemSlot3");
		Assert.NotNull(Commands.Find("Watermelon"));
		// All three slots read id 0 once they have been used.
		Assert.Equal(new[] { 0, 0, 0 }, MainController.playerStats.weaponSlot.Select(i => i.id));

		// After adjustHealth(50) on the decoy and half a second of play, pressing slot 1 again
		// brings no new DecoyCake.
		LevelController.treasureController.fakeDessert.GetComponent<FakeDessert>().adjustHealth(50);
		Engine.Run(0.5f);
		AsPlayer.Do("press ItemSlot1");
		Assert.Null(Commands.Find("DecoyCake"));
		NetworkController side = AsPlayer.Side();
		// Asked through AsPlayer.Side's controller, the server must list no item with a positive
		// quantity for this account.
		Dictionary<int, InventoryItem> left = World.Reply(side, () => side.getPlayerItems(userId)).inventoryItems;
		Assert.DoesNotContain(left.Values, i => i.quantity > 0);
	}

	[Fact]
	public void PauseStopsThePlayAndResumeGoesOn()
	{
		InGame.Play();
		Enemy fish = InGame.Spawn(Utility.EnemyType.YELLOW_PLANCO, 0, -12);
		AsPlayer.Do("press PauseBtn");
		Assert.NotNull(Commands.Find("PauseScreen"));
		Vector3 at = fish.transform.position;
		Engine.Run(2f);
		// While paused, the fish must not move at all; the positions are compared exactly.
		Assert.Equal(at, fish.transform.position);
		AsPlayer.Do("press ResumeBtn");
		Assert.Null(Commands.Find("PauseScreen"));
		Engine.Run(1f);
		Assert.True(fish.transform.position.y > at.y + 1);
	}

	[Fact]
	public void DeathOffersReviveThenGivingUpUploadsOnceShowsTheCardAndSummaryAndReturnsToTheMenu()
	{
		InGame.Play();
		List<int> replies = new List<int>();
		MainController.networkController.networkEventChange += (s, e) => replies.Add(e.Type);
		// Fish left alone bite until health reaches 0. Up to 90 s of game time is allowed for the
		// Dialog to open, and the game is paused once it does.
		Assert.True(InGame.Until(() => Commands.Find("Dialog") != null, 90f));
		Assert.Equal(0, Health());
		Assert.True(LevelController.Pause);
		List<Enemy> biting = LevelController.enemyController.activeCachedObjs.Where(e => e.Value).Select(e => e.Key).ToList();
		// Revive restores the full 200 health and removes every fish that was active at death.
		AsPlayer.Do("press ReviveBtn");
		Assert.Equal(200, Health());
		Assert.DoesNotContain(biting, fish => fish.gameObject.activeSelf);

		Assert.True(InGame.Until(() => Commands.Find("Dialog") != null, 90f));
		// A score that earns the first card.
		LevelController.statsController.Score += 600;
		int score = LevelController.statsController.Score, coins = LevelController.statsController.CurrentCoin;
		AsPlayer.Do("press GiveUpBtn");
		Assert.Equal("Game Over", AsPlayer.Text("CenterText"));
		Engine.Run(8f);
		// Exactly one reply of Type 24 arrives within 8 s.
		Assert.Equal(new[] { 24 }, replies.Where(t => t == 24));
		// The new coin total is 1100 plus the coins gathered in the level. The summary shows it,
		// and later the menu does too.
		Assert.Equal(1100 + coins, MainController.playerStats.Coin);
		Assert.Equal(score.ToString(), AsPlayer.Text("ScoreCount/Text"));
		Assert.Equal((1100 + coins).ToString(), AsPlayer.Text("CoinCount/Text"));
		Assert.NotNull(Commands.Find("CardReward/Card"));
		// The card earned is card 1, now held once.
		Assert.Equal(1, MainController.playerStats.cards[1].quantity);

		AsPlayer.Do("press MenuBtn");
		// Scene 1 is awaited, and then one more second lets the menu's labels update.
		AsPlayer.Until(1);
		Engine.Run(1f);
		Assert.Equal((1100 + coins).ToString(), AsPlayer.Text("CoinNumber"));
		Assert.StartsWith("Your Rank", AsPlayer.Text("SelfRank"));
	}

	[Fact]
	public void AFishTakesTheServersDamagePerHitAndDiesOnlyAtZero()
	{
		InGame.Play();
		Enemy fish = InGame.Spawn(Utility.EnemyType.ORANGE_PLANCO, 0, -12);
		// ORANGE_PLANCO starts at 20. A coconut leaves 10 and puts it in Attacked, the first
		// banana puts it in PreKilled, and the next banana leaves currentHealth at exactly 0.
		fish.gotAttacked(Utility.WeaponType.Coconut, 0);
		Assert.Equal(10, fish.enemyHealthRef.currentHealth);
		Assert.Equal(Enemy.State.Attacked, fish.CurrentState);
		fish.gotAttacked(Utility.WeaponType.Banana, 0);
		Assert.Equal(Enemy.State.PreKilled, fish.CurrentState);
		fish.gotAttacked(Utility.WeaponType.Banana, 0);
		Assert.Equal(0, fish.enemyHealthRef.currentHealth);
		// Half a second later the fish is gone, and it has scored 15, the same as a thrown kill.
		Engine.Run(0.5f);
		Assert.False(fish.gameObject.activeSelf);
		Assert.Equal(15, LevelController.statsController.Score);
	}

	[Fact]
	public void TheDecoyDrawsTheBitesThenGivesTheJarsBack()
	{
		InGame.Play();
		// Uses the decoy directly through the player, without going through the menu.
		LevelController.player.useItem(Utility.WeaponType.FakeDessert, 0);
		Enemy shark = InGame.Spawn(Utility.EnemyType.YELLOW_SHARK, 3, -12);
		Assert.True(InGame.Until(() => shark.CurrentState == Enemy.State.Attack, 5f));
		// While the decoy stands, the attacking shark leaves health at 200. Once the jars are back
		// and fakeDessert is null, bites reach health again within 10 s.
		Engine.Run(2f);
		Assert.Equal(200, Health());
		Assert.True(InGame.Until(InGame.JarsShown, 10f));
		Assert.Null(LevelController.treasureController.fakeDessert);
		Assert.True(InGame.Until(() => Health() < 200, 10f));
	}

	[Fact]
	public void ASpecialWeaponLastsItsTimeAndAPineappleOneThrowThenTheHandGoesBackToCoconuts()
	{
		InGame.Play();
		LevelController.player.changeWeapon(Utility.WeaponType.Banana);
		// After 9 s the banana is still held, with its timer between 0.05 and 0.15. 1.5 s later it
		// has run out, and both the hand and the CurrentWeapon sprite are back to coconut, w_0.
		Engine.Run(9f);
		Assert.Equal(Utility.WeaponType.Banana, LevelController.player.getCurrentWeaponType());
		Assert.InRange(LevelController.guiController.weaponTimer.sliderValue, 0.05f, 0.15f);
		Engine.Run(1.5f);
		Assert.Equal(Utility.WeaponType.Coconut, LevelController.player.getCurrentWeaponType());
		Assert.Equal("w_0", Commands.Find("CurrentWeapon").GetComponent<UISprite>().spriteName);

		LevelController.player.changeWeapon(Utility.WeaponType.Pineapple);
		// One throw at a still point makes a Pineapple object and switches the weapon straight
		// back to Coconut.
		InGame.Throw(new Vector3(0, -6, 0), Vector3.zero);
		Assert.NotNull(Commands.Find("Pineapple"));
		Assert.Equal(Utility.WeaponType.Coconut, LevelController.player.getCurrentWeaponType());
	}
}
