/*##################################################################
 * 
 *  Utility: shared enums, the dynamic object type and game constants
 * 
 * #################################################################
 */
public class Utility
{
	/// <summary>
	/// Build indexes of the scenes, in the order of TextString.SCENE. Mission (4) is the
	/// login/registration screen.
	/// </summary>
	public enum SCENE
	{
		Startup = 0,
		Menu = 1,
		Game = 2,
		Shop = 3,
		Mission = 4,
		Loading = 5,
		Map = 6,
		Credit = 7,
		Tutorial = 8,
	}
	
	/// <summary>
	/// Each value is also the slot of the kind's prefab in EnemyController.enemyPrefabs and of its
	/// entry in EnemyConfig.enemyItems, so every kind stays below 50. The YELLOW_ kinds sit at the
	/// slots that seed the pools.
	/// </summary>
	public enum EnemyType
	{
		Null = -1,
		
		YELLOW_PLANCO = 13,
		ORANGE_PLANCO = 14,
		YELLOW_MINIBOSS = 15,
		
		YELLOW_PIRANHA = 21,
		ORANGE_PIRANHA = 22,
		PINK_PIRANHA = 23,
		
		YELLOW_BLOWFISH = 24,
		ORANGE_BLOWFISH = 25,
		PINK_BLOWFISH = 26,
		GREEN_BLOWFISH = 27,
		
		YELLOW_WHALE = 28,
		ORANGE_WHALE = 29,
		PINK_WHALE = 30,
		
		YELLOW_SHARK = 34,
		ORANGE_SHARK = 35,
		PINK_SHARK = 36,
		
		YELLOW_ELECTRICEEL = 37,
		ORANGE_ELECTRICEEL = 38,
		
		ORANGE_SEASTAR = 47,
		PINK_SEASTAR = 48,
		YELLOW_SEASTAR = 49,
		
		// Older names of the same fish
		BlowFish0 = YELLOW_BLOWFISH,
		BlowFish1 = ORANGE_BLOWFISH,
		BlowFish2 = PINK_BLOWFISH,
		BlowFish3 = GREEN_BLOWFISH,
		Whale0 = YELLOW_WHALE,
	}
	
	/// <summary>
	/// Also the slot in WeaponController.weaponPrefabs. Values 1 to 4 are the crate weapons.
	/// </summary>
	public enum WeaponType
	{
		Coconut = 0,
		Banana,
		Grape,
		Pineapple,
		Shield,
		FakeDessert,
		SlowDownDessert,
		EnemyNinja,
		EnemyAxe,
		PowerCoconut,
		Ultimate,
		Null,
		
		Default = Coconut,
	}
	
	/// <summary>
	/// Also the slot in RewardController.rewardPrefabs.
	/// </summary>
	public enum RewardType
	{
		Coin = 0,
		Weapon,
		Bomb,
		Cake,
		Reload,
		Null,
	}
	
	public enum CurrentDirection
	{
		Left,
		Right,
	}
	
	/// <summary>
	/// What a pooled object is: a reward, a weapon or an enemy; the other two fields hold Null.
	/// </summary>
	public class DynamicObjectType
	{
		private RewardType _rewardType = RewardType.Null;
		public RewardType RewardType {
			get {return _rewardType;}
			set {_rewardType = value;}
		}
		
		private WeaponType _weaponType = WeaponType.Null;
		public WeaponType WeaponType {
			get {return _weaponType;}
			set {_weaponType = value;}
		}
		
		private EnemyType _enemyType = EnemyType.Null;
		public EnemyType EnemyType {
			get {return _enemyType;}
			set {_enemyType = value;}
		}
		
		public void setup(RewardType rewardType, WeaponType weaponType, EnemyType enemyType){
			_rewardType = rewardType;
			_weaponType = weaponType;
			_enemyType = enemyType;
		}
	}
	
	// frames between forced garbage collections
	public const int FRAME_FREQUENCY = 300;
	
	// seconds before the life timer asks the server again when it ran out with no life
	public const float HEART_GENERATE_TIME = 600f;
	
	// seconds between survival spawns
	public const float ENEMY_SPAWN_INTERVAL = 3f;
	
	// seconds a hit fish stays still
	public const float ENEMY_ATTACKED_IDLE_TIME = 0.5f;
	
	// play field in world units: spawns come up from the bottom, the island is near y = 0
	public const int SCREEN_LEFT_X = -7;
	public const int SCREEN_RIGHT_X = 7;
	public const int SCREEN_BOTTOM_Y = -15;
	
	// depth of thrown weapons and of the rewards they hit
	public const float WEAPON_Z_INDEX = -12f;
	
	// a coconut scaled past this (prefab scale 1 plus the hold time, up to 1) is a power coconut
	public const float POWER_WEAPON_SCALE = 1.5f;
	
	// anger that fills the ultimate bar
	public const int MAX_ANGER_HIT = 100;
	
	// seconds between crate and cake rewards, by specialWeaponFrequencyLevel
	public static float[] REWARD_COOLDOWN = {20f, 18f, 16f, 14f, 12f};
	
	// seconds a crate weapon lasts, by specialWeaponTimeLevel
	public static float[] WEAPON_TIMER = {10f, 12f, 14f, 16f, 18f};
	
	// health a cake gives back, by cakeRewardLevel
	public static int[] CAKE_REWARD_HEALTH = {20, 30, 40, 50, 60};
}
