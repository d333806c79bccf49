/*
 * Runs the main menu scene. Awake starts menu music, subscribes to player-stat and network events,
 * draws six empty heart slots with the current hearts on top, fills the coin and cash labels and
 * weapon slots, slides the top panel in, and publishes its inspector-set sub-controllers through
 * static fields. The other panel controllers reach each other through those statics, so they must
 * be set before any panel is toggled. The dialog methods share MainController.dialog, destroying
 * an earlier dialog before making one at z = -10 and setting MainController.dialogIsOn. Network
 * events refresh hearts and report start-game and server errors.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

/*##################################################################
 * 
 *  MenuController
 * 
 * #################################################################
 */
public class MenuController : MonoBehaviour 
{
	public GameObject 					loadingUIPrefab;
	public GameObject 					parent;
	public UILabel						heartTimer;
	
	public 	GameObject 					main;
	public 	GameObject 					hearts;
	public	GameObject					topPanel;
	public	GameObject					ranking;
	public 	GameObject					wave;
	/// <summary>
	/// Static so the static toggleMainBtn can be called by other controllers; Awake copies it from
	/// mainBtnsRef.
	/// </summary>
	public static GameObject 			mainBtns;
	public	GameObject 					mainBtnsRef;
	public	UILabel 					coinNumber;
	public 	UILabel						cashNumber;
	
	// Scripts 
	public RankingDisplayController  	rankingDisplayControllerRef;
	public InventoryController 			inventoryControllerRef;
	public ShopDisplayController 		shopDisplayControllerRef;
	public CollectionController			collectionControllerRef;
	public NewsController				newsControllerRef;
	public MessageController 			messageControllerRef;
	public DailyRewardController		dailyRewardControllerRef;

	/// <summary>
	/// These statics are assigned in Awake from the matching inspector references and are how the
	/// panel controllers find each other.
	/// </summary>
	public static RankingDisplayController  rankingDisplayController;
	public static InventoryController 		inventoryController;
	public static ShopDisplayController 	shopDisplayController;
	public static CollectionController		collectionController;
	public static NewsController			newsController;
	public static MessageController 		messageController;
	public static MenuController			menuController;
	public static DailyRewardController		dailyRewardController;
	
	public 	UIItemSlotBtn[]				itemSlots;
	
	public	GameObject					heartPrefab;
	public	GameObject					heartDownPrefab;
	public	GameObject					dialogPrefab;
	public	GameObject					purchaseConfirmDialogPrefab;
	public	GameObject					receiveRewardConfirmDialogPrefab;
	public	GameObject					infoDialogPrefab;
	
	/// <summary>
	/// setupHearts fills this by index up to numHeart, so numHeart must stay within 0 to 6.
	/// </summary>
	public GameObject[]					heartsItem = new GameObject[6];

	/// <summary>
	/// Panels record themselves here when shown: 3 for the inventory and 5 for the messages.
	/// </summary>
	public static int					prevActivePanel;

	public GameObject					settingPanel;
	public GameObject					soundOnBtn;
	public GameObject					soundOffBtn;
	public	GameObject					vibOnBtn;
	public	GameObject					vibOffBtn;
	
	void Awake()
	{
		MainController.dialogIsOn = false;
		
		MainController.soundController.playMenuMusic();
		
		MainController.playerStats.playerStatsChange += new PlayerStats.PlayerStatsEventHandler( playerStatsEventHandler );  
		MainController.networkController.networkEventChange += new NetworkController.NetworkEventHandler ( networkEventHandler );
		
		// Six empty heart slots at x = -130 + n * 28 (from -130 for n = 0 to 10 for n = 5), y =
		// 173, z = -1, behind the full hearts setupHearts draws at z = 0.
		for(int n = 0; n < 6; n++)
		{
			GameObject go = NGUITools.AddChild(hearts, heartDownPrefab);
			go.transform.localPosition = new Vector3(-130+n*28, 147f+26f, -1);
			go.transform.localScale = new Vector3(25, 21,0);
		}
		
		setupHearts();
		coinNumber.text = MainController.playerStats.Coin.ToString();
		cashNumber.text = MainController.playerStats.Cash.ToString();
		setupItemSlots();
		
		topPanel.transform.localPosition = new Vector3(0, 100f, -1);
		topPanel.SetActive(true); 
		
		// The top panel starts 100 units up and slides to y = 0 over 0.3 seconds.
		HOTween.To( topPanel.transform
					, 0.3f
					, new TweenParms ().Prop("localPosition", new Vector3(0, 0, -1))
					.Ease(EaseType.Linear)
				)
				.Play();

		
		rankingDisplayController = rankingDisplayControllerRef;
		inventoryController 	 = inventoryControllerRef;
		shopDisplayController 	 = shopDisplayControllerRef;
		collectionController	 = collectionControllerRef;
		messageController 		 = messageControllerRef;
		dailyRewardController 	 = dailyRewardControllerRef;
		newsController 			 = newsControllerRef;
		menuController 			 = this;
		mainBtns				 = mainBtnsRef;
		// Update replaces this on its first frame unless hearts are zero and the timer reports a
		// negative time.
		heartTimer.text			 = "FULL";
	}
	
	/// <summary>
	/// Destroys every heart drawn before and then draws numHeart of them at the same positions as
	/// the empty slots. For example, with 2 hearts, full hearts cover the slots at x = -130 and
	/// -102.
	/// </summary>
	public void setupHearts()
	{
		for (int i = 0; i < heartsItem.Length; ++i)
		{
			if (heartsItem[i] != null)
			{
				Destroy(heartsItem[i]);
			}
		}		
		for(int i = 0; i < MainController.playerStats.numHeart; i++)
		{	
			heartsItem[i] = NGUITools.AddChild(hearts, heartPrefab);
			heartsItem[i].transform.localPosition = new Vector3(-130+i*28, 147f+26f, 0);
			heartsItem[i].transform.localScale = new Vector3(25, 21,0);       
		}		
	}
	
	void Update() 
	{
		if (MainController.playerStats.numHeart == 0) 
		{
			// The cast drops the fraction; the label is updated only while the remaining time is
			// zero or more.
			int timeRemain = (int)MainController.playerStats.heartTimer.getTime();
			if(timeRemain >= 0)
			{
				heartTimer.text = MainController.playerStats.heartTimer.getTimeString();
			}
		}
		else
		{
			heartTimer.text = "--:--";
		}		
		
		// Runs a full garbage collection once every Utility.FRAME_FREQUENCY frames.
		if(Time.frameCount % Utility.FRAME_FREQUENCY == 0)
		{
			System.GC.Collect();
		}

		// In Unity, Escape is also reported for the Android back button; both open the exit
		// confirm dialog over main.
		if(Input.GetKeyDown( KeyCode.Escape ) )
		{
			MainController.getInstance().showExitConfirmDialog(main);
		}  
	}	
	


	/// <summary>
	/// A heart change only asks the server for the life count; the CHECK_LIFE reply in
	/// networkEventHandler then sets numHeart and redraws.
	/// </summary>
	public void playerStatsEventHandler(object sender, PlayerStats.PlayerStatsEventArg e)
	{
		if (e.StatsType == (int)PlayerStats.PLAYER_STATS_TYPE.HEART_CHANGE)
		{
			MainController.networkController.checkLife( MainController.playerStats.userId );
		}else if (e.StatsType == (int)PlayerStats.PLAYER_STATS_TYPE.COIN_CHANGE)
		{
			coinNumber.text = MainController.playerStats.Coin.ToString();
		}else if (e.StatsType == (int)PlayerStats.PLAYER_STATS_TYPE.CASH_CHANGE)
		{
			cashNumber.text = MainController.playerStats.Cash.ToString();
		}else if (e.StatsType == (int)PlayerStats.PLAYER_STATS_TYPE.UPGRADE_CHANGE)
		{	
			setupItemSlots();
		}
	}

	/// <summary>
	/// itemSlots needs at least as many entries as weaponSlot. Slots holding null or id 0 are
	/// skipped and keep what they showed before.
	/// </summary>
	public void setupItemSlots()
	{
		int length 		= MainController.playerStats.weaponSlot.Length;
		for (int i = 0; i < length; ++i)
		{
			InventoryItem item = MainController.playerStats.weaponSlot[i];
			if (item != null && item.id != 0)
			{
				UIItemSlotBtn slot = itemSlots[i];
				slot.setup(item, item.itemImage,i);
			}
		}
	}
	
	/// <summary>
	/// Replaces any open dialog with the logout dialog over main at z = -10.
	/// </summary>
	public void showConfirmLogoutDialog()
	{
		if (MainController.dialog != null)
		{
			Destroy (MainController.dialog); 
		}
		MainController.dialog = NGUITools.AddChild(main, dialogPrefab);
		UILogoutDialog logoutdialog = MainController.dialog.GetComponent<UILogoutDialog>();  
		logoutdialog.desc.text = "Are you sure you want to log out?.";
		MainController.dialog.SetActive( true );
		MainController.dialog.transform.localPosition = new Vector3(0, 0, -10.0f); 
		MainController.dialogIsOn = true;  
	}
	
	
	/// <summary>
	/// The dialog is destroyed here before MainController builds the info dialog over main.
	/// </summary>
	public void showInfoDialog(string text, int eventId)
	{
		if (MainController.dialog != null)
		{
			Destroy (MainController.dialog);
		}
		MainController.getInstance().showInfoDialog( main, eventId, text );	
	}
	
	/// <summary>
	/// If coins fall short, the confirm button is hidden and cancel moves to y = -40. For example,
	/// 50 coins against a cost of 80 leaves only cancel.
	/// </summary>
	public void showConfirmDialog(ShopItem item)
	{
		// This overload destroys the previous dialog when dialogIsOn is set, while the others test
		// for a non-null dialog.
		if (MainController.dialogIsOn)
		{
			Destroy (MainController.dialog); 
		}
		MainController.dialog = NGUITools.AddChild(main, purchaseConfirmDialogPrefab);
		UIPurchaseDialog confirmDialog 						= MainController.dialog.GetComponent<UIPurchaseDialog>(); 
		confirmDialog.confirmPurchaseBtn.Item 				= item;
		
		if ( MainController.playerStats.Coin < item.cost )
		{
			confirmDialog.desc.text 						= "You do not have\n enough coin.";
			confirmDialog.confirmPurchaseBtnObj.SetActive 	(false);
			confirmDialog.cancelPurchaseBtnObj.transform.localPosition = new Vector3(0,-40,0);
		}	
		MainController.dialog.SetActive( true ); 
		MainController.dialog.transform.localPosition = new Vector3(0, 0, -10.0f); 
		MainController.dialogIsOn = true;  
	}
	
	/// <summary>
	/// Cash purchases get the same dialog with "Are you sure?" and no balance check.
	/// </summary>
	public void showConfirmDialog(CashShopItem item)
	{
		if (MainController.dialog != null)
		{
			Destroy (MainController.dialog); 
		}
		MainController.dialog = NGUITools.AddChild(main, purchaseConfirmDialogPrefab);
		UIPurchaseDialog confirmDialog 						= MainController.dialog.GetComponent<UIPurchaseDialog>(); 
		confirmDialog.confirmPurchaseBtn.cashShopItem 		= item;
		confirmDialog.desc.text  							= "Are you sure?";
			 
		MainController.dialog.SetActive( true );
		MainController.dialog.transform.localPosition = new Vector3(0, 0, -10.0f); 
		MainController.dialogIsOn = true;  
	}
	
	/// <summary>
	/// Opens the reward-claim confirm dialog and hands the message to its confirm button.
	/// </summary>
	public void showConfirmDialog(Message message)
	{
		if (MainController.dialog != null)
		{
			Destroy (MainController.dialog); 
		}
		MainController.dialog = NGUITools.AddChild(main, receiveRewardConfirmDialogPrefab);
		UIReceiveRewardDialog confirmDialog 				= MainController.dialog.GetComponent<UIReceiveRewardDialog>(); 
		confirmDialog.confirmBtn.message 					= message;
		confirmDialog.desc.text  							= "Are you sure?"; 
			 
		MainController.dialog.SetActive( true );
		MainController.dialog.transform.localPosition 		= new Vector3(0, 0, -10.0f); 
		MainController.dialogIsOn 							= true;  
	}

	public static void toggleMainBtn( bool show )
	{
		mainBtns.SetActive (show);
	}
	/// <summary>
	/// Each pair shows exactly one button, the one that matches the stored setting.
	/// </summary>
	public void showSetting(bool show)
	{
		settingPanel.SetActive (show);
		if ( MainController.playerStats.SoundOn == true )
		{
			soundOnBtn.SetActive(true);
			soundOffBtn.SetActive(false);
		}
		else
		{
			soundOffBtn.SetActive(true);
			soundOnBtn.SetActive(false);
		}
		if ( MainController.playerStats.VibOn == true )
		{
			vibOnBtn.SetActive(true);
			vibOffBtn.SetActive(false);
		}
		else
		{
			vibOnBtn.SetActive(false);
			vibOffBtn.SetActive(true);
		}
	}
	
	/// <summary>
	/// The argument is the state being switched away from: on = true stores SoundOn = false and
	/// shows the off button, which matches what showSetting shows for that setting.
	/// </summary>
	public void toggleSound(bool on)
	{
		MainController.playerStats.SoundOn = !on;
		if ( on == false )
		{
			soundOnBtn.SetActive(true);
			soundOffBtn.SetActive(false);
		}
		else
		{
			soundOnBtn.SetActive(false);
			soundOffBtn.SetActive(true);
		}
	}
	
	/// <summary>
	/// Same pattern as toggleSound: on = true stores VibOn = false and shows the off button.
	/// </summary>
	public void toggleVib(bool on)
	{
		MainController.playerStats.VibOn = !on;
		if ( on == false )
		{
			vibOnBtn.SetActive(true);
			vibOffBtn.SetActive(false);
		}
		else
		{
			vibOnBtn.SetActive(false);
			vibOffBtn.SetActive(true);
		}
	}
	
	public void networkEventHandler(object sender, NetworkController.NetworkEventArg e)
	{
		switch (e.Type) 
		{ 
			case (int) NetworkController.NETWORK_EVENT.CHECK_LIFE:
				// A positive time restarts the heart timer with that value; zero or less stops it.
				// The life count is stored and the hearts redrawn either way.
				int timeRemain = e.time;
				if(timeRemain > 0)
				{
					MainController.playerStats.heartTimer.reset( timeRemain );
				}else{
					MainController.playerStats.stopHeartTimer();
				}  
				MainController.playerStats.numHeart = e.life;
				setupHearts();
			break;
			case (int) NetworkController.NETWORK_EVENT.START_GAMEPLAY:
				// The loading UI is removed for every result. Only codes -1 and -2 show a message;
				// any other code shows nothing here.
				menuController.DestroyLoadingUI();
				if(e.resultCode == -1 ) 
				{ 
					MainController.getInstance().showInfoDialog( parent, (int) NetworkController.NETWORK_EVENT.START_GAMEPLAY, "Fail to start game. You don't have enought life!" );
				} 
				else if(e.resultCode == -2 )
				{
					MainController.getInstance().showInfoDialog( parent, (int) NetworkController.NETWORK_EVENT.START_GAMEPLAY, "Fail to start game. Your item number is wrong!" );
				}
			break;
			// Received but ignored by the menu.
			case (int) NetworkController.NETWORK_EVENT.PLAYER_RECEIVE_WAVE:
			break;
			
			case (int) NetworkController.NETWORK_EVENT.SERVER_RESPONSE_ERROR:
				menuController.DestroyLoadingUI();
				// The error dialog is shown only when the loaded scene index equals the Menu value
				// of PLAY_SCENE_QUALITY.
				if(Application.loadedLevel == (int) MainController.PLAY_SCENE_QUALITY.Menu)
				{
					MainController.getInstance().showInfoDialog( parent, (int) NetworkController.NETWORK_EVENT.SERVER_RESPONSE_ERROR, "Network error, please try again!");
				} 
			break;
			
			default:
			break;
		} 
	}
	
	/// <summary>
	/// Detaches this controller and the inventory, shop, message and ranking controllers; the
	/// static references must already be set by Awake.
	/// </summary>
	public void removeEventListeners()
	{
		MainController.playerStats.playerStatsChange -= new PlayerStats.PlayerStatsEventHandler( playerStatsEventHandler );
		MainController.networkController.networkEventChange -= new NetworkController.NetworkEventHandler ( networkEventHandler );
		inventoryController.removeEventListener();
		shopDisplayController.removeEventListener();
		messageController.removeEventListener();
		rankingDisplayController.removeEventListener(); 
	}
	
	public void displayLoadingUI()
	{
		// The loading UI is kept in MainController.loadingUI so DestroyLoadingUI can find it.
		MainController.loadingUI = NGUITools.AddChild( parent, loadingUIPrefab );  
		MainController.loadingUI.transform.localPosition = new Vector3(0, 0, -10.0f); 
	} 	 	
	
	public void DestroyLoadingUI()
	{ 
		Destroy(MainController.loadingUI);
	} 
}
