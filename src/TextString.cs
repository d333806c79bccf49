/*
 * Holds the game's player-facing text as static strings: dialog prompts, in-game banners, tutorial
 * pages, tips, about and credit text, and a list of scene names. Every field is static and public
 * or reachable through a public array, so any code can read or reassign it. Nothing here builds
 * text except two concatenations done once at type initialization.
 */
using UnityEngine;

public class TextString {
	
	/*
	 * dialog msg
	 */
	public static string UNLOCK_ENDLESS = "You have unlocked ENDLESS mode!!!";
	/// <summary>
	/// The \n breaks set where the dialog label wraps, so the line layout of these prompts lives in
	/// the strings themselves.
	/// </summary>
	public static string CONFIRM_PURCHASE = "Would you like to\npurchase?";
	public static string NOT_ENOUGH_GOLD = "You need more gold.";
	public static string OVERRIDE_WEAPON_SLOT = "Weapon slots are full.\nWould you like to override\none slot with?";
	public static string FACEBOOK_POST_REWARD = "Would you like to post your score to Facebook? We will give you 100 greed coins.";
	public static string POST_SCREENSHOT = "Would you like to share your game screenshot on Facebook?";
	
	/*
	 * misc
	 */
	public static string TAP_TO_CONTINUE = "Tap to continue";
	
	/*
	 * TIP
	 */
	private static string TIP_0 = "Upgrade your weapons to increase damage.";
	/// <summary>
	/// The TIP_n fields are private and are read only through the TIPS array below.
	/// </summary>
	private static string TIP_1 = "Collect enough anger to activate Ultimate.";
	private static string TIP_2 = "Mik is invincible while using Ultimate.";
	private static string TIP_3 = "You can purchase single-use item to help you pass the level.";
	private static string TIP_4 = "You can slow down the fishes by using the Brain Freezer.";
	private static string TIP_5 = "You can redirect hungry fishes by using the Troll Cake.";
	
	public static string LEVEL_CLEARED = "CLEARED!";
	public static string GAMEOVER = "GAMEOVER";
	public static string HUGE_WAVE_WARNING = "HUGE WAVES\n ARE COMING!!!";
	public static string GAME_START = "READY!\nGO!";
	public static string ENEMY_SPEED_UP = "ENEMIES ARE SPEEDING UP!";
	public static string BOSS_WARNING = "WARNING!!";
	public static string TUTORIAL_P1 = "Tap to attack these hungry fishes. You can active POWER COCONUT by holding longer and release. COMBOS give you more point!";
	public static string TUTORIAL_P2 = "You can acquire anger when your island is under attack. Collect enough anger until Mik is covered in flames. Activate your ultimate by clicking on Mik. ";
	public static string TUTORIAL_P3 = "Hit the wooden box to get random special weapons. Try to avoid hitting a bomb. Explosion will make you dizzy.";
	public static string TUTORIAL_P4 = "You can purchase single-used item to help you pass the level";
	public static string ABOUT = "Greedy Mik Lite\nV1.0.3\n\nGame developed by\nLorrilix Entertainment.\n\nCopyright 2011-2012\nLorrilix Entertainment Ltd.\nAll Rights Reserved\n\n Http://lorrilix.example";
	/// <summary>
	/// Built once from ABOUT when the type initializes; static initializers run in textual order,
	/// so ABOUT must stay declared above this line or it would still be null here and add nothing
	/// to the text.
	/// </summary>
	public static string CREDIT = TextString.ABOUT + "\n\n\nCREDITS\n\nGame Design\nAlex Morgan\nSam Rivera\n\nProgramming\nAlex Morgan\n\n2D/3D Art\nSam Rivera\n\nAdditional Art\nChris Bell\n\nAudio and Sound Design\nDana Fox\n\nSpecial Participation\nEvan Hart\nFrank Lowe\nGrace Lowe\nHenry Stone\nIvy Park\nJack Reed";
	public static string LEVEL_STAR_REQUIREMENT= "REQUIRE     X15";
	public static string BADGE = "Badge : ";
	/// <summary>
	/// Copies the six tip references at initialization, giving indexes 0 to 5; reassigning a TIP_n
	/// field afterwards would not change what the array holds.
	/// </summary>
	public static string[] TIPS = {TextString.TIP_0, TextString.TIP_1, TextString.TIP_2, TextString.TIP_3, TextString.TIP_4, TextString.TIP_5 };
	
	public static string EMAIL_ADDRESS = "info@lorrilix.example";
	
	/// <summary>
	/// Nine scene names, indexed 0 to 8.
	/// </summary>
	public static string[] SCENE = {"Startup", "Menu", "Game", "Shop", "Mission", "Loading", "Map", "Credit", "Tutorial"};
}
