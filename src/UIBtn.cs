/*
 * Routes button presses to menu, login, shop and in-game actions chosen by the integer type set on
 * each button. OnPress acts only on press-down and switches on type; many menu codes first check
 * that no dialog is open and no loading UI exists. Code 16 and any value outside 0 to 33 match no
 * case and do nothing.
 */
using UnityEngine;

public class UIBtn : MonoBehaviour {

	/// <summary>
	/// Action code; each value below selects one case of the switch.
	/// </summary>
	public int  type;
	
	void OnPress ( bool isDown ){
		if(isDown){
			switch(type){
				case 0:
				//cancel
					MainController.closeDialog();
					break;
					
				case 1:
				// logout
					PlayerPrefs.DeleteKey("account");
					PlayerPrefs.DeleteKey("password");
					PlayerPrefs.DeleteKey("loginMethod");
					PlayerPrefs.DeleteKey("shopVersion");
					
					// Menu listeners are detached before the scene load that leaves the menu.
					MenuController.menuController.removeEventListeners();
					Application.LoadLevel((int)Utility.SCENE.Mission);
					break;
				
				case 2:
				// cancel credit card purchase
					MainController.closeDialog();
					break;
				case 3:
					// Codes 3 and 4 both unpause and hide the in-game dialog; 3 lets the player
					// die, while 4 revives the player and resets the enemies.
					LevelController.Pause = false;
					LevelController.player.playDeath();
					
					LevelController.guiController.dialog.SetActive(false);
					break;
				case 4:
					LevelController.Pause = false;
					LevelController.player.revive();
					
					LevelController.guiController.dialog.SetActive(false);
					LevelController.enemyController.resetEnemies();
					break;
					
				case 5:
					MainController.closeDialog();
					break;
					
				case 6:
					// Recurring guard: the action runs only when no dialog is showing and no
					// loading UI exists, so presses behind a modal or during a pending request are
					// ignored.
					if(!MainController.dialogIsOn && MainController.loadingUI == null){
						MenuController.collectionController.toggleCollection();
					}
					break;
					
				case 7:
					if(!MainController.dialogIsOn && MainController.loadingUI == null){
						MenuController.shopDisplayController.toggleCashShop();
					}
					break;
					
				case 8:
					if(!MainController.dialogIsOn && MainController.loadingUI == null){
						MenuController.inventoryController.toggleInventory();
					}
					break;
					
				case 9:
					if(!MainController.dialogIsOn && MainController.loadingUI == null){
						MenuController.shopDisplayController.toggleShop();
					}
					break;
					
				case 10:
					if(!MainController.dialogIsOn && MainController.loadingUI == null){
						// The loading UI is shown before the request goes out.
						MenuController.menuController.displayLoadingUI();
						
						// Sends the ids of weapon slots 0, 1 and 2, so weaponSlot must hold at
						// least three entries.
						MainController.networkController.startGame(MainController.playerStats.userId,MainController.playerStats.weaponSlot[0].id,MainController.playerStats.weaponSlot[1].id,MainController.playerStats.weaponSlot[2].id);
					}
					break;
				
				case 11:
					if(!MainController.dialogIsOn && MainController.loadingUI == null){
						MenuController.menuController.showConfirmLogoutDialog();
					}
					break;
				
				case 12:
					if(!MainController.dialogIsOn && MainController.loadingUI == null){
						RegistrationController.registrationController.login();
					}
					break;
					
				case 13:
					if(!MainController.dialogIsOn && MainController.loadingUI == null){
						RegistrationController.registrationController.showRegister();
					}
					break;
					
				case 14:
					if(!MainController.dialogIsOn && MainController.loadingUI == null){
						RegistrationController.registrationController.register();
					}
					break;
					
				case 15:
					// Codes 15, 17, 18, 19, 21, 22, 23 and 26 to 30 skip the dialog and loading
					// guard and act even while either is up.
					RegistrationController.registrationController.guestLogin();
					break;
					
				case 17:
					RegistrationController.registrationController.showLogin();
					break;
					
				case 18:
					LevelController.levelController.PauseLevel();
					break;
					
				case 19:
					LevelController.guiController.ultimateAction();
					break;
					
				case 20:
					if(!MainController.dialogIsOn && MainController.loadingUI == null){
						RegistrationController.registrationController.showConfirmGuestDialog();
					}
					break;
				case 21:
					Application.Quit();
					break;
				case 22:
					MenuController.shopDisplayController.shopAtkTab();
					break;
					
				case 23:
					MenuController.shopDisplayController.shopDefTab();
					break;
				case 24:
					if(!MainController.dialogIsOn && MainController.loadingUI == null){
						MenuController.shopDisplayController.toggleCoinShop();
					}
					break;
					
				case 25:
					if(!MainController.dialogIsOn && MainController.loadingUI == null){
						MenuController.menuController.showSetting(true);
					}
					break;
				case 26:
					// Codes 26 and 27 switch sound on and off, 28 and 29 do the same for
					// vibration, and 25 and 30 open and close the settings.
					MenuController.menuController.toggleSound(true);
					break;
				case 27:
					MenuController.menuController.toggleSound(false);
					break;
					
				case 28:
					MenuController.menuController.toggleVib(true);
					break;
					
				case 29:
					MenuController.menuController.toggleVib(false);
					break;
					
				case 30:
					 MenuController.menuController.showSetting(false);
					break; 
					
				case 31:
					if(!MainController.dialogIsOn && MainController.loadingUI == null){
						MenuController.newsController.toggleNews();
					}
					break;
					
				case 32:
					if(!MainController.dialogIsOn && MainController.loadingUI == null){
						MenuController.messageController.togglemessages();
					}
					break;
					
				case 33:
					if(!MainController.dialogIsOn && MainController.loadingUI == null){
						MenuController.dailyRewardController.hide();
					}
					break;
			}
			
		}
	}
	
 
}
