/*
 * Sends game-server requests and turns each JSON reply into an event for subscribers. Each public
 * request method builds a JSON request string, prepareRequest signs it with md5 of the method name
 * and wraps it in a URL-encoded GET through WWW, and a matching coroutine waits for the download.
 * The coroutine parses the reply with SimpleJSON, fills a NetworkEventArg with a numeric Type and
 * the fields for that reply, and raises networkEventChange through onNetworkEventChange. The
 * account and pass fields carry credentials from login or register into their success events, and
 * currentState records the kind of the latest request sent, not whether its reply has arrived.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using SimpleJSON;

public class NetworkController : MonoBehaviour
{
	/// <summary>
	/// One payload class serves every event: a handler sets Type plus only the fields its reply
	/// carries, so all other fields keep their defaults (0, 0f or null) and listeners must choose
	/// which fields to read from Type.
	/// </summary>
	public class NetworkEventArg : EventArgs
	{
		int _eventType;
		public    int Type { get { return _eventType; } set { _eventType = value; } }	
		/// <summary>
		/// Set only by the login, register, quick register and start-game failure paths, holding
		/// the server's non-1 resultCode.
		/// </summary>
		public    int resultCode;
		public    string userId;
		public    string account;
		public    string password;
		public    int coin;
		public    int cash;
		public    float shopVersion;
		public    float weaponVersion;
		public    int loginMethod;
		public    int life;
		public    int itemId;
		/// <summary>
		/// Holds the whole raw reply text of the shop request; nothing here parses it further.
		/// </summary>
		public    string shopConfig;
		/// <summary>
		/// Holds the whole raw reply text of the weapon request, like shopConfig.
		/// </summary>
		public    string weaponValues;
		/// <summary>
		/// Filled from selfRank in the ranking reply, next to playerRanks.
		/// </summary>
		public    int selfRank;
		public    string playId;
		
		public    PlayerRank[] playerRanks;
		
		public    Dictionary<int, Card> cards;
		public    Dictionary<int, InventoryItem> inventoryItems;
		
		public    int slotIndex;
		/// <summary>
		/// Set to -1 when the uploadScore reply has an empty or missing cardId, otherwise the
		/// parsed card id.
		/// </summary>
		public int cardRewardId;
		/// <summary>
		/// Filled from the reply's countdown field by the login, start-game and check-life
		/// handlers.
		/// </summary>
		public int time;
		
		public int hp;
		
		// msg
		public	List<News> news;
		/// <summary>
		/// Keyed by the message id string, the same string that receiveMsg sends back and that the
		/// claim event returns as rewardId.
		/// </summary>
		public	Dictionary<string,Message> messages;
		
		// reward
		public	int rewardType;
		public	int rewardQty;
		public	int rewardItemId;
		public	string rewardId;
		public	DailyReward[] dailyReward;
		
		public	int dailyCount;
	}
	
	// Named values of NetworkEventArg.Type
	public enum NETWORK_EVENT
	{
		/// <summary>
		/// Raised for every WWW error and by several handlers for failures or replies without
		/// resultCode; codes missing from this enum are written as literals in the handlers.
		/// </summary>
		SERVER_RESPONSE_ERROR = 9,
		/// <summary>
		/// Used by WaitForStartGameRequest for a failed playGame, with resultCode set; its success
		/// code is the literal 13.
		/// </summary>
		START_GAMEPLAY = 17,
		USE_UPGRADE_ITEM = 20,
		CHECK_LIFE = 22,
		CLAIM_REWARD = 35,
		CLAIM_REWARD_FAILED = 36,
		PLAYER_RECEIVE_WAVE = 37,
	}
	
	public delegate void NetworkEventHandler(object sender, NetworkEventArg e);
	
	/// <summary>
	/// Written by every request method except checkLife; no reply handler resets it, so it can name
	/// a request whose reply has already come back.
	/// </summary>
	public NetworkState currentState;
	public enum NetworkState
	{
		Register,
		GuestResgister,
		Login,
		PlayerItems,
		PlayerCards,
		WeaponValue,
		ShopItem,
		Ranking,
		StartGame,
		PurchaseItem,
		UseItem,
		UseInGameItem,
		IAP,
		UploadScore,
		DailyReward,
		News,
		Messages,
	}
	
	public event NetworkEventHandler networkEventChange;
	protected virtual void onNetworkEventChange(NetworkEventArg e)
	{
		// With no subscribers the event field is null and the reply is dropped without any error.
		if (networkEventChange != null) networkEventChange(this, e);
	}
	
	/// <summary>
	/// The signature is md5 of the method name alone, so it is the same for every call of one
	/// method whatever its parameters; the request JSON goes URL-escaped into the query string.
	/// </summary>
	WWW prepareRequest(string request, string method)
	{
		string signed = md5(method);
		
	    // The gateway address is read from the GATEWAY_URL environment variable on each call,
	    // falling back to a built-in default when it is unset.
	    string url = (Environment.GetEnvironmentVariable("GATEWAY_URL") ?? "http://api.example/gateway.php")+"?request="+WWW.EscapeURL(request)+"&signed="+signed;
		
		// Creating the WWW starts the GET at once; the caller hands it to a coroutine that yields
		// on it.
		return new WWW(url);
	}
	
	/// <summary>
	/// Credentials of the latest login or register call; their success handlers copy these fields,
	/// so a second call made before the first reply arrives changes what the first event reports.
	/// </summary>
	private string account;
	private string pass;
	
	public void login(string account, string pass, bool autoLogin)
	{
		// Empty strings end the call with no request, no event and no state change.
		if (account == string.Empty || pass == string.Empty) {
			return;
		}
		
		this.account = account;
		int loginMethod = 0;
		// With autoLogin the password is sent unchanged with loginMethod 0, so it must already be
		// the hashed form; a manual login hashes it and uses loginMethod 1.
		if (!autoLogin)
		{
			loginMethod = 1;
			// md5 appends its own suffix as well, so the hashed text is the password followed by
			// the suffix twice; register hashes the same way, which keeps both results equal for
			// one password.
			this.pass = md5(pass + "SALT_PLACEHOLDER").ToLower();
		}
		else
		{
			loginMethod = 0;
			this.pass = pass;
		}

		// Backslashes are doubled before quotes are escaped: a"b becomes a\"b, while escaping
		// quotes first would have its added backslash doubled again to a\\"b.
		string request = "{\"method\":\"login\",\"param\":{\"account\":\""+this.account.Replace("\\", "\\\\").Replace("\"", "\\\"")+"\",\"password\":\""+this.pass+"\"}}";
		
		WWW www = prepareRequest(request, "login");
		// StartCoroutine runs the coroutine only up to its yield on the WWW, so currentState below
		// is set before any reply is processed.
		StartCoroutine(WaitForLoginRequest(www,loginMethod));
		
		//update currentState of NetworkController
		currentState = NetworkState.Login;
	}
	
	public void register(string account, string pass)
	{
		if (account == string.Empty || pass == string.Empty) {
			return;
		}
		
		// The account is lowercased here, while login sends the account as given.
		this.account = account.ToLower();
		this.pass = md5(pass + "SALT_PLACEHOLDER").ToLower();// force lower case
		
		// The source flag is 1 on Android and 0 on every other platform, sent as a quoted string.
		int source = (Application.platform == RuntimePlatform.Android) ? 1 : 0;
		
		string request = "{\"method\":\"register\",\"param\":{\"account\":\""+this.account.Replace("\\", "\\\\").Replace("\"", "\\\"")+"\",\"password\":\""+this.pass+"\",\"nickname\":\"\",\"deviceId\":\""+SystemInfo.deviceUniqueIdentifier +"\",\"source\":\""+source+"\"}}";
		
		WWW www = prepareRequest(request, "register");
		StartCoroutine(WaitForRegisterRequest(www));
		
		//update currentState of NetworkController
		currentState = NetworkState.Register;
    }
	
	public void guestRegister()
	{
		int source = (Application.platform == RuntimePlatform.Android) ? 1 : 0;
		
		// Only the device id and source are sent; the account and password come back in the reply
		// and reach listeners through the Type 8 event.
		string request = "{\"method\":\"quickRegister\",\"param\":{\"deviceId\":\""+SystemInfo.deviceUniqueIdentifier+"\",\"source\":\""+source+"\"}}";
		
		WWW www = prepareRequest(request, "quickRegister");
		
		StartCoroutine(WaitForQuickRegisterRequest(www));
		
		//update currentState of NetworkController
		currentState = NetworkState.GuestResgister;
    }
	
	/// <summary>
	/// The reply arrives as Type 10 with inventoryItems, or 9 on failure.
	/// </summary>
	public void getPlayerItems(string userId)
	{
		string request = "{\"method\":\"getUserProps\",\"param\":{\"userId\":\""+userId+"\"}}";
		WWW www = prepareRequest(request, "getUserProps");
		StartCoroutine(WaitForGetUserPropsRequest(www));
		
		//update currentState of NetworkController
		currentState = NetworkState.PlayerItems;
	}
	
	/// <summary>
	/// The reply arrives as Type 16 with cards, or 9 on failure.
	/// </summary>
	public void getPlayerCards(string userId)
	{
		string request = "{\"method\":\"getUserCard\",\"param\":{\"userId\":\""+userId+"\"}}";
		WWW www = prepareRequest(request, "getUserCard");
		StartCoroutine(WaitForGetPlayerCardsRequest(www));
		
		//update currentState of NetworkController
		currentState = NetworkState.PlayerCards;
	}
	
	/// <summary>
	/// The reply arrives as Type 15 carrying the raw reply text in shopConfig, or 9 on failure.
	/// </summary>
	public void getShopItemValues(string userId)
	{
		string request = "{\"method\":\"getPropsValue\",\"param\":{\"userId\":\""+userId+"\"}}";
		WWW www = prepareRequest(request, "getPropsValue");
		StartCoroutine(WaitForGetShopItemsRequest(www));
		
		//update currentState of NetworkController
		currentState = NetworkState.ShopItem;
	}
	
	/// <summary>
	/// The reply arrives as Type 14 carrying the raw reply text in weaponValues, or 9 on failure.
	/// </summary>
	public void getWeaponValue(string userId)
	{
		string request = "{\"method\":\"getWeaponValue\",\"param\":{\"userId\":\""+userId+"\"}}";
		WWW www = prepareRequest(request, "getWeaponValue");
		StartCoroutine(WaitForGetWeaponValueRequest(www));
		
		//update currentState of NetworkController
		currentState = NetworkState.WeaponValue;
	}
	
	public void purchaseItem(string userId, string itemId)
	{
		// The quantity is fixed at 1; the reply is Type 11 with the new cash, coin, life and hp,
		// or 12 on failure.
		string request = "{\"method\":\"buyProps\",\"param\":{\"userId\":\""+userId+"\",\"propsId\":\""+itemId+"\",\"qty\":1}}";
		WWW www = prepareRequest(request, "buyProps");
		StartCoroutine(WaitForBuyPropsRequest(www));
		
		//update currentState of NetworkController
		currentState = NetworkState.PurchaseItem;
	}
	
	public void startGame(string userId, int props1, int props2, int props3)
	{
		// The three props ids are sent as quoted strings; success is Type 13 carrying the playId
		// that inGameUseItem and uploadScore need.
		string request = "{\"method\":\"playGame\",\"param\":{\"userId\":\""+userId+"\",\"props1\":\""+props1+"\",\"props2\":\""+props2+"\",\"props3\":\""+props3+"\"}}";
		WWW www = prepareRequest(request, "playGame");
		StartCoroutine(WaitForStartGameRequest(www));
		
		//update currentState of NetworkController
		currentState = NetworkState.StartGame;
	}
	
	public void getRank(string userId)
	{
		// The reply arrives as Type 18 with playerRanks and selfRank, or 9 on failure.
		string request = "{\"method\":\"getScoreRank\",\"param\":{\"userId\":\""+userId+"\"}}";
		WWW www = prepareRequest(request, "getScoreRank");
		StartCoroutine(WaitForRankRequest(www));
		
		//update currentState of NetworkController
		currentState = NetworkState.Ranking;
	}
	
	public void useItem(string userId, int itemId)
	{
		// useItem and inGameUseItem share WaitForUseItemRequest and both succeed as Type 20 or
		// fail as 21, so only currentState tells their replies apart.
		string request = "{\"method\":\"useProps\",\"param\":{\"userId\":\""+userId+"\",\"propsId\":\""+itemId+"\"}}";
		WWW www = prepareRequest(request, "useProps");
		StartCoroutine(WaitForUseItemRequest(www));

		currentState = NetworkState.UseItem;
	}
	
	public void inGameUseItem(string userId, string playId, int itemId, int slotIndex)
	{
		// The slot index goes out as index, and the handler reads index and propsId back from the
		// reply into slotIndex and itemId.
		string request = "{\"method\":\"inGameUseProps\",\"param\":{\"userId\":\""+userId+"\",\"playId\":\""+playId+"\",\"propsId\":\""+itemId+"\",\"index\":\""+slotIndex+"\"}}";
		WWW www = prepareRequest(request, "inGameUseProps");
		StartCoroutine(WaitForUseItemRequest(www));

		currentState = NetworkState.UseInGameItem;
	}
	
	public void uploadScore(string userId,string playId, int score, int coin, string enemyList)
	{
		// enemyList is inserted without quotes, so the caller must pass text that is already a
		// JSON value such as an array.
		string request = "{\"method\":\"uploadScore\",\"param\":{\"userId\":\""+userId+"\",\"playId\":\""+playId+"\",\"score\":\""+score+"\",\"coin\":\""+coin+"\",\"enemyList\":"+enemyList+"}}";
		
		WWW www = prepareRequest(request, "uploadScore");
		StartCoroutine(WaitForUploadScoreRequest(www));
		
		currentState = NetworkState.UploadScore;
	}
	
	public void checkLife(string userId)
	{
		// Unlike the other requests this leaves currentState unchanged; the reply is Type 22 with
		// life and countdown, or 23.
		string request = "{\"method\":\"checkLife\",\"param\":{\"userId\":\""+userId+"\"}}";
		WWW www = prepareRequest(request, "checkLife");
		StartCoroutine(WaitForCheckLifeRequest(www));
	}
	
	public void appleTopup(string userId, string topupId, string receipt, string orderId)
	{
		// Apple and Google top-ups share WaitForTopupRequest, which raises 26 with the new coin
		// and cash, 27 on another resultCode and 9 otherwise.
		string request = "{\"method\":\"appleTopup\",\"param\":{\"userId\":\""+userId+"\",\"topupId\":\""+topupId+"\",\"receipt\":\""+receipt+"\",\"orderId\":\""+orderId+"\"}}";
		WWW www = prepareRequest(request, "appleTopup");
		StartCoroutine(WaitForTopupRequest(www));
		
		currentState = NetworkState.IAP;
	}
	
	public void googleTopup(string userId, string topupId, string purchaseData, string signature, string orderId)
	{
		// The four purchase fields are read out of purchaseData as strings before being copied
		// into the request.
		JSONNode parseData = JSON.Parse(purchaseData);
		string packageName = parseData["packageName"];
		string purchaseTime = parseData["purchaseTime"];
		string purchaseState = parseData["purchaseState"];
		string purchaseToken = parseData["purchaseToken"];
		
		// The token and signature are URL-escaped here, and prepareRequest escapes the whole
		// request again when building the URL.
		purchaseToken = WWW.EscapeURL(purchaseToken);
		signature = WWW.EscapeURL(signature);
		
		string request = "{\"method\":\"googleTopup\",\"param\":{\"userId\":\""+userId+"\",\"productId\":\""+topupId+"\",\"packageName\":\""+packageName+"\",\"purchaseTime\":\""+purchaseTime+"\",\"packageName\":\""+packageName+"\",\"purchaseState\":\""+purchaseState+"\",\"purchaseToken\":\""+purchaseToken+"\",\"signature\":\""+signature+"\",\"orderId\":\""+orderId+"\"}}";
		WWW www = prepareRequest(request, "googleTopup");
		StartCoroutine(WaitForTopupRequest(www));
		
		currentState = NetworkState.IAP;
	}
	
	public void getDailyRewardValue(string userId)
	{
		// The reply arrives as Type 31 with dailyReward, 32 on another resultCode, 9 otherwise.
		string request = "{\"method\":\"getDailyRewardValue\",\"param\":{\"userId\":\""+userId+"\"}}";
		WWW www = prepareRequest(request, "getDailyRewardValue");
		StartCoroutine(WaitForDailyRewardRequest(www));
		
		currentState = NetworkState.DailyReward;
	}
	
	public void getNews(string userId)
	{
		// The reply arrives as Type 30 with news, 29 on another resultCode, 9 otherwise.
		string request = "{\"method\":\"getNews\",\"param\":{\"userId\":\""+userId+"\"}}";
		WWW www = prepareRequest(request, "getNews");
		StartCoroutine(WaitForGetNewsRequest(www));

		currentState = NetworkState.News;
	}
	
	public void receiveMsg(string userId, string id)
	{
		// id is a message id from the login event's messages; the claim arrives as CLAIM_REWARD or
		// CLAIM_REWARD_FAILED.
		string request = "{\"method\":\"receiveMsg\",\"param\":{\"userId\":\""+userId+"\",\"id\":\""+id+"\"}}";
		WWW www = prepareRequest(request, "receiveMsg");
		StartCoroutine(WaitForReceiveMsgRequest(www));

		currentState = NetworkState.Messages;
	}
	
	public string md5(string str)
	{
		// A fixed suffix is appended before hashing, so the result is never the plain MD5 of the
		// input.
		str = str + "SALT_PLACEHOLDER";
        byte[] encodedPassword = Encoding.UTF8.GetBytes(str);
        byte[] hash = new MD5CryptoServiceProvider().ComputeHash(encodedPassword);
        // BitConverter gives pairs such as 1A-2B for the 16 hash bytes; dropping the dashes leaves
        // 32 hex digits, then lowercased.
        string encoded = BitConverter.ToString(hash).Replace("-", string.Empty);
        return encoded.ToLower();
	}
	
	// wait for Login
	IEnumerator WaitForLoginRequest(WWW www, int loginMethod)
	{
		// Suspends the coroutine until the download ends, whether it succeeded or failed.
		yield return www;
		
		// A non-null error means the transfer itself failed, so the body is not parsed and only
		// Type 9 is raised.
		if (www.error != null)
		{
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			
			// The resultCode node is cast to string and parsed; only 1 counts as success, and a
			// non-numeric value makes int.Parse throw, ending the coroutine without any event.
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				//result Ok!
				NetworkEventArg arg = new NetworkEventArg();
				// Type 7 is the login success code, with the user fields and versions copied from
				// the reply.
				arg.Type = 7;
				arg.userId = (string)N["user"]["id"];
				arg.coin = int.Parse((string)N["user"]["coin"]);
				arg.cash = int.Parse((string)N["user"]["cash"]);
				arg.life = int.Parse((string)N["user"]["life"]);
				arg.hp = int.Parse((string)N["user"]["hp"]);
				// Versions are parsed as double and then narrowed to float.
				arg.shopVersion = (float)(double.Parse((string)N["propsVer"]));
				arg.weaponVersion = (float)(double.Parse((string)N["weaponVer"]));
				arg.loginMethod = loginMethod;
				arg.account = this.account;
				// For a manual login this is the hashed password, which login with autoLogin true
				// can later send unchanged.
				arg.password = this.pass;
				arg.dailyCount = int.Parse((string)N["dailyCount"]);
				arg.time = int.Parse((string)N["countdown"]);
				
				JSONArray msg = N["msg"] as JSONArray;
				Dictionary<string,Message> messages = new Dictionary<string,Message>();
				// An empty msg array yields an empty dictionary; a repeated id makes Add throw, so
				// no event is raised.
				for (int i = 0; i < msg.Count; i++)
			    {
					messages.Add((string)msg[i]["id"], new Message((string)msg[i]["id"], int.Parse((string)msg[i]["type"]), int.Parse((string)msg[i]["itemId"]), int.Parse((string)msg[i]["qty"])));
			    }
				
				arg.messages = messages;
				
				onNetworkEventChange(arg);
			}
			else if (N["resultCode"] != null)
			{
				// Another resultCode raises Type 28 with that code; a reply with no resultCode at
				// all raises nothing.
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 28;
				arg.resultCode = int.Parse((string)N["resultCode"]);
				onNetworkEventChange(arg);	
			}
		}
	}
	
	// wait for Register
	IEnumerator WaitForRegisterRequest(WWW www)
	{
		yield return www;
		
		if (www.error != null)
		{
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				//result Ok!
				NetworkEventArg arg = new NetworkEventArg();
				// Credentials come from the fields that register set just before the request.
				arg.account = this.account;
				arg.password = this.pass;
				arg.Type = 8;
				onNetworkEventChange(arg);
			}
			else if (N["resultCode"] != null)
			{
				NetworkEventArg arg = new NetworkEventArg();
				// Register failures raise Type 19 with the server's resultCode.
				arg.Type = 19;
				arg.resultCode = int.Parse((string)N["resultCode"]);
				onNetworkEventChange(arg);	
			}
		}
	}
	
	IEnumerator WaitForQuickRegisterRequest(WWW www)
	{
		yield return www;
		if (www.error != null)
		{
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				//result Ok!
				string account = (string)N["account"];
				string password = (string)N["password"];
				
				NetworkEventArg arg = new NetworkEventArg();
				arg.account = account;
				arg.password = password;
				arg.Type = 8;
				onNetworkEventChange(arg);
			}
			else if (N["resultCode"] != null)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 19;
				arg.resultCode = int.Parse((string)N["resultCode"]);
				onNetworkEventChange(arg);	
			}
		}
	}
	
	
	
	// wait for WWW
	IEnumerator WaitForGetShopItemsRequest(WWW www)
	{
		yield return www;
		
		if (www.error != null)
		{
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 15;
				// The whole reply text is passed on for listeners to parse.
				arg.shopConfig = www.text;
				
				onNetworkEventChange(arg);
			}
			else if (N["resultCode"] != null)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
				onNetworkEventChange(arg);
			}
		}
	}
	
	// wait for WWW
	IEnumerator WaitForGetWeaponValueRequest(WWW www)
	{
		yield return www;
		
		if (www.error != null)
		{
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				JSONArray weaponValues = N["weaponValue"] as JSONArray;
				for (int i = 0; i < weaponValues.Count; i++)
			    {
			    }
				
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 14;
				// The event carries the whole reply text, not the parsed array.
				arg.weaponValues = www.text;
				
				onNetworkEventChange(arg);
			}
			else if (N["resultCode"] != null)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
				onNetworkEventChange(arg);
			}
		}
	}
	
	IEnumerator WaitForGetUserPropsRequest(WWW www)
	{
		yield return www;
		
		if (www.error != null)
		{
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				JSONArray propValues = N["propsList"] as JSONArray;
				Dictionary<int,InventoryItem> items = new Dictionary<int,InventoryItem>();
				
				for (int i = 0; i < propValues.Count; i++)
			    {
					int id = int.Parse((string)propValues[i]["props_id"]);
					// When props_id repeats, the first qty seen is kept and later ones are
					// ignored.
					if(!items.ContainsKey(id))
						items.Add(id, new InventoryItem(id, int.Parse((string)propValues[i]["qty"])));
			    }
				
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 10;
				arg.inventoryItems = items;
				onNetworkEventChange(arg);
				
			}
			else if (N["resultCode"] != null)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
				onNetworkEventChange(arg);
			}
		}
	}
	
	IEnumerator WaitForGetPlayerCardsRequest(WWW www)
	{
		yield return www;
		
		if (www.error != null)
		{
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				JSONArray cardList = N["cardList"] as JSONArray;
				Dictionary<int, Card> cards = new Dictionary<int,Card>();
				
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 16;
				
				// An empty cardList still raises Type 16 with an empty dictionary.
				if(cardList.Count > 0)
				{
					for (int i = 0; i < cardList.Count; i++)
				    {
				    // A repeated card_id makes Add throw, so the coroutine stops before raising
				    // any event.
				    cards.Add(int.Parse((string)cardList[i]["card_id"]), new Card(int.Parse((string)(cardList[i]["card_id"])),
				        int.Parse((string)(cardList[i]["qty"]))));
				    }
				}

			    arg.cards = cards;
				onNetworkEventChange(arg);
			}
			else if (N["resultCode"] != null)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
				onNetworkEventChange(arg);
			}
		}
	}
	

	
	
	IEnumerator WaitForBuyPropsRequest(WWW www)
	{
		yield return www;
		if (www.error != null)
		{
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 11;
				arg.cash = int.Parse((string)N["cash"]);
				arg.coin = int.Parse((string)N["coin"]);
				arg.itemId = int.Parse((string)N["propsId"]);
				arg.life = int.Parse((string)N["life"]);
				arg.hp = int.Parse((string)N["hp"]);
				onNetworkEventChange(arg);
			}
			else if (N["resultCode"] != null)
			{
				NetworkEventArg arg = new NetworkEventArg();
				// The purchase failure event carries no resultCode.
				arg.Type = 12;
				onNetworkEventChange(arg);
			}
		}
	}
	
	IEnumerator WaitForStartGameRequest(WWW www)
	{
		yield return www;
		if (www.error != null)
		{
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 13;
				// playId is kept as a string and must be passed to inGameUseItem and uploadScore
				// for this round.
				arg.playId = (string)N["playId"];
				arg.time = int.Parse((string)N["countdown"]);
				onNetworkEventChange(arg);
			}
			else if (N["resultCode"] != null)
			{
				NetworkEventArg arg = new NetworkEventArg();
				// A failed start raises START_GAMEPLAY (17) with the server's resultCode, unlike
				// most handlers that report failure without it.
				arg.Type = (int)NETWORK_EVENT.START_GAMEPLAY;
				arg.resultCode = int.Parse((string)N["resultCode"]);
				onNetworkEventChange(arg);
			}
		}
	}
	
	IEnumerator WaitForRankRequest(WWW www)
	{
		yield return www;
		if (www.error != null)
		{
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				JSONArray rankList = N["rankList"] as JSONArray;
				// The array is sized to rankList and filled in the reply's order, each entry built
				// from rank, account and score.
				PlayerRank[] playerRanks = new PlayerRank[rankList.Count];

				for (int i = 0; i < rankList.Count; i++)
				{
					playerRanks[i] = new PlayerRank(int.Parse((string)rankList[i]["rank"]), (string)rankList[i]["account"], int.Parse((string)rankList[i]["score"]));
				}
				
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 18;
				arg.playerRanks = playerRanks;
				arg.selfRank = int.Parse((string)N["selfRank"]);
				onNetworkEventChange(arg);
			}
			else if (N["resultCode"] != null)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
				onNetworkEventChange(arg);
			}
		}
	}
	
	IEnumerator WaitForUseItemRequest(WWW www)
	{
		yield return www;
		if (www.error != null)
		{
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = (int)NETWORK_EVENT.USE_UPGRADE_ITEM;
				
				// index and propsId are optional in the reply; when absent slotIndex and itemId
				// stay 0.
				if(N["index"] != null)
				{
				    arg.slotIndex = int.Parse((string)N["index"]);
				}
				
				if(N["propsId"] != null)
				{
				    arg.itemId = int.Parse((string)N["propsId"]);
				}
				
				onNetworkEventChange(arg);
			}
			else if (N["resultCode"] != null)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 21;
				onNetworkEventChange(arg);
			}
		}
	}
	
	IEnumerator WaitForUploadScoreRequest(WWW www)
	{
		yield return www;
		
		if (www.error != null)
		{
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			
			// This handler alone skips all events when the body does not parse into a node.
			if(N != null)
			{
				if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
				{
					NetworkEventArg arg = new NetworkEventArg();
					arg.Type = 24;
					arg.cash = int.Parse((string)N["cash"]);
					arg.coin = int.Parse((string)N["coin"]);
					
					// Both an empty and a missing cardId give -1; a cardId of "5" gives 5.
					if(N["cardId"] == string.Empty || N["cardId"] == null)
					{
						arg.cardRewardId = -1;
					}
					else
					{
					    arg.cardRewardId = int.Parse((string)N["cardId"]);
					}

					onNetworkEventChange(arg);
				}
				else if (N["resultCode"] != null)
				{
				    UnityEngine.Debug.Log("WaitForUploadScoreRequest WWW Ok!: " + (string)N["resultCode"]);
					NetworkEventArg arg = new NetworkEventArg();
					// Any non-1 resultCode raises Type 25 with no fields beyond Type.
					arg.Type = 25;
					
					onNetworkEventChange(arg);
				}
			}
		}
	}
	
	IEnumerator WaitForCheckLifeRequest(WWW www)
	{
		yield return www;
		
		if (www.error != null)
		{
			UnityEngine.Debug.Log("WWW download had an error:" + www.error);
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				//result Ok!
				NetworkEventArg arg = new NetworkEventArg();
				// life and countdown both come from the reply; countdown lands in time.
				arg.Type = (int)NETWORK_EVENT.CHECK_LIFE;
				arg.life = int.Parse((string)N["life"]);
				
				arg.time = int.Parse((string)N["countdown"]);

				onNetworkEventChange(arg);
			}
			else if (N["resultCode"] != null)
			{
				UnityEngine.Debug.Log("WaitForCheckLifeRequest WWW Ok!: " + (string)N["resultCode"]);
				NetworkEventArg arg = new NetworkEventArg();
				// Any non-1 resultCode raises Type 23 with no resultCode attached.
				arg.Type = 23;
				onNetworkEventChange(arg);
			}
		}
	}
	
	IEnumerator WaitForTopupRequest(WWW www)
	{
		yield return www;
		
		if (www.error != null)
		{
			UnityEngine.Debug.Log("WWW download had an error:" + www.error);
			NetworkEventArg arg = new NetworkEventArg();
			// The literal 9 equals SERVER_RESPONSE_ERROR.
			arg.Type = 9;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				NetworkEventArg arg = new NetworkEventArg();
				// Type 26 reports the balances after the top-up.
				arg.Type = 26;
				
				arg.coin = int.Parse((string)N["coin"]);
				arg.cash = int.Parse((string)N["cash"]);
				onNetworkEventChange(arg);
			}
			else if (N["resultCode"] != null)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 27;
				onNetworkEventChange(arg);
			}
			else
			{
				// A reply with no resultCode also raises 9 here, unlike login or register, which
				// stay silent.
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 9;
				onNetworkEventChange(arg);
			}
		}
	}
	
	IEnumerator WaitForGetNewsRequest(WWW www)
	{
		yield return www;
		
		if (www.error != null)
		{
			UnityEngine.Debug.Log("WWW download had an error:" + www.error);
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 30;
				
				JSONArray data = N["data"] as JSONArray;
				
				List<News> news = new List<News>();
				
				for (int i = 0; i < data.Count; i++)
			    {
					// Items keep the reply's order, each built from id, title and body.
					news.Add(new News(int.Parse((string)data[i]["id"]), (string)data[i]["title"], (string)data[i]["body"]));
			    }
				
				arg.news = news;

				onNetworkEventChange(arg);
			}
			else if (N["resultCode"] != null)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 29;
				onNetworkEventChange(arg);
			}
			else
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
				onNetworkEventChange(arg);
			}
		}
	}
	
	IEnumerator WaitForDailyRewardRequest(WWW www)
	{
		yield return www;
		
		if (www.error != null)
		{
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 31;
				
				JSONArray data = N["value"] as JSONArray;
				
				// The array is sized to the value array and filled in order from id, type, itemId
				// and qty.
				DailyReward[] rewards = new DailyReward[data.Count];
				
				for (int i = 0; i < data.Count; i++)
			    {
					rewards[i] = new DailyReward(int.Parse((string)data[i]["id"]), int.Parse((string)data[i]["type"]), int.Parse((string)data[i]["itemId"]), int.Parse((string)data[i]["qty"]));
			    }
				
				arg.dailyReward = rewards;

				onNetworkEventChange(arg);
			}
			else if (N["resultCode"] != null)
			{
				NetworkEventArg arg = new NetworkEventArg();
				// Any non-1 resultCode raises Type 32.
				arg.Type = 32;
				onNetworkEventChange(arg);
			}
			else
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
				onNetworkEventChange(arg);
			}
		}
	}
		

	/// <summary>
	/// Raises 33 on success, 34 for another resultCode, and 9 for a transport error or a reply
	/// without resultCode.
	/// </summary>
	IEnumerator WaitForMSGRequest(WWW www)
	{
		yield return www;
		
		if (www.error != null)
		{
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 33;
				
				JSONArray data = N["data"] as JSONArray;
				
				onNetworkEventChange(arg);
			}
			else if (N["resultCode"] != null)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = 34;
				onNetworkEventChange(arg);
			}
			else
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
				onNetworkEventChange(arg);
			}
		}
	}
	
	IEnumerator WaitForReceiveMsgRequest(WWW www)
	{
		yield return www;
		
		if (www.error != null)
		{
			UnityEngine.Debug.Log("WWW download had an error:" + www.error);
			NetworkEventArg arg = new NetworkEventArg();
			arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
			onNetworkEventChange(arg);
		}
		else {
			JSONNode N = JSON.Parse(www.text);
			
			if (N["resultCode"] != null && int.Parse((string)N["resultCode"]) == 1)
			{
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = (int)NETWORK_EVENT.CLAIM_REWARD;
				
				// Reward fields are parsed from the top level of the reply; a non-numeric value
				// throws and no event is raised.
				arg.rewardType = int.Parse((string)N["type"]);
				arg.rewardItemId = int.Parse((string)N["itemId"]);
				arg.rewardQty = int.Parse((string)N["qty"]);
				// rewardId stays a string so it can be matched against the keys of the login
				// event's messages dictionary.
				arg.rewardId = (string)N["id"];
				
				onNetworkEventChange(arg);
			}
			else if (N["resultCode"] != null)
			{
				NetworkEventArg arg = new NetworkEventArg();
				// A refused claim raises CLAIM_REWARD_FAILED without the server's resultCode.
				arg.Type = (int)NETWORK_EVENT.CLAIM_REWARD_FAILED;
				onNetworkEventChange(arg);
			}
			else
			{
				// A reply without resultCode is treated like a transport failure.
				NetworkEventArg arg = new NetworkEventArg();
				arg.Type = (int)NETWORK_EVENT.SERVER_RESPONSE_ERROR;
				onNetworkEventChange(arg);
			}
		}
	}
}
