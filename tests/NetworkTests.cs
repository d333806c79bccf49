/*
 * Exercises NetworkController against the in-process game server. Each call is made, then frames
 * are stepped until the controller raises its event, whose Type and fields are checked. NewPlayer
 * registers a unique account and logs it in, and its login reply supplies the userId, money, lives
 * and messages that later calls use. The tests cover registration, login, guest accounts,
 * purchases, starting and uploading a game, ranking, message claims and an unreachable server.
 */
using System;
using UnityEngine;
using Xunit;

// NetworkController's calls against the game server stand-in, through the engine's coroutines and WWW.
public class NetworkTests
{
	/// <summary>
	/// A fresh controller is made on each test's new engine, so no subscriptions carry over.
	/// </summary>
	NetworkController net;

	public NetworkTests()
	{
		World.Fresh();
		net = new GameObject("net").AddComponent<NetworkController>();
	}

	NetworkController.NetworkEventArg Reply(Action call)
	{
		// Fails if no event arrives within the frames World.Reply allows, and returns the first
		// event raised.
		return World.Reply(net, call);
	}

	NetworkController.NetworkEventArg NewPlayer(out string account)
	{
		// The name is unused on this server, so registering gives Type 8, and logging in with the
		// credentials the registration returned gives Type 7.
		string name = World.NewAccount();
		account = name;
		NetworkController.NetworkEventArg made = Reply(() => net.register(name, "secret"));
		Assert.Equal(8, made.Type);
		NetworkController.NetworkEventArg login = Reply(() => net.login(made.account, made.password, true));
		Assert.Equal(7, login.Type);
		return login;
	}

	[Fact]
	public void RegisterRefusesTakenNameAndBadFormat()
	{
		string account;
		NewPlayer(out account);
		// Registering the same name again replies with Type 19 and resultCode -1. A name with '!'
		// gives resultCode -2. An empty name raises no event at all, so Events returns an empty
		// list.
		NetworkController.NetworkEventArg taken = Reply(() => net.register(account, "other"));
		Assert.Equal(19, taken.Type);
		Assert.Equal(-1, taken.resultCode);
		NetworkController.NetworkEventArg bad = Reply(() => net.register("a!", "secret"));
		Assert.Equal(-2, bad.resultCode);
		Assert.Empty(World.Events(net, () => net.register("", "secret")));
	}

	[Fact]
	public void LoginChecksThePassword()
	{
		string account;
		NewPlayer(out account);
		// A wrong password gives Type 28 instead of 7. A correct one returns a non-empty userId
		// and at least one message.
		Assert.Equal(28, Reply(() => net.login(account, "wrong", false)).Type);
		NetworkController.NetworkEventArg ok = Reply(() => net.login(account, "secret", false));
		Assert.Equal(7, ok.Type);
		Assert.False(string.IsNullOrEmpty(ok.userId));
		Assert.NotEmpty(ok.messages);
	}

	[Fact]
	public void GuestGetsAnAccountThatLogsIn()
	{
		// A guest registration returns its own account and password, and they log in like a named
		// account.
		NetworkController.NetworkEventArg guest = Reply(() => net.guestRegister());
		Assert.Equal(8, guest.Type);
		Assert.Equal(7, Reply(() => net.login(guest.account, guest.password, true)).Type);
	}

	[Fact]
	public void BuyingSpendsMoneyUntilThereIsTooLittle()
	{
		string account;
		NetworkController.NetworkEventArg player = NewPlayer(out account);
		// Item 17 costs 5 cash; a new player has 10.
		NetworkController.NetworkEventArg first = Reply(() => net.purchaseItem(player.userId, "17"));
		Assert.Equal(11, first.Type);
		// The reply carries the cash left: 10 - 5 = 5. A second buy leaves 0, so the third is
		// refused with Type 12.
		Assert.Equal(player.cash - 5, first.cash);
		Assert.Equal(17, first.itemId);
		Reply(() => net.purchaseItem(player.userId, "17"));
		Assert.Equal(12, Reply(() => net.purchaseItem(player.userId, "17")).Type);
	}

	[Fact]
	public void PlayNeedsALifeAndOwnedItems()
	{
		string account;
		NetworkController.NetworkEventArg player = NewPlayer(out account);
		// Item 11 is not owned, so the start is refused with Type 17 and resultCode -2 without
		// spending a life. The loop then starts player.life games, each giving Type 13, and the
		// next start is refused with resultCode -1.
		NetworkController.NetworkEventArg unowned = Reply(() => net.startGame(player.userId, 11, 0, 0));
		Assert.Equal(17, unowned.Type);
		Assert.Equal(-2, unowned.resultCode);
		for (int i = 0; i < player.life; i++) {
			Assert.Equal(13, Reply(() => net.startGame(player.userId, 0, 0, 0)).Type);
		}
		NetworkController.NetworkEventArg noLife = Reply(() => net.startGame(player.userId, 0, 0, 0));
		Assert.Equal(17, noLife.Type);
		Assert.Equal(-1, noLife.resultCode);
	}

	[Fact]
	public void UploadAddsCoinsAwardsACardAndRanks()
	{
		string account;
		NetworkController.NetworkEventArg player = NewPlayer(out account);
		NetworkController.NetworkEventArg play = Reply(() => net.startGame(player.userId, 0, 0, 0));
		// The upload uses the playId from startGame. Score 600 with 30 coins adds exactly 30 to
		// the coin total and awards card 1, and the rank list then holds a score of 600 with a
		// positive own rank.
		NetworkController.NetworkEventArg upload = Reply(() => net.uploadScore(player.userId, play.playId, 600, 30, "[{\"id\":\"21\",\"qty\":\"3\"}]"));
		Assert.Equal(24, upload.Type);
		Assert.Equal(player.coin + 30, upload.coin);
		Assert.Equal(1, upload.cardRewardId);
		NetworkController.NetworkEventArg rank = Reply(() => net.getRank(player.userId));
		Assert.Equal(18, rank.Type);
		Assert.Contains(rank.playerRanks, r => r.score == 600);
		Assert.True(rank.selfRank > 0);
	}

	[Fact]
	public void ClaimingAMessageWorksOnce()
	{
		string account;
		NetworkController.NetworkEventArg player = NewPlayer(out account);
		string id = null;
		// Leaves id at the last key enumerated; any of the account's messages will do.
		foreach (string key in player.messages.Keys) id = key;
		NetworkController.NetworkEventArg claim = Reply(() => net.receiveMsg(player.userId, id));
		Assert.Equal(35, claim.Type);
		Assert.Equal(id, claim.rewardId);
		// Claiming the same message again gives Type 36 instead of 35.
		Assert.Equal(36, Reply(() => net.receiveMsg(player.userId, id)).Type);
	}

	[Fact]
	public void ServerDownRaisesNetworkError()
	{
		string gateway = Environment.GetEnvironmentVariable("GATEWAY_URL");
		// FreePort has released that port, so nothing listens there and the call fails with Type
		// 9. The finally block restores the address so later tests reach the server again.
		Environment.SetEnvironmentVariable("GATEWAY_URL", "http://127.0.0.1:" + World.FreePort() + "/gateway.php");
		try {
			Assert.Equal(9, Reply(() => net.login("someone", "secret", false)).Type);
		} finally {
			Environment.SetEnvironmentVariable("GATEWAY_URL", gateway);
		}
	}
}
