using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shared by the tests: the game server stand-in started once in-process on a free loopback port,
// the game pointed at it, and a fresh engine for each test.
static class World
{
	static GameServer server;
	static int accounts;
	public static string PrefsPath;

	public static void Fresh()
	{
		if (server == null) {
			int port = FreePort();
			server = new GameServer(Path.Combine(AppContext.BaseDirectory, "seed.json"));
			server.start(port);
			Environment.SetEnvironmentVariable("GATEWAY_URL", "http://127.0.0.1:" + port + "/gateway.php");
			PrefsPath = Path.Combine(Path.GetTempPath(), "game-tests-" + port + ".json");
			Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", PrefsPath);
		}
		File.Delete(PrefsPath);
		Engine.Reset();
	}

	public static int FreePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	// A name no other test has used on this server.
	public static string NewAccount()
	{
		return "tester" + (++accounts) + DateTime.Now.Ticks % 100000;
	}

	// Runs the call, then frames until the controller raises an event; returns the events raised.
	public static List<NetworkController.NetworkEventArg> Events(NetworkController net, Action call)
	{
		List<NetworkController.NetworkEventArg> seen = new List<NetworkController.NetworkEventArg>();
		NetworkController.NetworkEventHandler handler = (s, e) => seen.Add(e);
		net.networkEventChange += handler;
		call();
		for (int i = 0; i < 60 && seen.Count == 0; i++) Engine.Step();
		net.networkEventChange -= handler;
		return seen;
	}

	public static NetworkController.NetworkEventArg Reply(NetworkController net, Action call)
	{
		List<NetworkController.NetworkEventArg> seen = Events(net, call);
		Assert.NotEmpty(seen);
		return seen[0];
	}
}
