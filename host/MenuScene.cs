/*
 * Builds the menu scene's whole hierarchy under the root panel, using the Scenes helpers. The
 * controllers go on one object and get their widget and prefab fields filled in. Templates
 * (dialogs, list items, cards, the table) go under a separate holder for the controllers to read.
 * The ranking and daily reward objects are left active. The top panel, main buttons, shops,
 * inventory, collection, news, messages and settings all start inactive. Each list panel follows
 * the same pattern: a clipping panel, a table inside it, and an item prefab.
 */
using UnityEngine;
using static Scenes;

/// <summary>
/// The menu scene (1): MenuController and its panels' controllers with every object, widget and
/// prefab they read. The controllers share one object, MenuController first (its Awake fills the
/// statics that the others use) and DailyRewardController last (its Awake may ask for the ranking).
/// </summary>
public static class MenuScene
{
	/// <summary>
	/// Fields are assigned right after each AddComponent. Awake does not run here, only when the
	/// objects it builds become live, so the assignments are in place by then.
	/// </summary>
	public static void Build()
	{
		GameObject panel = Root();
		GameObject prefabs = Holder(null);
		// This single Table template is passed as tablePrefab to the ranking, inventory,
		// collection and messages controllers. The per-table integer (1 here, 0 for the daily
		// list, 5 for inventory and collection) is forwarded to Table unchanged.
		GameObject table = Table(prefabs, "Table", 1);
		GameObject main = Obj("Main", panel);

		GameObject controllers = Obj("MenuController", main);
		// The AddComponent order sets the order in which these components wake on the shared
		// object. Keep MenuController first and DailyRewardController last when adding more.
		MenuController menu = controllers.AddComponent<MenuController>();
		RankingDisplayController ranking = controllers.AddComponent<RankingDisplayController>();
		InventoryController inventory = controllers.AddComponent<InventoryController>();
		ShopDisplayController shop = controllers.AddComponent<ShopDisplayController>();
		CollectionController collection = controllers.AddComponent<CollectionController>();
		NewsController news = controllers.AddComponent<NewsController>();
		MessageController messages = controllers.AddComponent<MessageController>();
		DailyRewardController daily = controllers.AddComponent<DailyRewardController>();
		// MenuController holds a reference to each sibling controller, so all of them must sit on
		// this same object.
		menu.rankingDisplayControllerRef = ranking;
		menu.inventoryControllerRef = inventory;
		menu.shopDisplayControllerRef = shop;
		menu.collectionControllerRef = collection;
		menu.newsControllerRef = news;
		menu.messageControllerRef = messages;
		menu.dailyRewardControllerRef = daily;
		menu.parent = panel;
		menu.main = main;
		menu.loadingUIPrefab = LoadingUI(prefabs);
		menu.heartPrefab = Sprite(prefabs, "Heart", "heart").gameObject;
		menu.heartDownPrefab = Sprite(prefabs, "HeartDown", "heartEmpty").gameObject;
		// ConfirmDialog returns a component, so .gameObject is taken to store the dialog root as
		// the prefab.
		menu.dialogPrefab = ConfirmDialog(prefabs, "LogoutDialog", "ConfirmBtn", 1).gameObject;
		menu.purchaseConfirmDialogPrefab = PurchaseDialogPrefab(prefabs);
		menu.receiveRewardConfirmDialogPrefab = ReceiveRewardDialogPrefab(prefabs);
		menu.infoDialogPrefab = InfoDialog(prefabs).gameObject;

		// Background: the scrolling sea and the wave.
		GameObject sea = Obj("Sea", main);
		UITiledOffsetSprite seaSprite = sea.AddComponent<UITiledOffsetSprite>();
		seaSprite.spriteName = "sea";
		// The sea sprite needs an atlas with a material. This one is built under the prefabs
		// holder around a blank 256x256 texture.
		seaSprite.atlas = Obj("Atlas", prefabs).AddComponent<UIAtlas>();
		seaSprite.atlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
		seaSprite.atlas.spriteMaterial.mainTexture = new Texture2D(256, 256);
		// The scroller animates the tiled sprite's offset through spriteTarget. With playAnimation
		// set, it starts scrolling without any call.
		UITextureScroller scroller = sea.AddComponent<UITextureScroller>();
		scroller.spriteTarget = seaSprite;
		scroller.playAnimation = true;
		UISprite wave = Sprite(main, "Wave", "wave");
		UIWaveAnimation waveAnimation = wave.gameObject.AddComponent<UIWaveAnimation>();
		waveAnimation.wave = wave;
		waveAnimation.posy = 10;
		menu.wave = wave.gameObject;

		// Top panel: lives, refill timer, coins and cash, the shops and settings.
		GameObject top = Obj("TopPanel", main);
		menu.topPanel = top;
		menu.hearts = Obj("Hearts", top);
		menu.heartTimer = Label(top, "HeartTimer", string.Empty);
		menu.coinNumber = Label(top, "CoinNumber", "0");
		menu.cashNumber = Label(top, "CashNumber", "0");
		Btn(top, "CashShopBtn", 7);
		Btn(top, "CoinShopBtn", 24);
		// The settings button gets a toggle whose image button and background point at the same
		// UISprite that Btn created. It switches between the "setting" and "settingOn" sprite
		// names.
		GameObject settingBtn = Btn(top, "SettingBtn", 25);
		UIToggleBtn toggle = settingBtn.AddComponent<UIToggleBtn>();
		toggle.imageBtn = settingBtn.AddComponent<UIImageButton>();
		toggle.backgroundSprite = settingBtn.GetComponent<UISprite>();
		toggle.imageBtn.target = toggle.backgroundSprite;
		toggle.normalSprite = "setting";
		toggle.toggleSprite = "settingOn";
		top.SetActive(false);

		// Main buttons, shown once the daily reward list is closed.
		GameObject btns = Obj("MainBtns", main);
		menu.mainBtnsRef = btns;
		// Both controllers hold the same MainBtns object, so showing or hiding it from either side
		// affects both.
		daily.mainBtns = btns;
		// Each opening button shares its Btn number with its panel's close button. For example,
		// ShopBtn and ShopCloseBtn both use 9, InventoryBtn and InventoryOkBtn both use 8, and
		// CollectionBtn and CollectionCloseBtn both use 6. The one exception is SettingBtn, which
		// uses 25 while SettingCloseBtn uses 30.
		Btn(btns, "ShopBtn", 9);
		Btn(btns, "InventoryBtn", 8);
		Btn(btns, "CollectionBtn", 6);
		Btn(btns, "NewsBtn", 31);
		Btn(btns, "MessagesBtn", 32);
		Btn(btns, "LogoutBtn", 11);
		GameObject play = Btn(btns, "PlayBtn", 10);
		// The shake animation moves the PlayIcon child, not the button that carries it.
		play.AddComponent<UIShakeAnimation>().obj = Sprite(play, "PlayIcon", "play").gameObject;
		btns.SetActive(false);

		// The three equipped item slots.
		GameObject slots = Obj("ItemSlots", main);
		menu.itemSlots = new UIItemSlotBtn[3];
		for (int i = 0; i < 3; i++) {
			GameObject go = Obj("ItemSlot" + (i + 1), slots);
			UIItemSlotBtn slot = go.AddComponent<UIItemSlotBtn>();
			// weaponSlotIndex runs 0 to 2 in step with the object names ItemSlot1 to ItemSlot3 and
			// the menu.itemSlots index.
			slot.weaponSlotIndex = i;
			slot.background = Sprite(go, "Background", "s00");
			slot.imageBtn = go.AddComponent<UIImageButton>();
			slot.imageBtn.target = slot.background;
			menu.itemSlots[i] = slot;
		}

		// Ranking: "rank" slides in with the rows and the player's own rank.
		GameObject rankingObj = Obj("Ranking", main);
		menu.ranking = rankingObj;
		ranking.ranking = rankingObj;
		// Rank sits under Ranking and holds the self-rank label and the clipping panel.
		// RankingDisplayController gets both the outer object and the Rank child.
		ranking.rank = Obj("Rank", rankingObj);
		ranking.selfRank = Label(ranking.rank, "SelfRank", string.Empty);
		ranking.clippingPanel = Panel(ranking.rank, "RankingPanel");
		ranking.clippingPanelObj = ranking.clippingPanel.gameObject;
		ranking.tab = Table(ranking.clippingPanelObj, "Table", 1);
		ranking.tablePrefab = table;
		ranking.rankingItemPrefab = RankingItemPrefab(prefabs);

		// Daily reward list, open on arrival.
		daily.reward = Obj("DailyReward", main);
		daily.clippingPanel = Panel(daily.reward, "DailyRewardPanel");
		daily.tab = Table(daily.clippingPanel.gameObject, "Table", 0);
		daily.rewardItemPrefab = RewardItemPrefab(prefabs);
		Btn(daily.reward, "DailyOkBtn", 33);

		// Item shop: attack and defence tabs.
		shop.shop = Obj("Shop", main);
		// Each tab's highlight is a child of its tab button. The attack highlight and attack panel
		// start visible and the defence ones start hidden, matching the attack tab.
		shop.atkBtnHighlight = Sprite(Btn(shop.shop, "AtkTabBtn", 22), "Highlight", "tabOn").gameObject;
		shop.defBtnHighlight = Sprite(Btn(shop.shop, "DefTabBtn", 23), "Highlight", "tabOn").gameObject;
		shop.defBtnHighlight.SetActive(false);
		// The shop controller's plain clippingPanel field is the attack panel. The defence panel
		// has its own clippingPanelDef field.
		shop.clippingPanel = Panel(shop.shop, "AtkPanel");
		shop.atkPanel = shop.clippingPanel.gameObject;
		shop.atkTab = Table(shop.atkPanel, "AtkTable", 1);
		shop.clippingPanelDef = Panel(shop.shop, "DefPanel");
		shop.defPanel = shop.clippingPanelDef.gameObject;
		shop.defTab = Table(shop.defPanel, "DefTable", 1);
		shop.defPanel.SetActive(false);
		Btn(shop.shop, "ShopCloseBtn", 9);
		shop.shopItemPrefab = ShopItemPrefab(prefabs);
		shop.shop.SetActive(false);

		// Cash and coin shops: the top-up lists.
		shop.cashShop = Obj("CashShop", main);
		shop.cashShopClippingPanel = Panel(shop.cashShop, "CashShopPanel");
		shop.cashShopItemTab = Table(shop.cashShopClippingPanel.gameObject, "Table", 1);
		// Both top-up lists use the same item layout. Only the template's object name differs
		// between them.
		shop.cashShopItemPrefab = CashShopItemPrefab(prefabs, "CashShopItem");
		Btn(shop.cashShop, "CashShopCloseBtn", 7);
		shop.cashShop.SetActive(false);
		shop.coinShop = Obj("CoinShop", main);
		shop.coinShopClippingPanel = Panel(shop.coinShop, "CoinShopPanel");
		shop.coinShopItemTab = Table(shop.coinShopClippingPanel.gameObject, "Table", 1);
		shop.coinShopItemPrefab = CashShopItemPrefab(prefabs, "CoinShopItem");
		Btn(shop.coinShop, "CoinShopCloseBtn", 24);
		shop.coinShop.SetActive(false);

		// Inventory and its OK (close) button.
		inventory.inventory = Obj("Inventory", main);
		inventory.clippingPanel = Panel(inventory.inventory, "InventoryPanel");
		inventory.clippingPanelObj = inventory.clippingPanel.gameObject;
		inventory.tab = Table(inventory.clippingPanelObj, "Table", 5);
		inventory.tablePrefab = table;
		inventory.inventoryItemPrefab = InventoryItemPrefab(prefabs);
		inventory.dialogPrefab = UseItemDialogPrefab(prefabs);
		inventory.inventory.SetActive(false);
		// The inventory's OK button is created under Main, not under Inventory. That is why it is
		// hidden separately from the inventory object.
		inventory.okBtn = Btn(main, "InventoryOkBtn", 8);
		inventory.okBtn.SetActive(false);

		// Collection: the cards and the fish model of the card shown.
		collection.collection = Obj("Collection", main);
		// This is the same HeartTimer label object that the menu's top panel shows, so both
		// controllers act on one widget.
		collection.heartTimer = menu.heartTimer.gameObject;
		collection.clippingPanel = Panel(collection.collection, "CollectionPanel");
		collection.clippingPanelObj = collection.clippingPanel.gameObject;
		collection.tab = Table(collection.clippingPanelObj, "Table", 5);
		collection.tablePrefab = table;
		collection.cardPrefab = CardPrefab(prefabs);
		Btn(collection.collection, "CollectionCloseBtn", 6);
		// This reads the UI camera from the root panel's parent. If that parent has no Camera,
		// GetComponent returns null and the viewport is given no source camera.
		collection.fishModels = FishModels(collection.collection, panel.transform.parent.GetComponent<Camera>());
		collection.collection.SetActive(false);

		// News and messages.
		news.news = Obj("News", main);
		news.clippingPanel = Panel(news.news, "NewsPanel");
		news.tab = Table(news.clippingPanel.gameObject, "Table", 1);
		news.newsItemPrefab = NewsItemPrefab(prefabs);
		Btn(news.news, "NewsCloseBtn", 31);
		news.news.SetActive(false);
		messages.messages = Obj("Messages", main);
		messages.clippingPanel = Panel(messages.messages, "MessagesPanel");
		messages.clippingPanelObj = messages.clippingPanel.gameObject;
		messages.tab = Table(messages.clippingPanelObj, "Table", 1);
		messages.tablePrefab = table;
		messages.messagesItemPrefab = MessageItemPrefab(prefabs);
		Btn(messages.messages, "MessagesCloseBtn", 32);
		messages.messages.SetActive(false);

		// Settings: sound and vibration on/off, credits.
		GameObject setting = Obj("SettingPanel", main);
		menu.settingPanel = setting;
		menu.soundOnBtn = Btn(setting, "SoundOnBtn", 26);
		menu.soundOffBtn = Btn(setting, "SoundOffBtn", 27);
		menu.vibOnBtn = Btn(setting, "VibOnBtn", 28);
		menu.vibOffBtn = Btn(setting, "VibOffBtn", 29);
		Btn(setting, "SettingCloseBtn", 30);
		Button(setting, "CreditsBtn").AddComponent<UILoadSceneBtn>().scene = Utility.SCENE.Credit;
		setting.SetActive(false);
	}

	/// <summary>
	/// One inactive model per card id (fishModels[id]), seen through the viewport camera.
	/// </summary>
	static GameObject[] FishModels(GameObject parent, Camera uiCamera)
	{
		// The model camera lives under FishModels. The viewport corners are placed under the
		// collection object instead, at (-100,100) and (100,-100) local, so they move with the
		// collection panel.
		GameObject holder = Obj("FishModels", parent);
		GameObject cam = Obj("ModelCamera", holder);
		cam.AddComponent<Camera>();
		UIViewport viewport = cam.AddComponent<UIViewport>();
		viewport.sourceCamera = uiCamera;
		viewport.topLeft = Obj("TopLeft", parent).transform;
		viewport.bottomRight = Obj("BottomRight", parent).transform;
		viewport.topLeft.localPosition = new Vector3(-100, 100, 0);
		viewport.bottomRight.localPosition = new Vector3(100, -100, 0);

		// The array gets one slot more than the number of card items, and ids run from 0 through
		// count inclusive. For example, 10 card items give 11 models, FishModel0 to FishModel10.
		int count = new CollectionConfig().cardItems.Count;
		GameObject[] models = new GameObject[count + 1];
		for (int id = 0; id <= count; id++) {
			GameObject go = Obj("FishModel" + id, holder);
			Texture2D texture = Tex("fish" + id);
			// Id 8 gets the four-material sea star component and id 3 gets the whale component
			// with an extra hat texture. Every other id gets a plain single-body model. All of
			// them use the "fish" texture with their id appended.
			if (id == 8) {
				UIFishModelSeaStar star = go.AddComponent<UIFishModelSeaStar>();
				star.modelMaterial = Model(go, "Body");
				star.ninjaMaterial = Model(go, "Ninja");
				star.weaponMaterial1 = Model(go, "Weapon1");
				star.weaponMaterial2 = Model(go, "Weapon2");
				star.texture = texture;
			} else if (id == 3) {
				UIFishModelWhale2 whale = go.AddComponent<UIFishModelWhale2>();
				whale.modelMaterial = Model(go, "Body");
				whale.hatMaterial = Model(go, "Hat");
				whale.texture = texture;
				whale.hatTexture = Tex("hat");
			} else {
				UIFishModels fish = go.AddComponent<UIFishModels>();
				fish.modelMaterial = Model(go, "Body");
				fish.texture = texture;
			}
			// Every model is made inactive before it is stored, so none shows until one is
			// activated.
			go.SetActive(false);
			models[id] = go;
		}
		return models;
	}

	// ---- Prefabs ----

	static GameObject PurchaseDialogPrefab(GameObject prefabs)
	{
		GameObject go = Obj("PurchaseDialog", prefabs);
		Sprite(go, "Bg", "dialog");
		UIPurchaseDialog dialog = go.AddComponent<UIPurchaseDialog>();
		dialog.desc = Label(go, "Desc", TextString.CONFIRM_PURCHASE);
		// The confirm button comes from Button with no number and then gets its own confirm
		// component. The cancel button is a numbered Btn, using 2 here and 0 in the receive-reward
		// and use-item dialogs.
		dialog.confirmPurchaseBtnObj = Button(go, "ConfirmBtn");
		dialog.confirmPurchaseBtn = dialog.confirmPurchaseBtnObj.AddComponent<UIConfirmPurchaseBtn>();
		dialog.cancelPurchaseBtnObj = Btn(go, "CancelBtn", 2);
		return go;
	}

	static GameObject ReceiveRewardDialogPrefab(GameObject prefabs)
	{
		GameObject go = Obj("ReceiveRewardDialog", prefabs);
		Sprite(go, "Bg", "dialog");
		UIReceiveRewardDialog dialog = go.AddComponent<UIReceiveRewardDialog>();
		dialog.desc = Label(go, "Desc", string.Empty);
		dialog.confirmReceiveRewardBtnObj = Button(go, "ConfirmBtn");
		dialog.confirmBtn = dialog.confirmReceiveRewardBtnObj.AddComponent<UIConfirmReceiveRewardBtn>();
		dialog.cancelBtnObj = Btn(go, "CancelBtn", 0);
		return go;
	}

	static GameObject UseItemDialogPrefab(GameObject prefabs)
	{
		GameObject go = Obj("UseItemDialog", prefabs);
		Sprite(go, "Bg", "dialog");
		UIUseItemDialog dialog = go.AddComponent<UIUseItemDialog>();
		dialog.desc = Label(go, "Desc", "Would you like to use this item?");
		dialog.confirmBtnObj = Button(go, "ConfirmBtn");
		dialog.confirmBtn = dialog.confirmBtnObj.AddComponent<UIConfirmUseItemBtn>();
		dialog.cancelBtnObj = Btn(go, "CancelBtn", 0);
		return go;
	}

	static GameObject ShopItemPrefab(GameObject prefabs)
	{
		GameObject go = Obj("ShopItem", prefabs);
		UIShopItem item = go.AddComponent<UIShopItem>();
		// The drag component on the item root lets the clipping panel be dragged by its rows.
		item.dragPanelContents = go.AddComponent<UIDragPanelContents>();
		item.bg = Sprite(go, "Bg", "itemBg");
		item.icon = Sprite(go, "Icon", string.Empty);
		item.name = Label(go, "Name", string.Empty);
		item.desc = Label(go, "Desc", string.Empty);
		item.cost = Label(go, "Cost", string.Empty);
		// Both the coin and cash icons are created on every shop item. Each item carries both so
		// either price currency can be shown.
		item.coinIcon = Sprite(go, "CoinIcon", "coin");
		item.cashIcon = Sprite(go, "CashIcon", "cash");
		GameObject buy = Button(go, "BuyBtn");
		item.buyBtn = buy.AddComponent<UIShopItemBuyBtn>();
		// The buy button's UISprite is read back from the object Button created, so that component
		// must be added by Button.
		item.uiBuyBtn = buy.GetComponent<UISprite>();
		return go;
	}

	static GameObject CashShopItemPrefab(GameObject prefabs, string name)
	{
		GameObject go = Obj(name, prefabs);
		UICashShopItem item = go.AddComponent<UICashShopItem>();
		item.dragPanelContents = go.AddComponent<UIDragPanelContents>();
		item.bg = Sprite(go, "Bg", "itemBg");
		item.icon = Sprite(go, "Icon", string.Empty);
		item.coinIcon = Sprite(go, "CoinIcon", "coin");
		item.desc = Label(go, "Desc", string.Empty);
		item.cost = Label(go, "Cost", string.Empty);
		GameObject buy = Button(go, "BuyBtn");
		item.buyBtn = buy.AddComponent<UICashShopItemBuyBtn>();
		item.uiBuyBtn = buy.GetComponent<UISprite>();
		return go;
	}

	static GameObject InventoryItemPrefab(GameObject prefabs)
	{
		GameObject go = Obj("InventoryItem", prefabs);
		UIInventoryItem item = go.AddComponent<UIInventoryItem>();
		item.dragPanelContents = go.AddComponent<UIDragPanelContents>();
		item.bg = Sprite(go, "Bg", "itemBg");
		item.icon = Sprite(go, "Icon", string.Empty);
		// The image button sits on the item root but targets the icon child, so pressing the row
		// swaps the icon's sprite.
		item.iconBtn = go.AddComponent<UIImageButton>();
		item.iconBtn.target = item.icon;
		item.quantity = Label(go, "Quantity", string.Empty);
		return go;
	}

	/// <summary>
	/// This is public because the game scene's summary screen also builds its card reward prefab
	/// from it.
	/// </summary>
	public static GameObject CardPrefab(GameObject prefabs)
	{
		GameObject go = Obj("Card", prefabs);
		UICard card = go.AddComponent<UICard>();
		card.dragPanelContents = go.AddComponent<UIDragPanelContents>();
		card.image = Sprite(go, "Image", "c0");
		card.imageBtn = go.AddComponent<UIImageButton>();
		card.imageBtn.target = card.image;
		card.text = Label(go, "Text", string.Empty);
		card.qty = Label(go, "Qty", string.Empty);
		return go;
	}

	static GameObject RankingItemPrefab(GameObject prefabs)
	{
		GameObject go = Obj("RankingItem", prefabs);
		UIRankingItem item = go.AddComponent<UIRankingItem>();
		item.dragPanelContents = go.AddComponent<UIDragPanelContents>();
		item.bg = Sprite(go, "Bg", "rankBg");
		item.icon = Sprite(go, "Icon", "rankIcon");
		item.rank = Label(go, "Rank", string.Empty);
		item.account = Label(go, "Account", string.Empty);
		item.score = Label(go, "Score", string.Empty);
		// mikHeadObj is the GameObject of the same mikHead sprite.
		item.mikHead = Sprite(go, "MikHead", "mikHead");
		item.mikHeadObj = item.mikHead.gameObject;
		return go;
	}

	static GameObject RewardItemPrefab(GameObject prefabs)
	{
		GameObject go = Obj("RewardItem", prefabs);
		UIRewardItem item = go.AddComponent<UIRewardItem>();
		item.bg = Sprite(go, "Bg", "rewardBg");
		item.icon = Sprite(go, "Icon", string.Empty);
		item.day = Label(go, "Day", string.Empty);
		item.quantity = Label(go, "Quantity", string.Empty);
		item.mikHead = Sprite(go, "MikHead", "mikHead");
		return go;
	}

	static GameObject MessageItemPrefab(GameObject prefabs)
	{
		GameObject go = Obj("MessageItem", prefabs);
		UIMessageItem item = go.AddComponent<UIMessageItem>();
		item.bg = Sprite(go, "Bg", "messageBg");
		item.icon = Sprite(go, "Icon", string.Empty);
		item.name = Label(go, "Name", string.Empty);
		item.desc = Label(go, "Desc", string.Empty);
		GameObject claim = Button(go, "ClaimBtn");
		item.uiClaimBtn = claim.AddComponent<UIClaimRewardBtn>();
		item.uiBtn = claim.GetComponent<UISprite>();
		return go;
	}

	static GameObject NewsItemPrefab(GameObject prefabs)
	{
		GameObject go = Obj("NewsItem", prefabs);
		UINewsItem item = go.AddComponent<UINewsItem>();
		item.bg = Sprite(go, "Bg", "newsBg");
		item.title = Label(go, "Title", string.Empty);
		item.body = Label(go, "Body", string.Empty);
		return go;
	}
}
