/*
 * Drives three in-game store panels and the purchase flow behind them: the regular item shop split
 * into attack and defence tabs, a cash shop and a coin shop. Awake builds the regular shop from
 * the player's shop config and subscribes to buy-button and network events. The cash and coin
 * shops are built by init, either at once or, if their config has not arrived yet, from
 * FixedUpdate once it appears. Each panel slides in or out with a HOTween tween, and one
 * animationPlaying flag shared by all three makes every toggle do nothing until the running tween
 * finishes. Buy buttons open a confirm dialog, network replies update currency and stats, and
 * Google IAB events carry a real-money purchase from verification data through consumption to a
 * server top-up call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopDisplayController : MonoBehaviour {


    /// <summary>
    /// Passed by both buy-button types. itemPurchaseEventHandler reads ShopItem when purchaseType
    /// is 0 and cashShopItem for any other value, so the raiser must fill the field that matches
    /// the type it sets.
    /// </summary>
    public class ItemPurcahseEventArg : System.EventArgs
    {
        private ShopItem _shopItem;
		public CashShopItem cashShopItem;
		public int purchaseType = 0; // 0 normal shop, 1 cash shop , 2 coin shop
		
        public ShopItem ShopItem
        {
            get { return _shopItem; }
            set { _shopItem = value; }
        }
    }

    
    /// <summary>
    /// Flipped at the start of a toggle, before the tween ends, so it holds the target state rather
    /// than what is currently on screen.
    /// </summary>
    public bool isOn = false;
	public bool cashShopIsOn = false;
	public bool coinShopIsOn = false;
	
    public GameObject shop;
    public GameObject atkTab; // buttons on UI
    public GameObject defTab; // buttons on UI
    public GameObject atkPanel; // panels
    public GameObject defPanel;
    public GameObject atkBtnHighlight;
    public GameObject defBtnHighlight;
    public UIPanel clippingPanel;
    public UIPanel clippingPanelDef;
    public GameObject shopItemPrefab;

    /// <summary>
    /// Shared by all three panels. It is set when any slide tween starts and cleared only in the
    /// matching OnComplete callback, so every toggle method does nothing in between. hideShop,
    /// hideCashShop and hideCoinShop neither check nor change it.
    /// </summary>
    private bool animationPlaying;
	
	
	/// <summary>
	/// FixedUpdate polls while this is true. The toggles set it again only while _cashShopConfig is
	/// still null, which means init has not run yet, so init runs at most once per instance.
	/// </summary>
	private bool waitingForData = true;
	
    private ShopConfig _shopConfig;
	public GameObject cashShop;
	public GameObject cashShopItemTab; // the bg on the scroll view
    public UIPanel cashShopClippingPanel;
    public GameObject cashShopItemPrefab;
    private CashShopConfig _cashShopConfig;
	
	public GameObject coinShop;
	public GameObject coinShopItemTab; // the bg on the scroll view
    public UIPanel coinShopClippingPanel;
    public GameObject coinShopItemPrefab;
	/// <summary>
	/// Carries data between two separate IAB callbacks: written by
	/// purchaseCompleteAwaitingVerificationEvent, read by consumePurchaseSucceededEvent.
	/// </summary>
	string purchaseData; // verification

    void Awake()
    {

		// check wether can pull the cashShopConfig Data right away
		if (MainController.playerStats.cashShopConfig != null)
		{
			
			_cashShopConfig = MainController.playerStats.cashShopConfig;
			
            waitingForData = false;
            // init must come after _cashShopConfig is set, because setupCashShop and setupCoinShop
            // read its item lists.
            init();
            
			
		}

        // These subscriptions happen whether or not the cash shop config is ready.
        // removeEventListener undoes them together with the init ones; removing a handler that was
        // never added does nothing.
        MainController.networkController.networkEventChange += new NetworkController.NetworkEventHandler(networkEventHandler);
        UIShopItemBuyBtn.itemPurchase += new UIShopItemBuyBtn.ItemPurchaseEventHandler(itemPurchaseEventHandler);
        // setupShop reads _shopConfig, so this assignment must stay before that call.
        _shopConfig = MainController.playerStats._shopConfig;
        animationPlaying = false;
		
		
			
		setupShop();
	      
    }
	
	
	void init()
	{
		
		// The cash and coin buy buttons share itemPurchaseEventHandler with the regular shop, and
		// purchaseType tells them apart.
		UICashShopItemBuyBtn.itemPurchase += new UICashShopItemBuyBtn.ItemPurchaseEventHandler(itemPurchaseEventHandler);
		
		// GOOGLE IAB
        // add event handlers for IAB process
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        // The five handlers form one chain: verification data is stored, the product is consumed,
        // and a successful consume starts the server top-up. A failure at either step shows a
        // retry dialog.
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		
		setupCashShop();
		setupCoinShop();
		
	}
	
	

	
    /// <summary>
    /// Picks up the cash shop config once it appears, whether it was missing at Awake or a toggle
    /// found it missing. It then removes the loading UI that toggleCashShop or toggleCoinShop may
    /// have shown and builds both shops.
    /// </summary>
    void FixedUpdate()
    {
        if (waitingForData && MainController.playerStats.cashShopConfig != null)
        {
			_cashShopConfig = MainController.playerStats.cashShopConfig;
			
            waitingForData = false;
			MenuController.menuController.DestroyLoadingUI();
            init();
        }
		
    }
    /// <summary>
    /// Switching tabs only swaps which panel and highlight are visible; both item lists stay built.
    /// </summary>
    public void shopAtkTab()
    {
        atkPanel.SetActive(true);
        defPanel.SetActive(false);

        atkBtnHighlight.SetActive(true);
        defBtnHighlight.SetActive(false);
    }
    public void shopDefTab()
    {
        // other panel
        atkBtnHighlight.SetActive(false);
        defBtnHighlight.SetActive(true);

        atkPanel.SetActive(false);
        defPanel.SetActive(true);
    }


    // manually poik in items as scroll doesn't work as expected :(
    private void setupShop()
    {
        // Hashtable enumeration order is not defined, so items within each tab appear in no fixed
        // order.
        System.Collections.Hashtable shopItemList = _shopConfig.shopItems;
        foreach (System.Collections.DictionaryEntry entry in shopItemList)
        {
            ShopItem itm = entry.Value as ShopItem;
            GameObject newItem = null;
            // Ids 11 to 14 go to the attack tab under clippingPanel; every other id goes to the
            // defence tab under clippingPanelDef. Both branches register the same widgets, so keep
            // them in step when changing either.
            if (itm.id == 11 || itm.id == 12 || itm.id == 13 || itm.id == 14)
            {
                newItem = NGUITools.AddChild(atkTab, shopItemPrefab);
                UIShopItem shopItm = newItem.GetComponent<UIShopItem>();
                shopItm.setup(itm.itemImage, itm.desc, itm);
                clippingPanel.AddWidget(shopItm.icon);
                clippingPanel.AddWidget(shopItm.desc);
                clippingPanel.AddWidget(shopItm.name);
                clippingPanel.AddWidget(shopItm.bg);
                clippingPanel.AddWidget(shopItm.uiBuyBtn);
                // moneyType 1 shows the coin icon; any other value shows the cash icon. Only the
                // icon that is shown is added to the panel.
                if (itm.moneyType == 1)
                {
                    shopItm.coinIcon.active = true;
                    shopItm.cashIcon.active = false;
                    clippingPanel.AddWidget(shopItm.coinIcon);
                }
                else
                {
                    shopItm.coinIcon.active = false;
                    shopItm.cashIcon.active = true;
                    clippingPanel.AddWidget(shopItm.cashIcon);
                }
                clippingPanel.AddWidget(shopItm.cost);
            }
            else
            {
                newItem = NGUITools.AddChild(defTab, shopItemPrefab);
                UIShopItem shopItm = newItem.GetComponent<UIShopItem>();
                shopItm.setup(itm.itemImage, itm.desc, itm);
                clippingPanelDef.AddWidget(shopItm.icon);
                clippingPanelDef.AddWidget(shopItm.desc);
                clippingPanelDef.AddWidget(shopItm.name);
                clippingPanelDef.AddWidget(shopItm.bg);
                clippingPanelDef.AddWidget(shopItm.uiBuyBtn);
                if (itm.moneyType == 1)
                {
                    shopItm.coinIcon.active = true;
                    shopItm.cashIcon.active = false;
                    clippingPanelDef.AddWidget(shopItm.coinIcon);
                }
                else
                {
                    shopItm.coinIcon.active = false;
                    shopItm.cashIcon.active = true;
                    clippingPanelDef.AddWidget(shopItm.cashIcon);
                }
                clippingPanelDef.AddWidget(shopItm.cost);
            }
        }
    }
	
	/// <summary>
	/// Orders by formatPrice as lower-cased text, not by numeric value. For example, "10" sorts
	/// before "9" because '1' is compared with '9' first. Both setupCashShop and setupCoinShop pass
	/// it to List.Sort.
	/// </summary>
	public int CustomCompare( CashShopItem item1, CashShopItem item2 )
	{
	    return item1.formatPrice.ToLower().CompareTo(item2.formatPrice.ToLower());


	}
	
	
	private void setupCashShop()
    {
        
	    // Sort works in place on the list taken from the config, so anything else holding that
	    // same list sees the new order.
	    List<CashShopItem> cashShopItems = _cashShopConfig.cashShopItems;
		cashShopItems.Sort(CustomCompare);
		for (int i = 0, max = cashShopItems.Count; i < max; i++)
        {
			
            CashShopItem itm = cashShopItems[i];
            GameObject newItem = null;

            // Cash shop entries register no name widget, unlike regular shop items: only the icon,
            // description, background, buy button and cost.
            newItem = NGUITools.AddChild(cashShopItemTab, cashShopItemPrefab);
            UICashShopItem cashShopItm = newItem.GetComponent<UICashShopItem>();
            cashShopItm.setup(itm.img, itm.desc, itm);
            cashShopClippingPanel.AddWidget(cashShopItm.icon);
            cashShopClippingPanel.AddWidget(cashShopItm.desc);
            cashShopClippingPanel.AddWidget(cashShopItm.bg);
            cashShopClippingPanel.AddWidget(cashShopItm.uiBuyBtn);
            cashShopClippingPanel.AddWidget(cashShopItm.cost);
            
        }
    }
	
	private void setupCoinShop()
    {
		
		
		
        // Coin shop entries are CashShopItem objects too. They come from a second list on the same
        // config and are sorted with the same text comparison.
        List<CashShopItem> coinShopItems = _cashShopConfig.coinShopItems;
		coinShopItems.Sort(CustomCompare);
		for (int i = 0, max = coinShopItems.Count; i < max; i++)
        {
			
            CashShopItem itm = coinShopItems[i];
            GameObject newItem = null;

            newItem = NGUITools.AddChild(coinShopItemTab, coinShopItemPrefab);
            UICashShopItem coinShopItm = newItem.GetComponent<UICashShopItem>();
            coinShopItm.setup(itm.img, itm.desc, itm);
            coinShopClippingPanel.AddWidget(coinShopItm.icon);
            coinShopClippingPanel.AddWidget(coinShopItm.desc);
            coinShopClippingPanel.AddWidget(coinShopItm.bg);
            coinShopClippingPanel.AddWidget(coinShopItm.uiBuyBtn);
            coinShopClippingPanel.AddWidget(coinShopItm.cost);
            
        }
    }
    /// <summary>
    /// Unlike toggleShop, this neither checks animationPlaying nor hides other panels. It runs the
    /// same slide from y -500 to y 0 over 0.3 seconds.
    /// </summary>
    public void showShop()
    {
        shop.SetActive(true);
        isOn = true;

        MenuController.prevActivePanel = 1;

        shop.transform.localPosition = new Vector3(shop.transform.localPosition.x, -500, shop.transform.localPosition.z);
        // Clipping stays off during the slide; showShopComplete turns it back on.
        clippingPanel.enabled = false;

        Holoville.HOTween.TweenParms parms;

        Holoville.HOTween.Sequence seq;
        seq = new Holoville.HOTween.Sequence(new Holoville.HOTween.SequenceParms().OnComplete(showShopComplete));

        parms = new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(shop.transform.localPosition.x, 0, shop.transform.localPosition.z)).Ease(Holoville.HOTween.EaseType.Linear);
        seq.Append(Holoville.HOTween.HOTween.To(shop.transform, 0.3f, parms));

        seq.Play();
        animationPlaying = true;
    }

    /// <summary>
    /// Instant hide with no tween; animationPlaying is left untouched.
    /// </summary>
    public void hideShop()
    {
        shop.SetActive(false);
        isOn = false;
    }

    public void hideCashShop()
    {
        cashShop.SetActive(false);
        cashShopIsOn  = false; 	
		
    }
	
	public void hideCoinShop()
    {
        coinShop.SetActive(false);
        coinShopIsOn  = false; 	
		
    }

    /// <summary>
    /// Ignored while any panel tween is running. Closing slides the shop down to y -500 and
    /// hideShopComplete then deactivates it. Opening first closes the other menus and the cash and
    /// coin shops, then slides the shop up from y -500 to 0.
    /// </summary>
    public void toggleShop()
    {
        if (!animationPlaying)
        {
            if (isOn)
            {
                // isOn flips here, when the tween starts, so it already reads false while the shop
                // is still sliding out.
                isOn = !isOn;
                clippingPanel.enabled = false;

                Holoville.HOTween.TweenParms parms;
                Holoville.HOTween.Sequence seq;
                seq = new Holoville.HOTween.Sequence(new Holoville.HOTween.SequenceParms().OnComplete(hideShopComplete));

                parms = new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(shop.transform.localPosition.x, -500, shop.transform.localPosition.z)).Ease(Holoville.HOTween.EaseType.Linear);
                seq.Append(Holoville.HOTween.HOTween.To(shop.transform, 0.3f, parms));

                seq.Play();
                animationPlaying = true;
            }
            else
            {
                // hide all other panels before
                MenuController.collectionController.hideCollection();
                MenuController.newsController.hideNews();
                MenuController.messageController.hideMessages();
                
				
                this.clippingPanel.enabled = false;
				
				hideCashShop();
				hideCoinShop();
				
				
				
                // The position is reset before activation, so the first visible frame shows the
                // shop at y -500 rather than wherever it was last left.
                shop.transform.localPosition = new Vector3(shop.transform.localPosition.x, -500, shop.transform.localPosition.z);
                shop.SetActive(true);
                isOn = !isOn;

                Holoville.HOTween.TweenParms parms;
                Holoville.HOTween.Sequence seq;
                seq = new Holoville.HOTween.Sequence(new Holoville.HOTween.SequenceParms().OnComplete(showShopComplete));

                parms = new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(shop.transform.localPosition.x, 0, shop.transform.localPosition.z)).Ease(Holoville.HOTween.EaseType.Linear);
                seq.Append(Holoville.HOTween.HOTween.To(shop.transform, 0.3f, parms));

                seq.Play();
                animationPlaying = true;
            }
        }
    }

    /// <summary>
    /// Deactivates the cash shop panel as well as the shop; the coin shop is not touched.
    /// </summary>
    void hideShopComplete()
    {
        animationPlaying = false;
        shop.SetActive(false);
		cashShop.SetActive(false);
    }

    /// <summary>
    /// Ends every show of the regular shop, from either showShop or toggleShop. It releases the
    /// shared lock, re-enables clipping and records panel 1 as the last active panel.
    /// </summary>
    void showShopComplete()
    {
        animationPlaying = false;
        clippingPanel.enabled = true;
        MenuController.prevActivePanel = 1;
        MenuController.toggleMainBtn(true);
    }
	
	

    /// <summary>
    /// purchaseType 0 opens the confirm dialog for the regular ShopItem; 1, 2 or any other value
    /// opens it for cashShopItem.
    /// </summary>
    public void itemPurchaseEventHandler(object sender, ItemPurcahseEventArg e)
    {
		if (e.purchaseType == 0) // normal shop items
		{
		
        	MenuController.menuController.showConfirmDialog(e.ShopItem);
		}
		else
		{
			MenuController.menuController.showConfirmDialog(e.cashShopItem);
		}
        
    }

    public void networkEventHandler(object sender, NetworkController.NetworkEventArg e)
    {
        // 11 and 12 are the success and failure replies that update stats and inventory. 26 and 27
        // are the success and failure replies that update only currency. Any other type is ignored
        // here.
        switch (e.Type)
        {
            case 11:

				
                MainController.playerStats.Cash = e.cash;
                MainController.playerStats.Coin = e.coin;

                // A value of -1 in hp or life leaves that stat unchanged; any other value replaces
                // it, and a new life count also redraws the hearts.
                if (e.hp != -1)
                {
                    MainController.playerStats.playerHealth = e.hp;
                }
                if (e.life != -1)
                {
                    MainController.playerStats.numHeart = e.life;
                    MenuController.menuController.setupHearts();
                }
                MenuController.menuController.DestroyLoadingUI();
                // itemId 5 and 16 only change stats and are not added to the inventory; every
                // other id is added.
                if (e.itemId == 5)
                {
                    MenuController.menuController.showInfoDialog("Success! You have upgraded your health!", 11);
                }
                else if  (e.itemId == 16)
                {
                    MenuController.menuController.showInfoDialog("Success! You have added 3 life!", 11);
                }
                else
                {
                    MainController.playerStats.addItemToInventory(e.itemId);
                    MenuController.menuController.showInfoDialog("Success! Item has been added to your inventory", 11);
                }
                break;
			case 12:
                MenuController.menuController.DestroyLoadingUI();
                // The same type code is passed to the dialog; the IAB failure handlers reuse code
                // 27.
                MenuController.menuController.showInfoDialog("Purchase Failed! Please try again!", 12);
                break;
	
			
			case 26:
                
				MenuController.menuController.DestroyLoadingUI();
                
                MainController.playerStats.Cash = e.cash;
                MainController.playerStats.Coin = e.coin;

                
                MenuController.menuController.showInfoDialog("Success!", 26);
                break;
            case 27:
                
				MenuController.menuController.DestroyLoadingUI();
                MenuController.menuController.showInfoDialog("Purchase Failed! Please try again!", 27);
                break;
            default:

                break;
        }
    }


    /// <summary>
    /// The buy-button and IAB events are static, so without this call they keep a reference to this
    /// controller and keep invoking it. Each -= builds a new delegate, which still removes the
    /// earlier one because delegates compare equal by target and method.
    /// </summary>
    public void removeEventListener()
    {

        UIShopItemBuyBtn.itemPurchase -= new UIShopItemBuyBtn.ItemPurchaseEventHandler(itemPurchaseEventHandler);
        UICashShopItemBuyBtn.itemPurchase -= new UICashShopItemBuyBtn.ItemPurchaseEventHandler(itemPurchaseEventHandler);
        MainController.networkController.networkEventChange -= new NetworkController.NetworkEventHandler(networkEventHandler);
		
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    /// <summary>
    /// Uses the same lock and slide as toggleShop, but for the cash shop. If the config has not
    /// arrived, it shows a loading UI and leaves FixedUpdate to build the lists later; the panel
    /// still opens and stays empty until then.
    /// </summary>
    public void toggleCashShop()
    {
        if (!animationPlaying)
        {
            if (cashShopIsOn)
            {
                cashShopIsOn = !cashShopIsOn;
                cashShopClippingPanel.enabled = false;

                Holoville.HOTween.TweenParms parms;
                Holoville.HOTween.Sequence seq;
                seq = new Holoville.HOTween.Sequence(new Holoville.HOTween.SequenceParms().OnComplete(hideCashShopComplete));

                parms = new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(cashShop.transform.localPosition.x, -500, cashShop.transform.localPosition.z)).Ease(Holoville.HOTween.EaseType.Linear);
                seq.Append(Holoville.HOTween.HOTween.To(cashShop.transform, 0.3f, parms));

                seq.Play();
                animationPlaying = true;
            }
            else
            {
				if (_cashShopConfig == null)
				{
					
					MenuController.menuController.displayLoadingUI();
					waitingForData = true;
				}
				
                // hide all other panels before
                MenuController.collectionController.hideCollection();
				MenuController.dailyRewardController.hide();
				MenuController.inventoryController.hide();
				// hideShop and hideCoinShop close those panels instantly without a tween, so only
				// the cash shop animates.
				hideShop();
				hideCoinShop();
                MenuController.newsController.hideNews();
                MenuController.messageController.hideMessages();
                
                this.cashShopClippingPanel.enabled = false;
                cashShop.transform.localPosition = new Vector3(cashShop.transform.localPosition.x, -500, cashShop.transform.localPosition.z);
                cashShop.SetActive(true);
				
				
				
                cashShopIsOn = !cashShopIsOn;

                Holoville.HOTween.TweenParms parms;
                Holoville.HOTween.Sequence seq;
                seq = new Holoville.HOTween.Sequence(new Holoville.HOTween.SequenceParms().OnComplete(showCashShopComplete));

                parms = new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(cashShop.transform.localPosition.x, 0, cashShop.transform.localPosition.z)).Ease(Holoville.HOTween.EaseType.Linear);
                seq.Append(Holoville.HOTween.HOTween.To(cashShop.transform, 0.3f, parms));

                seq.Play();
                animationPlaying = true;
            }
        }
    }
	
	/// <summary>
	/// Mirrors toggleCashShop for the coin shop. It differs only in the panel, clipping panel and
	/// complete callbacks it uses and in which other shops it hides.
	/// </summary>
	public void toggleCoinShop()
    {
        if (!animationPlaying)
        {
            if (coinShopIsOn)
            {
                coinShopIsOn = !coinShopIsOn;
                coinShopClippingPanel.enabled = false;

                Holoville.HOTween.TweenParms parms;
                Holoville.HOTween.Sequence seq;
                seq = new Holoville.HOTween.Sequence(new Holoville.HOTween.SequenceParms().OnComplete(hideCoinShopComplete));

                parms = new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(coinShop.transform.localPosition.x, -500, coinShop.transform.localPosition.z)).Ease(Holoville.HOTween.EaseType.Linear);
                seq.Append(Holoville.HOTween.HOTween.To(coinShop.transform, 0.3f, parms));

                seq.Play();
                animationPlaying = true;
            }
            else
            {
                
				if (_cashShopConfig == null)
				{
					
					MenuController.menuController.displayLoadingUI();
					waitingForData = true;
				}
				
				// hide all other panels before
                MenuController.collectionController.hideCollection();
				MenuController.dailyRewardController.hide();
				MenuController.inventoryController.hide();
				hideShop();
				hideCashShop();
                MenuController.newsController.hideNews();
                MenuController.messageController.hideMessages();
                
                this.coinShopClippingPanel.enabled = false;
                coinShop.transform.localPosition = new Vector3(coinShop.transform.localPosition.x, -500, coinShop.transform.localPosition.z);
                coinShop.SetActive(true);
				
				
				
                coinShopIsOn = !coinShopIsOn;
                
				
				
				

                Holoville.HOTween.TweenParms parms;
                Holoville.HOTween.Sequence seq;
                seq = new Holoville.HOTween.Sequence(new Holoville.HOTween.SequenceParms().OnComplete(showCoinShopComplete));

                parms = new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(coinShop.transform.localPosition.x, 0, coinShop.transform.localPosition.z)).Ease(Holoville.HOTween.EaseType.Linear);
                seq.Append(Holoville.HOTween.HOTween.To(coinShop.transform, 0.3f, parms));
                
                seq.Play();
                animationPlaying = true;
            }
        }
    }
	

    /// <summary>
    /// Each close callback releases the shared lock and deactivates its own panel.
    /// </summary>
    void hideCashShopComplete()
    {
        animationPlaying = false;
        cashShop.SetActive(false);
    }
	
	void hideCoinShopComplete()
    {
        animationPlaying = false;
        coinShop.SetActive(false);
    }

    /// <summary>
    /// Unlike showShopComplete, the cash and coin callbacks do not set
    /// MenuController.prevActivePanel.
    /// </summary>
    void showCashShopComplete()
    {
        animationPlaying = false;
        cashShopClippingPanel.enabled = true;
        MenuController.toggleMainBtn(true);
    }
	
	void showCoinShopComplete()
    {
        animationPlaying = false;
        coinShopClippingPanel.enabled = true;
        MenuController.toggleMainBtn(true);
    }
	
	
	// This is called when a purchase is completed and awaiting verification on your server
    // after handling the purchase, go ahead and call GoogleIAB.consumeProduct. If security is a concern,
    // we will attach the purchaseData and signature to the GooglePurchase that is passed to the purchaseSucceededEvent
    // where you can do the substantiation server side.
    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
		// Kept until consumePurchaseSucceededEvent sends it to the server; a later purchase
		// overwrites it.
		this.purchaseData = purchaseData;
    }
    
	
	void purchaseSucceededEvent(GooglePurchase purchase)
    {
       
		GoogleIAB.consumeProduct(purchase.productId); // consume to allow for the item to be purchase again
		
		Debug.Log("purchaseSucceededEvent: " + purchase);
		
		
    }
    
	
	/// <summary>
	/// Removes the loading UI and shows dialog code 27, the same code a failed top-up reply uses.
	/// </summary>
	void purchaseFailedEvent(string error)
    {
		MenuController.menuController.DestroyLoadingUI();
		
        MenuController.menuController.showInfoDialog("purchase cancelled ! Please Try again",27);
		
        Debug.Log("purchaseFailedEvent: " + error);
    }
    
	
	void consumePurchaseSucceededEvent(GooglePurchase purchase)
    { // Engage our server here to perform the purchase...
        
		// The purchase and its verification data are stored on playerStats before the top-up call,
		// so they stay reachable after this handler returns.
		MainController.playerStats.purchase = purchase;
		
		MainController.playerStats.purchaseData = purchaseData;
		
		
		// purchaseData comes from the field set in purchaseCompleteAwaitingVerificationEvent, not
		// from the purchase object, so that event must already have run for this purchase.
		MainController.networkController.googleTopup(MainController.playerStats.userId, purchase.productId, purchaseData, purchase.signature , purchase.orderId);
		
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);
		
		
    }
    
	void consumePurchaseFailedEvent(string error)
    {
		MenuController.menuController.DestroyLoadingUI();
        // Unlike purchaseFailedEvent, this appends the error text to the dialog message.
        MenuController.menuController.showInfoDialog("purchase cancelled ! Please Try again " + error,27);	
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }
	
}
