/*
 * Sets up and runs one level scene. Awake copies the inspector references into static fields so
 * other classes reach each controller as LevelController.x, subscribes to stats and animation
 * events, initializes the controllers, resets the level and starts the intro animation. Play stays
 * paused until the animation raises its start event. Update handles per-frame input, bullets and
 * the player; FixedUpdate advances enemies and rewards and uses timers to spawn enemies, weapon
 * rewards, cakes and bombs. Both skip gameplay while the static Pause flag is set or before
 * resetLevel has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LevelController : MonoBehaviour
{
	public GameObject main;
	public static bool DEBUG = false;//Debug mode,
	public static TreasureController treasureController;

	
	public static EnemyController enemyController;
	public static WeaponController weaponController;
	public static GUIController guiController;
	public static FingerManager fingerManager;
	public static RewardController rewardController;
	public static AnimationController animationController;
	public static StatsController statsController;
	public static SoundController soundController;
	
	public static LevelController levelController;
	
	public TreasureController treasureControllerRef;
	public EnemyController enemyControllerRef;
	public WeaponController weaponControllerRef;
	public GUIController guiControllerRef;
	public FingerManager fingerManagerRef;
	public RewardController rewardControllerRef;
	public AnimationController animationControllerRef;
	public StatsController statsControllerRef;
	
	
	public static Player player;
	public GameObject playerObj;
	/// <summary>
	/// Static, so any class can read or set it; GUIController checks it before firing the ultimate
	/// and sets it when showing its dialog.
	/// </summary>
	public static bool Pause;
	private Stage stage;
	
	public CameraShake cameraShake;

	private bool initialized = false;
	/// <summary>
	/// Seconds of unpaused play while the player is not dead; Stage.getCurrentTimeRange maps it to
	/// the stage that decides spawn counts and bomb spacing.
	/// </summary>
	private float gameplayTimer;
	private Timer rewardTimer;
	private Timer enemySpawnTimer;
	private Timer bombTimer;
	private Timer cakeTimer;
	
	private Timer levelTransitionTimer;
	
	private Timer currentTimer;
	
	public GameObject current;
	public WaterCurrent waterCurrent;
	
	//Main Setup
	void Awake()
	{	
		useGUILayout = false;
		// Stays true until animationEventHandler receives the start-level event.
		Pause = true;
		levelController = this;

		// Initialize controllers (the order here is crucial)
        MainController.playerStats.playerStatsChange += new PlayerStats.PlayerStatsEventHandler(playerStatsEventHandler);
		
		animationController = animationControllerRef;
		// Both events share one handler, which tells them apart by animationType.
		animationController.startGame += new AnimationController.AnimationEventHandler(animationEventHandler);
		animationController.gameoverEvent += new AnimationController.AnimationEventHandler(animationEventHandler);
		
		treasureController = treasureControllerRef;
		enemyController = enemyControllerRef;
		weaponController = weaponControllerRef;
		guiController = guiControllerRef;
		fingerManager = fingerManagerRef;
		rewardController = rewardControllerRef;
		statsController = statsControllerRef;
        //Setup Player
        player = playerObj.GetComponent<Player>();

        //Initialize Everything   
        weaponController.Initialize();
        treasureController.Initialize();		

		
		guiController.Initialize(MainController.LevelNumber);
		guiController.activeInGameGUI(true);
		
		
		animationController.Initialize();
		rewardController.Initialize();
		statsController.Initialize();
		MainController.soundController.playBossMusic();
		// For level -1, resetLevel skips enemyController.Initialize, so resetEnemies finds
		// activeCachedObjs still null and does nothing; Initialize then runs right after. Other
		// levels initialize enemies inside resetLevel.
		if(MainController.LevelNumber == -1)
		{
			resetLevel( MainController.LevelNumber, 1);
			enemyController.Initialize();
		}else
		{
			resetLevel( MainController.LevelNumber, 0);
		}
		
	
		
		
		animationController.playLevelStartAnimation();
	}
	
	public void resetLevel(int levelNumber, int waveNumber)
	{				
		if(levelNumber == -1)
		{
		
		}else{
			enemyController.Initialize();
		}
	
		
		rewardController.resetRewards();
		if(enemyController!= null)
		{	
			enemyController.resetEnemies();
		}
		
		fingerManager.Initialize();
		
		enemySpawnTimer	 = new Timer(Utility.ENEMY_SPAWN_INTERVAL);
		// The first weapon reward waits the cooldown for the player's frequency level; the cake's
		// first wait uses entry 0, and later waits use the frequency level as reset in
		// FixedUpdate.
		rewardTimer = new Timer(Utility.REWARD_COOLDOWN[MainController.playerStats.specialWeaponFrequencyLevel]);
		cakeTimer	= new  Timer(Utility.REWARD_COOLDOWN[0]);
		// The first bomb comes after 10; later ones after 46 or 30 depending on the stage.
		bombTimer	= new Timer(10);		
		currentTimer = new Timer(6);
		
		initialized = true;
	}
	
    void Update()
    {
		// Forces a full garbage collection once every FRAME_FREQUENCY frames.
		if(Time.frameCount % Utility.FRAME_FREQUENCY == 0)
		{
			GC.Collect();
		}
		
		if (initialized && !Pause)
        {  	
			fingerManager.UpdateFingerActions();	
			weaponController.updateBullets();
			player.updatePlayer();			
			
		}	
		

		// Checked outside the pause test, so Escape opens the exit dialog even while paused.
		if(Input.GetKeyDown(KeyCode.Escape) ) 
		{ 		
			MainController.getInstance().showExitConfirmDialog(main);		
		}
	
    }
    
    void LateUpdate() 
    {
		if(initialized && !Pause)
		{
			guiController.UpdateGUI();
		}
		if(initialized)
		{
			guiController.UpdateGUI();
		}
	}
	
	void FixedUpdate() 
    {
        // Also stops when the player is dead, which freezes the timers and spawning.
        if (initialized && !Pause && player.CurrentState != Player.State.Dead)
        {    
			// Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step, so this adds one
			// physics step per call.
			gameplayTimer+= Time.deltaTime;
			
			enemyController.updateEnemies();
			rewardController.updateRewards();
			
			
			rewardTimer.updateTimer();
			cakeTimer.updateTimer();
			enemySpawnTimer.updateTimer();
			bombTimer.updateTimer();
			
			
			// Runs after enemySpawnTimer was updated in this same step.
			survivalLevelUpdate();
			
			
			if(rewardTimer.getTime() <= 0)
			{
				rewardTimer.reset(Utility.REWARD_COOLDOWN[MainController.playerStats.specialWeaponFrequencyLevel]);
				rewardController.createWeaponReward();
			}
			
			if(cakeTimer.getTime() <= 0)
			{
				cakeTimer.reset(Utility.REWARD_COOLDOWN[MainController.playerStats.specialWeaponFrequencyLevel]);
				rewardController.createCakeReward();
			}
			
			
			if(bombTimer.getTime() <= 0)
			{
				// Stages 0–2 space bombs 46 apart, later stages 30.
				if(Stage.getCurrentTimeRange(gameplayTimer)<3)
				{
					bombTimer.reset(46);
					rewardController.createBomb();
				}else{
					bombTimer.reset(30);
					rewardController.createBomb();
				}
				
			}
			
		}		
		
	}
	
	/// <summary>
	/// XXX SURVIVAL LEVEL XXX 
	/// </summary>
	private void survivalLevelUpdate()
	{
		// Stage 0 spawns one group per interval, stage 1 two and later stages three, each with its
		// own getEnemyIndex call.
		if(enemySpawnTimer.getTime() <= 0)
		{
			if(Stage.getCurrentTimeRange(gameplayTimer) == 0)
			{
				enemyController.spawnEnemySurvival(enemyController.enemyConfig.getEnemyIndex(Stage.getCurrentTimeRange(gameplayTimer)));
			}else if(Stage.getCurrentTimeRange(gameplayTimer) == 1)
			{
				enemyController.spawnEnemySurvival(enemyController.enemyConfig.getEnemyIndex(Stage.getCurrentTimeRange(gameplayTimer)));
				enemyController.spawnEnemySurvival(enemyController.enemyConfig.getEnemyIndex(Stage.getCurrentTimeRange(gameplayTimer)));
			}else
			{
				enemyController.spawnEnemySurvival(enemyController.enemyConfig.getEnemyIndex(Stage.getCurrentTimeRange(gameplayTimer)));
				enemyController.spawnEnemySurvival(enemyController.enemyConfig.getEnemyIndex(Stage.getCurrentTimeRange(gameplayTimer)));
				enemyController.spawnEnemySurvival(enemyController.enemyConfig.getEnemyIndex(Stage.getCurrentTimeRange(gameplayTimer)));
			}
			
			enemySpawnTimer.reset(Utility.ENEMY_SPAWN_INTERVAL);
		}
	}
	
    public void levelCleared()
    {
        Pause = true;
        // touchToContinue only waits 3.5 s and ends, so the level stays paused.
        StartCoroutine(touchToContinue(3.5F,true));
    }
    private IEnumerator touchToContinue(float waitTime,bool win)
    {
		yield return new WaitForSeconds(waitTime);
	}
	
	public void GameOver()
	{
		Pause = true;
		// Uploads the score, coin total and kill list before the game-over animation plays.
		MainController.networkController.uploadScore(MainController.playerStats.userId, MainController.playerStats.playId, statsController.Score, statsController.CurrentCoin, statsController.getEnemyKilledList());
		animationController.playGameOverAnimation();	
	}
	
	public void animationEventHandler(object sender, AnimationController.AnimationEventArg e)
    {
		//Start Level
        if (e.animationType == 0)
        {
			// Event 0 ends the pause set in Awake and initializes the player; event 1 switches to
			// menu music.
			Pause = false;
			player.Initialize();
		//Change to Menu
        }else if(e.animationType == 1){
			MainController.soundController.playMenuMusic();
		}
	}
	
	public void PauseLevel()
	{
		if(Pause)
		{
			Pause = false;
		}else{
			Pause = true;
		}
		
		// The pause screen follows the new value.
		guiController.activePauseScreen(Pause);
	}

    // The player's stats outlive the level: let go of them with it.
    void OnDestroy()
    {
        // A new delegate for the same method and target compares equal, so this removes the
        // handler added in Awake.
        MainController.playerStats.playerStatsChange -= new PlayerStats.PlayerStatsEventHandler(playerStatsEventHandler);
    }

    public void playerStatsEventHandler(object sender, PlayerStats.PlayerStatsEventArg e)
    {
        if (e.StatsType == (int)PlayerStats.PLAYER_STATS_TYPE.HEART_CHANGE)
        {
        }
    }
		
}
