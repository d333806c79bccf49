/*
 * Closes an info dialog and then runs a follow-up chosen by its eventId. Event 28 in the Startup
 * scene loads the Mission scene, and event 27 retries a Google top-up a limited number of times.
 * For a server response error it repeats the request that matches the network controller's current
 * state. Every press-down closes the dialog first, whatever the id.
 */
using UnityEngine;

public class UIDestroyDialogBtn : MonoBehaviour {

	public UIInfoDialog infoDialog;
	
	/// <summary>
	/// Chooses the follow-up action run after closing.
	/// </summary>
	public int eventId = -1;

	/// <summary>
	/// Counts retries of event 27 on this instance and starts at 0.
	/// </summary>
	int failedTimes;
	
	void OnPress ( bool isDown ){
		if( isDown ){
			Debug.Log("eventId " + eventId);
			
			infoDialog.closeDialog();
			
			if(eventId == 28){
				
				if(Application.loadedLevel == (int)Utility.SCENE.Startup){
					Application.LoadLevel((int)Utility.SCENE.Mission);
				}
				
			}else if(eventId == 19){
				
			}else if(eventId == 27){
				// Trace: the first two presses retry (0 to 1, then 1 to 2); the third resets to 0
				// without retrying, so the fourth retries again.
				if(failedTimes < 2){
					failedTimes ++;
					
					// A retry happens only if a purchase is stored on playerStats.
					if(MainController.playerStats.purchase != null){
						MainController.networkController.googleTopup(MainController.playerStats.userId, MainController.playerStats.purchase.productId, MainController.playerStats.purchaseData, MainController.playerStats.purchase.signature, MainController.playerStats.purchase.orderId);
					}
					
				}else{
					failedTimes = 0;
				}
				
			}else if(eventId == (int)NetworkController.NETWORK_EVENT.SERVER_RESPONSE_ERROR){
				Debug.Log("EVENT_NETWORK_ERROR " + MainController.networkController.currentState);
				
				// Converted to int so it can be compared with the int-cast NetworkState cases.
				int state = (int)MainController.networkController.currentState;
				
				Debug.Log("state " + state);
				
				switch(state){
				case (int)NetworkController.NetworkState.Register:
					// get login value fail
					MainController.mainController.loadRegister();
					break;
				
				case (int)NetworkController.NetworkState.GuestResgister:
					// login fail
					MainController.mainController.loadRegister();
					break;
				
				case (int)NetworkController.NetworkState.Login:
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
				case (int)NetworkController.NetworkState.PlayerItems:
					// item value
					MainController.networkController.getPlayerItems(MainController.playerStats.userId);
					break;
				
				case (int)NetworkController.NetworkState.PlayerCards:
					// card value
					MainController.networkController.getPlayerCards(MainController.playerStats.userId);
					break;
				
				case (int)NetworkController.NetworkState.WeaponValue:
					// weapon page	
					MainController.networkController.getWeaponValue(MainController.playerStats.userId);
					break;
				
				case (int)NetworkController.NetworkState.ShopItem:
					// shop
					MainController.networkController.getShopItemValues(MainController.playerStats.userId);
					break;
					
				case (int)NetworkController.NetworkState.Ranking:
					//get_rank
					MainController.networkController.getRank(MainController.playerStats.userId);
				break;
					
				case (int)NetworkController.NetworkState.StartGame:
					// start game
					MainController.networkController.startGame(MainController.playerStats.userId,MainController.playerStats.weaponSlot[0].id,MainController.playerStats.weaponSlot[1].id,MainController.playerStats.weaponSlot[2].id);
				break;
					
				// PurchaseItem, UseItem, UseInGameItem, UploadScore and Messages take no follow-up
				// action.
				case (int)NetworkController.NetworkState.PurchaseItem:
					//stop game fail dont do anything
				break;
					
				case (int)NetworkController.NetworkState.UseItem:
					// send_screenshot
				break;
					
				case (int)NetworkController.NetworkState.UseInGameItem:
					// purchase item, do nothing
				break;
				
				case (int)NetworkController.NetworkState.IAP:
					// submit item to server
					Debug.Log("redo IAP submit");
					// Resubmits the stored purchase like event 27, but without a retry counter.
					if(MainController.playerStats.purchase != null){
						MainController.networkController.googleTopup(MainController.playerStats.userId, MainController.playerStats.purchase.productId, MainController.playerStats.purchaseData, MainController.playerStats.purchase.signature, MainController.playerStats.purchase.orderId);
					}
				break;
					
				case (int)NetworkController.NetworkState.UploadScore:
				break;
					
				case (int)NetworkController.NetworkState.DailyReward:
					// daily reward
					MainController.networkController.getDailyRewardValue(MainController.playerStats.userId);
					break;
				
				case (int)NetworkController.NetworkState.News:
					//get_news
					MainController.networkController.getNews(MainController.playerStats.userId);
					break;
				
				case (int)NetworkController.NetworkState.Messages:
					break;
				}
			}
				
		}
	}
}
