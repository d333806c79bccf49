// Stand-in for the Google in-app billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo), not the real plug-in: there is no store here. The store lists no products and every
// purchase answers unpaid (purchaseFailedEvent). Only a test's own call to
// GoogleIABManager.SimulatePurchaseSucceeded makes the store answer paid. Answers arrive a frame
// later, as the plug-in's native callbacks do, from a hidden object kept across scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string orderId;
	public string productId;
	public string originalJson;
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
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static List<GooglePurchase> owned = new List<GooglePurchase>();
	static List<Action> pending = new List<Action>();
	static GoogleIABManager instance;

	// Test hook: the store answers paid for p (its purchaseData is p.originalJson).
	public static void SimulatePurchaseSucceeded(GooglePurchase p) {
		Send(() => {
			owned.Add(p);
			purchaseCompleteAwaitingVerificationEvent?.Invoke(p.originalJson, p.signature);
			purchaseSucceededEvent?.Invoke(p);
		});
	}

	internal static void purchase(string sku) {
		Send(() => purchaseFailedEvent?.Invoke("unpaid: the store stand-in takes no payment for " + sku));
	}

	// Consumes a purchase the store answered paid; anything else is not owned.
	internal static void consume(string sku) {
		GooglePurchase p = owned.Find(o => o.productId == sku);
		owned.Remove(p);
		if (p != null) Send(() => consumePurchaseSucceededEvent?.Invoke(p));
		else Send(() => consumePurchaseFailedEvent?.Invoke("not owned: " + sku));
	}

	// Queued for the next frame; a new manager (first use, or after the engine dropped the old one)
	// starts with nothing queued or owned.
	static void Send(Action answer) {
		if (instance == null) {
			pending.Clear();
			owned.Clear();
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
