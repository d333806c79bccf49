using UnityEngine;

/*##################################################################
 * 
 *  MainController
 * 
 * #################################################################
 */
/// <summary>
/// Lives on the Startup scene's object beside NetworkController and SoundController and is kept
/// across scene loads. It logs in, fetches what the menu reads, opens scenes through the Loading
/// scene and owns the one dialog that is up at a time. Its prefabs should sit under its own object,
/// so they are kept with it.
/// </summary>
public class MainController : MonoBehaviour 
{
	public enum PLAY_SCENE_QUALITY
	{
		Menu = 1,
	}
	
	public static MainController 		mainController;
	public static PlayerStats 			playerStats;
	public static NetworkController 	networkController;
	public static SoundController 		soundController;
	
	public static GameObject 			dialog;
	public static GameObject 			loadingUI;
	public static bool 					dialogIsOn;
	
	// -1 is the survival level
	public static int 					LevelNumber = -1;
	public static int 					previousScene;
	public static int 					sceneToLoad;
	
	public GameObject 					infoDialogPrefab;			// UIInfoDialog
	public GameObject 					exitConfirmDialogPrefab;	// UILogoutDialog, buttons UIBtn 21 and 0
	public GameObject 					parent;						// Startup scene's UI, for its dialogs
	
	// True from the login reply until the menu opens
	private bool 						loggingIn;
	
	void Awake()
	{
		mainController 		= this;
		networkController 	= GetComponent<NetworkController>();
		soundController 	= GetComponent<SoundController>();
		soundController.Initialize();
		
		DontDestroyOnLoad(gameObject);
		networkController.networkEventChange += new NetworkController.NetworkEventHandler( networkEventHandler );
	}
	
	void Start()
	{
		if(PlayerPrefs.HasKey("account") && PlayerPrefs.HasKey("password") && PlayerPrefs.HasKey("loginMethod"))
		{
			login();
		}else{
			loadRegister();
		}
	}
	
	void Update()
	{
		if(playerStats != null)
		{
			playerStats.updateHeartTimer();
		}
	}
	
	public static MainController getInstance()
	{
		return mainController;
	}
	
	/// <summary>
	/// Logs in with the saved account and its saved (already hashed) password.
	/// </summary>
	public void login()
	{
		networkController.login(PlayerPrefs.GetString("account"), PlayerPrefs.GetString("password"), true);
	}
	
	public void loadRegister()
	{
		if(Application.loadedLevel == (int)Utility.SCENE.Mission)
		{
			RegistrationController.registrationController.removeEventListeners();
		}
		Application.LoadLevel((int)Utility.SCENE.Mission);
	}
	
	/// <summary>
	/// Opens the Loading scene, whose LoadingController then loads the scene asked for.
	/// </summary>
	public void loadSelectedScene(int scene)
	{
		previousScene = Application.loadedLevel;
		// The menu's handlers hang on objects that outlive it.
		if(previousScene == (int)PLAY_SCENE_QUALITY.Menu)
		{
			MenuController.menuController.removeEventListeners();
		}
		sceneToLoad = scene;
		Application.LoadLevel((int)Utility.SCENE.Loading);
	}
	
	public static void closeDialog()
	{
		if(dialog != null)
		{
			Destroy(dialog);
		}
		dialog = null;
		dialogIsOn = false;
	}
	
	public void showInfoDialog(GameObject parent, int eventId, string text)
	{
		UIInfoDialog infoDialog = openDialog(parent, infoDialogPrefab).GetComponent<UIInfoDialog>();
		infoDialog.desc.text = text;
		infoDialog.btn.eventId = eventId;
	}
	
	public void showExitConfirmDialog(GameObject parent)
	{
		UILogoutDialog exitDialog = openDialog(parent, exitConfirmDialogPrefab).GetComponent<UILogoutDialog>();
		exitDialog.desc.text = "Are you sure you want to quit?";
	}
	
	/// <summary>
	/// Replaces the dialog that is up with a copy of prefab in front of parent's UI.
	/// </summary>
	private GameObject openDialog(GameObject parent, GameObject prefab)
	{
		if(dialog != null)
		{
			Destroy(dialog);
		}
		dialog = NGUITools.AddChild(parent, prefab);
		dialog.SetActive(true);
		dialog.transform.localPosition = new Vector3(0, 0, -10.0f);
		dialogIsOn = true;
		return dialog;
	}
	
	public void networkEventHandler(object sender, NetworkController.NetworkEventArg e)
	{
		switch(e.Type)
		{
			case 7:
				// Logged in: the stats are made from the reply, then the menu's data is fetched
				// one request at a time, so a network error retries the one that failed.
				// PlayerStats turns sound and vibration on, so the saved choice is put back.
				int soundOn = PlayerPrefs.GetInt("soundOn", 1);
				int vibOn = PlayerPrefs.GetInt("vibOn", 1);
				playerStats = new PlayerStats(e.coin, e.cash, e.life, e.userId, e.shopVersion, e.weaponVersion, e.account, e.password, e.loginMethod, e.time, e.hp, e.messages, e.dailyCount);
				playerStats.SoundOn = soundOn == 1;
				playerStats.VibOn = vibOn == 1;
				loggingIn = true;
				networkController.getPlayerItems(playerStats.userId);
				break;
			case 10:
				if(loggingIn)
				{
					playerStats.inventoryItems = e.inventoryItems;
					networkController.getPlayerCards(playerStats.userId);
				}
				break;
			case 16:
				if(loggingIn)
				{
					playerStats.cards = e.cards;
					if(playerStats.oldShopConfig)
					{
						networkController.getShopItemValues(playerStats.userId);
					}else{
						fetchWeaponValues();
					}
				}
				break;
			case 15:
				if(loggingIn)
				{
					playerStats.storeShopConfig(e.shopConfig);
					fetchWeaponValues();
				}
				break;
			case 14:
				if(loggingIn)
				{
					playerStats.storeWeaponValues(e.weaponValues);
					networkController.getDailyRewardValue(playerStats.userId);
				}
				break;
			case 31:
				if(loggingIn)
				{
					playerStats.dailyReward = e.dailyReward;
					networkController.getNews(playerStats.userId);
				}
				break;
			case 30:
				if(loggingIn)
				{
					playerStats.news = e.news;
					loggingIn = false;
					openMenu();
				}
				break;
			case 28:
				if(Application.loadedLevel == (int)Utility.SCENE.Startup)
				{
					showInfoDialog(parent, 28, "Fail to login. Please try again!");
				}
				break;
			case (int)NetworkController.NETWORK_EVENT.SERVER_RESPONSE_ERROR:
				if(Application.loadedLevel == (int)Utility.SCENE.Startup)
				{
					showInfoDialog(parent, (int)NetworkController.NETWORK_EVENT.SERVER_RESPONSE_ERROR, "Network error, please try again!");
				}
				break;
			case 13:
				// Game start accepted: one life is spent and the game opens.
				playerStats.playId = e.playId;
				// A new timer: a stopped one would stay frozen after reset.
				playerStats.heartTimer = new Timer(e.time);
				playerStats.numHeart--;
				loadSelectedScene((int)Utility.SCENE.Game);
				break;
			case 24:
				// Score uploaded: the server's totals replace the ones counted in game.
				playerStats.Coin = e.coin;
				playerStats.Cash = e.cash;
				playerStats.cardRewardId = e.cardRewardId;
				break;
		}
	}
	
	private void fetchWeaponValues()
	{
		if(playerStats.oldWeaponConfig)
		{
			networkController.getWeaponValue(playerStats.userId);
		}else{
			networkController.getDailyRewardValue(playerStats.userId);
		}
	}
	
	private void openMenu()
	{
		// The bundled top-up lists; the store lists no products here.
		playerStats.cashShopConfig = new CashShopConfig();
		
		if(Application.loadedLevel == (int)Utility.SCENE.Mission)
		{
			RegistrationController.registrationController.removeEventListeners();
		}
		loadSelectedScene((int)PLAY_SCENE_QUALITY.Menu);
	}
}
