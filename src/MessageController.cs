/*
 * Lists the player's pending reward messages in a sliding, clipped panel and handles claiming
 * them. setupMessages builds one row per entry in MainController.playerStats.messages under the
 * current table object, picks icon and title by message type, and registers each row's widgets
 * with the clipping panel. Claiming runs through two events: a UIClaimRewardBtn event opens
 * MenuController's confirm dialog, and the CLAIM_REWARD network reply credits the reward, removes
 * the message and rebuilds the list on a new table. show, togglemessages and the tween callbacks
 * share isOn and animationPlaying.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/*##################################################################
 * 
 *  MessageController
 * 
 * #################################################################
 */
public class MessageController : MonoBehaviour 
{
	/// <summary>
	/// True while the panel is shown or sliding in; togglemessages flips it when a slide starts.
	/// </summary>
	private bool					isOn;
	
	public GameObject 				messages;
	public GameObject				tab;
	public UIPanel 					clippingPanel;
	public GameObject 				clippingPanelObj;
	public 	GameObject				messagesItemPrefab;
	private bool 					animationPlaying;
	
	/// <summary>
	/// One entry per drawn row; the claim handler walks it to unregister widgets before the list is
	/// rebuilt.
	/// </summary>
	private UIMessageItem[] 		uiMessageItems;
	
	public 	GameObject 				tablePrefab;
	
	void Awake()
	{
		animationPlaying = false;
		
		MainController.networkController.networkEventChange += new NetworkController.NetworkEventHandler ( networkEventHandler );
		// rewardClaim is reached through the class name, so it is a static event that
		// removeEventListener has to detach.
		UIClaimRewardBtn.rewardClaim 					+= new UIClaimRewardBtn.RewardClaimEventHandler	(RewardClaimEventHandler);
		
		// Sized here and sized again inside setupMessages; a null messages dictionary gives none.
		uiMessageItems	= new UIMessageItem[MainController.playerStats.messages != null ? MainController.playerStats.messages.Values.Count : 0];
		setupMessages();
	}
	
	private void setupMessages()
	{ 
		if (MainController.playerStats.messages != null)
		{
			Dictionary<string, Message> messages 	= MainController.playerStats.messages;
			ICollection<Message> messageValues 		= messages.Values;   
			// Sized to the current message count, replacing whatever array the last build left.
			uiMessageItems							= new UIMessageItem[messageValues.Count]; 
			int uiCounter = 0;
			foreach(Message message in messageValues) 
			{
				GameObject go = null;     
				go = NGUITools.AddChild(tab, messagesItemPrefab);
				UIMessageItem uiitem = go.GetComponent<UIMessageItem>();
				uiMessageItems[uiCounter] = uiitem;
				// Types 1 and 2 use fixed icons, 3 and 4 use the shop entry, and 5 uses the card
				// config. Any other type still gets a row and registered widgets, but no setup
				// call.
				if(message.type == (int) MessageController.MSG_TYPE.COIN )
				{
					uiitem.setup("coin2", "Coin", message );
				}
				else if(message.type == (int) MessageController.MSG_TYPE.LUCKY_CASH )
				{
					uiitem.setup("l2", "LuckCoin", message );
				}
				else if(message.type == (int) MessageController.MSG_TYPE.ITEM || message.type == (int) MessageController.MSG_TYPE.UPGRADE )
				{
					Hashtable shopItems = MainController.playerStats._shopConfig.shopItems;
					// message.itemId must be a key in the shop config's shopItems; for a missing
					// key the Hashtable lookup and the "as" cast give null.
					ShopItem item 		= shopItems[message.itemId] as ShopItem;
					uiitem.setup( item.itemImage, item.name, message ); 
				}else if(message.type == (int) MessageController.MSG_TYPE.CARD )
				{
					CollectionConfig cards = MainController.playerStats.collectionConfig;
					CardItem card 		= cards.cardItems[message.itemId];
					uiitem.setup( card.image, "Fish Card", message ); 
				}
					
				clippingPanel.AddWidget(uiitem.icon);  
				clippingPanel.AddWidget(uiitem.uiBtn);  
				clippingPanel.AddWidget(uiitem.desc);  
				clippingPanel.AddWidget(uiitem.bg); 
				
				uiCounter ++;
			} 
		}
	}
	
	/// <summary>
	/// Hides at once with no tween and leaves animationPlaying alone.
	/// </summary>
	public void hideMessages()
	{
		messages.SetActive(false);
		isOn 		= false;
	}
	
	/// <summary>
	/// Always slides the panel in from y = -500, without checking animationPlaying and without
	/// hiding other panels.
	/// </summary>
	public void show()
	{ 
		messages.SetActive( true );
		isOn = true;
		MenuController.prevActivePanel = 5; 
		messages.transform.localPosition = new Vector3(messages.transform.localPosition.x, -500, messages.transform.localPosition.z);
		clippingPanel.enabled = false;
		
		Sequence showSequence = new Sequence(new SequenceParms().OnComplete(showComplete));
		showSequence.Append(HOTween.To( messages.transform
					, 0.3f
					, new TweenParms ().Prop("localPosition", new Vector3(messages.transform.localPosition.x, 0, messages.transform.localPosition.z))
					.Ease(EaseType.Linear)
				));
		showSequence.Play();animationPlaying = true;
	} 
	
 	/// <summary>
 	/// Ignored while a tween plays. Opening first hides the shop, collection and news panels, then
 	/// slides in from y = -500; closing slides down to -500.
 	/// </summary>
 	public void togglemessages()
	{
		if( animationPlaying == false ) 
		{ 
			if( isOn ) 
			{   
				isOn = !isOn; 
				// Clipping is off while the panel moves and is turned back on in showComplete.
				clippingPanel.enabled = false;
				
				Sequence hideSequence = new Sequence(new SequenceParms().OnComplete(hideComplete));
				hideSequence.Append(HOTween.To( messages.transform			
							, 0.3f
							, new TweenParms ().Prop("localPosition", new Vector3(messages.transform.localPosition.x, -500, messages.transform.localPosition.z))
							.Ease(EaseType.Linear)
						));
				hideSequence.Play();animationPlaying = true;
						
			}
			else
			{  
				MenuController.shopDisplayController.hideShop();
				MenuController.shopDisplayController.hideCashShop();
				MenuController.shopDisplayController.hideCoinShop();
				MenuController.collectionController.hideCollection();
				MenuController.newsController.hideNews();
				clippingPanel.enabled = false;
				messages.transform.localPosition = new Vector3(messages.transform.localPosition.x, -500, messages.transform.localPosition.z);
				messages.SetActive(true);
				isOn = !isOn;
				
				Sequence showSequence = new Sequence(new SequenceParms().OnComplete(showComplete));
				showSequence.Append(HOTween.To( messages.transform			
							, 0.3f
							, new TweenParms ().Prop("localPosition", new Vector3(messages.transform.localPosition.x, 0, messages.transform.localPosition.z))
							.Ease(EaseType.Linear)
						));
				showSequence.Play();animationPlaying = true;
			}    
		}    
	}
	
	/// <summary>
	/// Deactivates the panel once the hide tween ends and lets toggles through again.
	/// </summary>
	private void hideComplete()
	{
		animationPlaying = false;
		messages.SetActive(false);
	}
	
	/// <summary>
	/// Runs when a show tween ends; re-enables clipping and records this panel as 5.
	/// </summary>
	private void showComplete()
	{
		clippingPanel.enabled = true; 
		animationPlaying = false;
		MenuController.prevActivePanel = 5;
	}
	
	/// <summary>
	/// Only opens the confirm dialog; the reward is credited later, when the server's CLAIM_REWARD
	/// reply arrives.
	/// </summary>
	public void RewardClaimEventHandler(object sender, RewardClaimEventArg e)
	{
		MenuController.menuController.showConfirmDialog(e.message);
	}
	
	public void networkEventHandler(object sender, NetworkController.NetworkEventArg e)
	{ 
		switch (e.Type)
		{
			case (int) NetworkController.NETWORK_EVENT.CLAIM_REWARD:
				MenuController.menuController.DestroyLoadingUI();
				int rewardType = e.rewardType;
				int itemId = e.rewardItemId;
				int qty = e.rewardQty;
				
				// Coins and cash add qty to the balance. Items and upgrades add one inventory
				// entry per unit, so qty 3 calls addItemToInventory three times.
				if(rewardType == (int) MessageController.MSG_TYPE.COIN )
				{
					MainController.playerStats.Coin += qty;
				}
				else if(rewardType == (int) MessageController.MSG_TYPE.LUCKY_CASH )
				{
					MainController.playerStats.Cash += qty;
				}
				else if(rewardType == (int) MessageController.MSG_TYPE.ITEM || rewardType == (int) MessageController.MSG_TYPE.UPGRADE )
				{ 
					for(int i = 0; i < qty; i++)
					{
						MainController.playerStats.addItemToInventory(itemId);
					} 
				}else
				{
					if(MainController.playerStats.cards.ContainsKey(itemId))
					{
						Card existcard = MainController.playerStats.cards[itemId];
						existcard.quantity += qty; 
					}
					else
					{
						Card card= new Card(itemId,qty);
						MainController.playerStats.cards.Add(itemId, card);
					}
				}
				
				MenuController.menuController.showInfoDialog("Reward has been added!", (int) NetworkController.NETWORK_EVENT.CLAIM_REWARD);
				// Dictionary.Remove returns false rather than throwing when the id is not a key.
				MainController.playerStats.messages.Remove( e.rewardId ); 
				// The old table and its rows go first, and then every widget of the previous build
				// is unregistered from the clipping panel.
				NGUITools.Destroy(tab);  
				for(int i = 0; i < uiMessageItems.Length; ++i)
				{
					UIMessageItem uiItem 	= uiMessageItems[i];
					clippingPanel.RemoveWidget( uiItem.icon);   
					clippingPanel.RemoveWidget( uiItem.uiBtn);   
					clippingPanel.RemoveWidget( uiItem.desc);   
					clippingPanel.RemoveWidget( uiItem.bg);   
				}
				// The new table has 1-unit padding and a single column; unlike the inventory
				// table, no local position is set.
				GameObject go = NGUITools.AddChild(clippingPanelObj, tablePrefab); 
				UITable tableScript	= go.GetComponent<UITable>(); 
				tableScript.padding = new Vector2(1f,1f);
				tableScript.columns = 1;
				go.transform.parent = clippingPanelObj.transform;
				tab = go;
				// Rebuilds the rows and the array from the messages that are left.
				setupMessages(); 
			break;
			case (int) NetworkController.NETWORK_EVENT.CLAIM_REWARD_FAILED:
				// The loading UI is removed and a retry message shown; the message list stays as
				// it was.
				MenuController.menuController.DestroyLoadingUI();
				MenuController.menuController.showInfoDialog("Claim Reward Failed! Please try again!",  (int) NetworkController.NETWORK_EVENT.CLAIM_REWARD_FAILED);
			break;
			default: ;
			break;
			
		}
	}
	
	public void removeEventListener()
	{
		UIClaimRewardBtn.rewardClaim -= new UIClaimRewardBtn.RewardClaimEventHandler	(RewardClaimEventHandler);
		MainController.networkController.networkEventChange -= new NetworkController.NetworkEventHandler ( networkEventHandler );
	}
	
	// Message types
	public enum MSG_TYPE
	{ 
		COIN				= 1 , 
		LUCKY_CASH		 	= 2 , 
		ITEM 				= 3 , 
		UPGRADE		 		= 4 ,
		CARD				= 5
	};
	
	/// <summary>
	/// Carries the message whose claim button was pressed to RewardClaimEventHandler.
	/// </summary>
	public class RewardClaimEventArg : System.EventArgs
	{
		public Message	message;
	}
	
}
