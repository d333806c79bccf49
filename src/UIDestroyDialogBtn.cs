using UnityEngine;

/// <summary>
/// OK button of the info dialog. It always closes the dialog, then eventId picks a follow-up; the
/// default -1 adds none.
/// </summary>
public class UIDestroyDialogBtn : MonoBehaviour {

	public UIInfoDialog infoDialog;
	
	public int eventId = -1;

	int failedTimes;
	
	void OnPress ( bool isDown ){
		if( isDown ){
			Debug.Log("eventId " + eventId);
			
			infoDialog.closeDialog();
			
			// Event 28 moves to scene 4, but only from scene 0.
			if(eventId == 28){
				
				if(Application.loadedLevel == 0){
					Application.LoadLevel(4);
				}
				
			}else if(eventId == 19){
				
			}else if(eventId == 27){
				// Per instance: the first two presses resend the stored purchase. The third only
				// resets the count, then the cycle repeats.
				if(failedTimes < 2){
					failedTimes ++;
					
					if(MainController.playerStats.purchase != null){
						MainController.networkController.googleTopup(MainController.playerStats.userId, MainController.playerStats.purchase.productId, MainController.playerStats.purchaseData, MainController.playerStats.purchase.signature, MainController.playerStats.purchase.orderId);
					}
					
				}else{
					failedTimes = 0;
				}
				
			}else if(eventId == 9){
				Debug.Log("EVENT_NETWORK_ERROR " + MainController.networkController.currentState);
				
				// The enum value is cast to int, so these cases must follow the enum's order.
				int state = (int)MainController.networkController.currentState;
				
				Debug.Log("state " + state);
				
				switch(state){
				case 0:
					// get login value fail
					MainController.mainController.loadRegister();
					break;
				
				case 1:
					// login fail
					MainController.mainController.loadRegister();
					break;
				
				// Saved credentials lead to a login retry; otherwise the player goes back to
				// registration.
				case 2:
					// register fail
					if(PlayerPrefs.HasKey("account") && PlayerPrefs.HasKey("password") && PlayerPrefs.HasKey("loginMethod")){
						MainController.mainController.login();
						Debug.Log("fefee");
					}else{
						MainController.mainController.loadRegister();
						Debug.Log("feddddfee");
					}
					
					
					Debug.Log("fefefefefefefefefe");
					break;
				case 3:
					// item value
					MainController.networkController.getPlayerItems(MainController.playerStats.userId);
					break;
				
				case 4:
					// card value
					MainController.networkController.getPlayerCards(MainController.playerStats.userId);
					break;
				
				case 5:
					// weapon page	
					MainController.networkController.getWeaponValue(MainController.playerStats.userId);
					break;
				
				case 6:
					// shop
					MainController.networkController.getShopItemValues(MainController.playerStats.userId);
					break;
					
				case 7:
					//get_rank
					MainController.networkController.getRank(MainController.playerStats.userId);
				break;
					
				case 8:
					// start game
					MainController.networkController.startGame(MainController.playerStats.userId,MainController.playerStats.weaponSlot[0].id,MainController.playerStats.weaponSlot[1].id,MainController.playerStats.weaponSlot[2].id);
				break;
					
				// States 9, 10, 11, 13 and 16 only close the dialog.
				case 9:
					//stop game fail dont do anything
				break;
					
				case 10:
					// send_screenshot
				break;
					
				case 11:
					// purchase item, do nothing
				break;
				
				case 12:
					// submit item to server
					Debug.Log("redo IAP submit");
					// Resends only when a purchase is stored.
					if(MainController.playerStats.purchase != null){
						MainController.networkController.googleTopup(MainController.playerStats.userId, MainController.playerStats.purchase.productId, MainController.playerStats.purchaseData, MainController.playerStats.purchase.signature, MainController.playerStats.purchase.orderId);
					}
				break;
					
				case 13:
				break;
					
				case 14:
					// daily reward
					MainController.networkController.getDailyRewardValue(MainController.playerStats.userId);
					break;
				
				case 15:
					//get_news
					MainController.networkController.getNews(MainController.playerStats.userId);
					break;
				
				case 16:
					break;
				}
			}
				
		}
	}
}
