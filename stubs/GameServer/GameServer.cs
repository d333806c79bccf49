// Stand-in for the game's server (not the real one): answers the requests that src/NetworkController.cs
// sends, GET /gateway.php?request=<json>&signed=<md5>, on 127.0.0.1.
// Port: the first command-line argument, else env GAME_SERVER_PORT, else 8080.
// State is kept in memory only, seeded from seed.json beside the program. An account is keyed by the
// userId that login returns; the client sends it in every later request. "signed" hashes the method
// name with the client's secret salt, so it is not checked. resultCode 1 is success, failures are
// negative (-9 unknown userId, -99 unknown method); numbers go out as JSON numbers, ids as strings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public class GameServer
{
	class User
	{
		public string id, account, password, playId;
		public int coin, cash, life, hp, bestScore, streak;
		public DateTime lifeAt, lastDay;
		public Dictionary<int, int> props = new Dictionary<int, int>();
		public Dictionary<int, int> cards = new Dictionary<int, int>();
		public List<JsonObject> msgs = new List<JsonObject>();
	}

	JsonObject seed;
	List<User> users = new List<User>();
	int nextId = 1;
	HttpListener listener;

	public static void Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : (Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8080");
		new GameServer(Path.Combine(AppContext.BaseDirectory, "seed.json")).start(int.Parse(port));
		Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/gateway.php");
		Thread.Sleep(Timeout.Infinite);
	}

	public GameServer(string seedFile)
	{
		seed = JsonNode.Parse(File.ReadAllText(seedFile)).AsObject();
		foreach (JsonNode p in seed["players"].AsArray()) {
			newUser((string)p["account"], (string)p["password"]).bestScore = (int)p["bestScore"];
		}
	}

	// Listens on a background thread while the program runs.
	public void start(int port)
	{
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(serve) { IsBackground = true }.Start();
	}

	void serve()
	{
		while (true) {
			HttpListenerContext ctx;
			try {
				ctx = listener.GetContext();
			} catch (Exception) {
				return; // the listener is closed
			}
			// The client escapes the request as one query value (WWW.EscapeURL: a space is '+'), so it
			// ends at "&signed=".
			string raw = ctx.Request.RawUrl;
			int q = raw.IndexOf('?');
			string query = q < 0 ? "" : raw.Substring(q + 1);
			int end = query.LastIndexOf("&signed=");
			int status = 200;
			string body;
			if ((q < 0 ? raw : raw.Substring(0, q)) != "/gateway.php" || !query.StartsWith("request=")) {
				status = 404;
				body = "{\"resultCode\":-99}";
			} else {
				try {
					body = handle(WebUtility.UrlDecode(query.Substring(8, (end < 0 ? query.Length : end) - 8)));
				} catch (Exception e) {
					status = 400;
					body = new JsonObject { ["resultCode"] = -99, ["message"] = e.Message }.ToJsonString();
				}
			}
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "application/json";
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}

	// Answers one request's JSON ({"method":..., "param":{...}}) with the reply's JSON.
	string handle(string request)
	{
		lock (this) {
			// param values as text (strings as they are, numbers and arrays as JSON); a repeated name
			// (googleTopup sends packageName twice) keeps the last.
			using JsonDocument doc = JsonDocument.Parse(request);
			string method = doc.RootElement.GetProperty("method").GetString();
			Dictionary<string, string> p = new Dictionary<string, string>();
			if (doc.RootElement.TryGetProperty("param", out JsonElement param)) {
				foreach (JsonProperty e in param.EnumerateObject()) {
					p[e.Name] = e.Value.ValueKind == JsonValueKind.String ? e.Value.GetString() : e.Value.GetRawText();
				}
			}
			JsonObject r = new JsonObject { ["resultCode"] = 0 };
			r["resultCode"] = answer(method, p, r, DateTime.UtcNow);
			Console.WriteLine(method + " -> " + r["resultCode"]);
			return r.ToJsonString();
		}
	}

	int answer(string method, Dictionary<string, string> p, JsonObject r, DateTime now)
	{
		switch (method) {
		case "register": {
			// account: 4 to 16 letters or digits, stored in lower case; password: the client's md5.
			string account = str(p, "account").ToLowerInvariant();
			if (account.Length < 4 || account.Length > 16 || !account.All(char.IsAsciiLetterOrDigit) || str(p, "password") == "") {
				return -2;
			}
			if (find(account) != null) {
				return -1;
			}
			r["userId"] = newUser(account, str(p, "password")).id;
			return 1;
		}
		case "quickRegister": {
			// The reply's password is what login compares: the client logs in with it as it is.
			User u = newUser(null, Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant());
			u.account = "guest_" + u.id;
			r["account"] = u.account;
			r["password"] = u.password;
			return 1;
		}
		case "login": {
			User u = find(str(p, "account").ToLowerInvariant());
			if (u == null) {
				return -1;
			}
			if (u.password != str(p, "password")) {
				return -2;
			}
			refill(u, now);
			int dailyCount = daily(u, now);
			r["user"] = new JsonObject { ["id"] = u.id, ["coin"] = u.coin, ["cash"] = u.cash, ["life"] = u.life, ["hp"] = u.hp };
			r["propsVer"] = seed["propsVer"].DeepClone();
			r["weaponVer"] = seed["weaponVer"].DeepClone();
			r["dailyCount"] = dailyCount;
			r["countdown"] = countdown(u, now);
			r["msg"] = new JsonArray(u.msgs.Select(m => m.DeepClone()).ToArray());
			return 1;
		}
		}

		User user = users.Find(x => x.id == str(p, "userId"));
		if (user == null) {
			return -9;
		}
		refill(user, now);
		switch (method) {
		case "getUserProps":
			r["propsList"] = new JsonArray(user.props.Select(e => (JsonNode)new JsonObject { ["props_id"] = e.Key, ["qty"] = e.Value }).ToArray());
			return 1;
		case "getUserCard":
			r["cardList"] = new JsonArray(user.cards.Select(e => (JsonNode)new JsonObject { ["card_id"] = e.Key, ["qty"] = e.Value }).ToArray());
			return 1;
		case "getPropsValue":
			r["propsVer"] = seed["propsVer"].DeepClone();
			r["propsValue"] = seed["propsValue"].DeepClone();
			return 1;
		case "getWeaponValue":
			r["weaponVer"] = seed["weaponVer"].DeepClone();
			r["weaponValue"] = seed["weaponValue"].DeepClone();
			return 1;
		case "buyProps":
			return buy(user, num(p, "propsId"), num(p, "qty"), r);
		case "playGame": {
			if (user.life <= 0) {
				return -1;
			}
			Dictionary<int, int> equipped = new Dictionary<int, int>();
			foreach (string slot in new string[] { "props1", "props2", "props3" }) {
				if (num(p, slot) != 0) {
					add(equipped, num(p, slot), 1);
				}
			}
			if (equipped.Any(e => owned(user, e.Key) < e.Value)) {
				return -2;
			}
			if (user.life >= (int)seed["maxLife"]) {
				user.lifeAt = now.AddSeconds((int)seed["lifeRefillSeconds"]);
			}
			user.life--;
			user.playId = (nextId++).ToString();
			r["playId"] = user.playId;
			r["countdown"] = countdown(user, now);
			r["life"] = user.life;
			return 1;
		}
		case "getScoreRank": {
			List<User> ranked = users.OrderByDescending(x => x.bestScore).ToList();
			r["rankList"] = new JsonArray(ranked.Take((int)seed["rankRows"]).Select((x, i) => (JsonNode)new JsonObject { ["rank"] = i + 1, ["account"] = x.account, ["score"] = x.bestScore }).ToArray());
			r["selfRank"] = ranked.IndexOf(user) + 1;
			return 1;
		}
		case "useProps":
		case "inGameUseProps": {
			int id = num(p, "propsId");
			if (method == "inGameUseProps" && (user.playId == null || str(p, "playId") != user.playId)) {
				return -2;
			}
			if (owned(user, id) < 1) {
				return -1;
			}
			add(user.props, id, -1);
			r["propsId"] = id;
			if (method == "inGameUseProps") {
				r["index"] = num(p, "index");
			}
			return 1;
		}
		case "uploadScore": {
			// Once per game: the playId from playGame. The score's coins are added; the card of the
			// highest cardRewards threshold the score reaches is awarded.
			if (user.playId == null || str(p, "playId") != user.playId) {
				return -1;
			}
			int score = num(p, "score");
			user.playId = null;
			user.coin += num(p, "coin");
			user.bestScore = Math.Max(user.bestScore, score);
			JsonNode card = seed["cardRewards"].AsArray().LastOrDefault(c => score >= (int)c["score"]);
			if (card != null) {
				add(user.cards, (int)card["cardId"], 1);
				r["cardId"] = (int)card["cardId"];
			}
			r["coin"] = user.coin;
			r["cash"] = user.cash;
			r["bestScore"] = user.bestScore;
			return 1;
		}
		case "checkLife":
			r["life"] = user.life;
			r["countdown"] = countdown(user, now);
			return 1;
		case "appleTopup":
		case "googleTopup":
			r["message"] = "store receipts cannot be verified here";
			return -1;
		case "getDailyRewardValue":
			r["value"] = seed["dailyRewards"].DeepClone();
			return 1;
		case "getNews":
			r["data"] = seed["news"].DeepClone();
			return 1;
		case "receiveMsg": {
			JsonObject m = user.msgs.Find(x => (string)x["id"] == str(p, "id"));
			if (m == null) {
				return -1;
			}
			user.msgs.Remove(m);
			grant(user, (int)m["type"], (int)m["itemId"], (int)m["qty"]);
			foreach (KeyValuePair<string, JsonNode> e in m) {
				r[e.Key] = e.Value.DeepClone();
			}
			return 1;
		}
		}
		return -99;
	}

	// Price by moneyType (1 coin, else cash) times qty. An item with addHp raises hp, one with addLife
	// adds lives (refused past lifeCap, the hearts the menu draws); any other goes to the inventory.
	// life and hp are -1 when unchanged.
	int buy(User u, int id, int qty, JsonObject r)
	{
		JsonNode item = seed["propsValue"].AsArray().FirstOrDefault(x => (int)x["id"] == id);
		if (item == null || qty < 1) {
			return -1;
		}
		int price = (int)item["price"] * qty;
		bool coin = (int)item["moneyType"] == 1;
		if ((coin ? u.coin : u.cash) < price) {
			return -2;
		}
		int addHp = (int?)item["addHp"] ?? 0;
		int addLife = (int?)item["addLife"] ?? 0;
		if (u.life + addLife * qty > (int)seed["lifeCap"]) {
			return -3;
		}
		if (coin) {
			u.coin -= price;
		} else {
			u.cash -= price;
		}
		r["cash"] = u.cash;
		r["coin"] = u.coin;
		r["propsId"] = id;
		r["life"] = -1;
		r["hp"] = -1;
		if (addHp > 0) {
			u.hp += addHp * qty;
			r["hp"] = u.hp;
		} else if (addLife > 0) {
			u.life += addLife * qty;
			r["life"] = u.life;
		} else {
			add(u.props, id, qty);
		}
		return 1;
	}

	User newUser(string account, string password)
	{
		JsonNode n = seed["newUser"];
		User u = new User { id = (nextId++).ToString(), account = account, password = password, coin = (int)n["coin"], cash = (int)n["cash"], life = (int)n["life"], hp = (int)n["hp"] };
		u.lifeAt = DateTime.UtcNow.AddSeconds((int)seed["lifeRefillSeconds"]);
		foreach (JsonNode m in seed["welcomeMessages"].AsArray()) {
			u.msgs.Add(new JsonObject { ["id"] = (nextId++).ToString(), ["type"] = (int)m["type"], ["itemId"] = (int)m["itemId"], ["qty"] = (int)m["qty"] });
		}
		users.Add(u);
		return u;
	}

	User find(string account)
	{
		return users.Find(x => x.account == account);
	}

	// Below maxLife one life comes back every lifeRefillSeconds.
	void refill(User u, DateTime now)
	{
		while (u.life < (int)seed["maxLife"] && now >= u.lifeAt) {
			u.life++;
			u.lifeAt = u.lifeAt.AddSeconds((int)seed["lifeRefillSeconds"]);
		}
	}

	// Seconds until the next life, -1 with lives at maxLife or more.
	int countdown(User u, DateTime now)
	{
		return u.life >= (int)seed["maxLife"] ? -1 : (int)Math.Ceiling((u.lifeAt - now).TotalSeconds);
	}

	// The first login of a day counts the days in a row (back to 1 after a missed day or after the
	// last dailyRewards day) and grants that day's reward; later logins that day return 0.
	int daily(User u, DateTime now)
	{
		DateTime today = now.Date;
		if (u.lastDay == today) {
			return 0;
		}
		JsonArray days = seed["dailyRewards"].AsArray();
		u.streak = (u.lastDay == today.AddDays(-1) && u.streak < days.Count) ? u.streak + 1 : 1;
		u.lastDay = today;
		foreach (JsonNode d in days.Where(d => (int)d["id"] == u.streak)) {
			grant(u, (int)d["type"], (int)d["itemId"], (int)d["qty"]);
		}
		return u.streak;
	}

	// Reward types as MessageController.MSG_TYPE: 1 coin, 2 cash, 3 item, 4 upgrade item, else card.
	void grant(User u, int type, int itemId, int qty)
	{
		if (type == 1) {
			u.coin += qty;
		} else if (type == 2) {
			u.cash += qty;
		} else if (type == 3 || type == 4) {
			add(u.props, itemId, qty);
		} else {
			add(u.cards, itemId, qty);
		}
	}

	static int owned(User u, int id)
	{
		return u.props.TryGetValue(id, out int qty) ? qty : 0;
	}

	static void add(Dictionary<int, int> counts, int id, int qty)
	{
		counts[id] = (counts.TryGetValue(id, out int had) ? had : 0) + qty;
		if (counts[id] <= 0) {
			counts.Remove(id);
		}
	}

	static string str(Dictionary<string, string> p, string name)
	{
		return p.TryGetValue(name, out string v) ? v : "";
	}

	static int num(Dictionary<string, string> p, string name)
	{
		return int.TryParse(str(p, name), out int v) ? v : 0;
	}
}
