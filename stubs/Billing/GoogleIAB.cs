// Stand-in for the Google in-app billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo), not the real plug-in: there is no store here. The store lists no products, every
// purchase answers unpaid (purchaseFailedEvent) and nothing is owned to consume. Answers arrive a
// frame later, as the plug-in's native callbacks do, from a hidden object kept across scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string orderId;
	public string productId;
	public string signature;
}

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string price;
	public string description;
}

public static class GoogleIAB
{
	public static void purchaseProduct(string sku) { GoogleIABManager.purchase(sku); }

	public static void consumeProduct(string sku) { GoogleIABManager.consume(sku); }
}

public class GoogleIABManager : MonoBehaviour
{
	// The shop subscribes to all of them; those of a paid purchase are never raised here.
#pragma warning disable CS0067
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore CS0067

	static List<Action> pending = new List<Action>();
	static GoogleIABManager instance;

	internal static void purchase(string sku) {
		Send(() => purchaseFailedEvent?.Invoke("unpaid: the store stand-in takes no payment for " + sku));
	}

	// No purchase is ever paid, so nothing is owned.
	internal static void consume(string sku) {
		Send(() => consumePurchaseFailedEvent?.Invoke("not owned: " + sku));
	}

	// Queued for the next frame; a new manager (first use, or after the engine dropped the old one)
	// starts with nothing queued.
	static void Send(Action answer) {
		if (instance == null) {
			pending.Clear();
			GameObject go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<GoogleIABManager>();
		}
		pending.Add(answer);
	}

	void Update() {
		Action[] answers = pending.ToArray();
		pending.Clear();
		foreach (Action a in answers) a();
	}
}
