/*
 * Builds and drives the menu's inventory panel: one prefab row per owned item plus blank rows up
 * to ten, slid in and out with a 0.3-second linear tween. setupInventory copies display data from
 * the shop config onto each InventoryItem, adds rows under the current table object and registers
 * their widgets with the clipping panel. resetInventory destroys that table, unregisters the
 * widgets, builds a fresh table and calls setupInventory again. Awake subscribes to player-stat
 * and network events, and removeEventListener detaches the same handlers. toggleInventory and the
 * tween callbacks share isOn and animationPlaying, so a toggle made during a slide is ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;


/*##################################################################
 * 
 *  InventoryController
 * 
 * #################################################################
 */
public class InventoryController : MonoBehaviour 
{
	/// <summary>
	/// True while the panel is shown or sliding in; toggleInventory flips it when a slide starts,
	/// not when the tween ends.
	/// </summary>
	private bool 				isOn;
	public	GameObject 			inventory;
	public 	GameObject			tab;
	public 	UIPanel 			clippingPanel;
	public 	GameObject 			clippingPanelObj;
	public	GameObject			inventoryItemPrefab;
	public 	GameObject 			tablePrefab;
	public	GameObject			dialogPrefab;
	
	/// <summary>
	/// Set when a show or hide tween starts and cleared by its completion callback; toggleInventory
	/// does nothing while it is true.
	/// </summary>
	private bool 				animationPlaying;
	
	/// <summary>
	/// One entry per row, filled rows first and then blank rows; resetInventory walks it to
	/// unregister widgets before the rows are rebuilt.
	/// </summary>
	private	UIInventoryItem[]	uiInventoryItem;
	public 	GameObject			okBtn;
	
	void Awake()
	{
		// Both subscriptions go to shared sources reached through MainController, so
		// removeEventListener has to undo them.
		MainController.playerStats.playerStatsChange += new PlayerStats.PlayerStatsEventHandler( playerStatsEventHandler );     
		MainController.networkController.networkEventChange += new NetworkController.NetworkEventHandler ( networkEventHandler );
		isOn = false;
		animationPlaying = false;
		setupInventory(MainController.playerStats.inventoryItems);
	}
	
	/// <summary>
	/// Example: with 3 owned items, 3 filled rows and 7 blank rows are added and the array has 10
	/// entries; with 12 items, 12 filled rows, no blank rows and 12 entries.
	/// </summary>
	public void setupInventory( Dictionary<int, InventoryItem> items )
	{
		// Sized for the items and the empty padding slots, so resetInventory unregisters them all.
		uiInventoryItem = new UIInventoryItem[Mathf.Max(items.Count, 10)]; 
		
		int uiCounter = 0;
		foreach(InventoryItem item in items.Values) 
		{
			GameObject go = NGUITools.AddChild(tab, inventoryItemPrefab);
			UIInventoryItem uiitem = go.GetComponent<UIInventoryItem>();
			Hashtable shopItems = MainController.playerStats._shopConfig.shopItems;
			// Every inventory id must be a key in the shop config's shopItems; for a missing key
			// the Hashtable lookup and the "as" cast give null.
			ShopItem shopItem = shopItems[item.id] as ShopItem;
			item.weaponType 		= shopItem.weaponType;
			item.upgradeType		= shopItem.upgradeType;
			item.itemImage 			= shopItem.itemImage;
			item.itemType 			= shopItem.itemType; 
			
			// The row is given the item's quantity together with the item, whose display fields
			// were just filled from the shop entry.
			uiitem.setup( item.quantity,item);
			// Registering icon, background and quantity label lets the clipping panel clip them as
			// the list scrolls.
			clippingPanel.AddWidget(uiitem.icon);  
			clippingPanel.AddWidget(uiitem.bg);  
			clippingPanel.AddWidget(uiitem.quantity);
			uiInventoryItem[uiCounter] = uiitem;  
			uiCounter ++;
		} 
		
		// Runs only when fewer than ten items exist, starting at the first free slot.
		for( int i = uiCounter; i < 10; ++i) 
		{ 
			GameObject go = NGUITools.AddChild(tab, inventoryItemPrefab);
			UIInventoryItem uiitem = go.GetComponent<UIInventoryItem>();  
			// Blank rows get no setup call, so only their background is registered with the
			// clipping panel.
			clippingPanel.AddWidget(uiitem.bg); 
			uiInventoryItem[i] = uiitem;
		}
	}
	
	public void toggleInventory()
	{
		if( animationPlaying == false ) 
		{ 
			if( isOn ) 
			{   
				// The flag flips before the tween starts, so isOn already reads false while the
				// panel is still sliding out.
				isOn = !isOn; 
				// Clipping stays off during the slide and is turned back on only by showComplete.
				clippingPanel.enabled = false;
				
				// hideComplete runs when the tween ends; it deactivates the panel and clears
				// animationPlaying.
				Sequence hideSequence = new Sequence(new SequenceParms().OnComplete(hideComplete));
				hideSequence.Append(HOTween.To( inventory.transform			
							, 0.3f
							, new TweenParms ().Prop("localPosition", new Vector3(inventory.transform.localPosition.x, -500, inventory.transform.localPosition.z))
							.Ease(EaseType.Linear)
						));
				// Slides the panel straight down to y = -500, keeping x and z.
				hideSequence.Play();
				animationPlaying = true;
			}
			else
			{  
				
				
				// Every other menu panel is hidden before the inventory opens, so only this one is
				// on screen.
				MenuController.collectionController.hideCollection();
				MenuController.shopDisplayController.hideShop();
				MenuController.shopDisplayController.hideCashShop();
				MenuController.shopDisplayController.hideCoinShop();
				MenuController.messageController.hideMessages();
				MenuController.newsController.hideNews();
				clippingPanel.enabled = false;

				// The ranking display and main buttons are hidden here and brought back by
				// hideComplete.
				MenuController.rankingDisplayController.hide();
				MenuController.toggleMainBtn (false);

				// The panel is moved to y = -500 before it is activated, so it rises from below to
				// y = 0 instead of appearing at its previous spot.
				inventory.transform.localPosition = new Vector3(inventory.transform.localPosition.x, -500, inventory.transform.localPosition.z);
				inventory.SetActive(true);
				isOn = !isOn;
				 
				Sequence showSequence = new Sequence(new SequenceParms().OnComplete(showComplete));
				showSequence.Append(HOTween.To( inventory.transform			
							, 0.3f
							, new TweenParms ().Prop("localPosition", new Vector3(inventory.transform.localPosition.x, 0, inventory.transform.localPosition.z))
							.Ease(EaseType.Linear)
						));
				showSequence.Play();
				animationPlaying = true;
			}    
		}    
	}
	
	/// <summary>
	/// Runs when the hide tween ends: the panel and OK button are turned off and the ranking
	/// display and main buttons come back.
	/// </summary>
	private void hideComplete()
	{
		animationPlaying = false;
		inventory.SetActive(false);
		okBtn.SetActive (false);

		MenuController.rankingDisplayController.show ();
		MenuController.toggleMainBtn (true);
	}
	
	/// <summary>
	/// Shows the panel at once with no tween, does not touch animationPlaying and leaves clipping
	/// as it is.
	/// </summary>
	public void show()
	{
		inventory.SetActive( true );
		okBtn.SetActive (true);
		isOn = true;
		MenuController.prevActivePanel = 3;
	}
	
	/// <summary>
	/// Runs when the show tween ends; re-enables clipping and records this panel as 3 in
	/// MenuController.prevActivePanel.
	/// </summary>
	private void showComplete()
	{
		animationPlaying = false;
		clippingPanel.enabled = true; 
		MenuController.prevActivePanel = 3; 
		okBtn.SetActive (true);
	}
	
	/// <summary>
	/// Item and upgrade changes both rebuild the whole list; any other stat change is ignored here.
	/// </summary>
	public void playerStatsEventHandler(object sender, PlayerStats.PlayerStatsEventArg e)
	{
		if (e.StatsType == (int)PlayerStats.PLAYER_STATS_TYPE.ITEM_CHANGE)
		{
			resetInventory ();
		}
		else if (e.StatsType == (int)PlayerStats.PLAYER_STATS_TYPE.UPGRADE_CHANGE)
		{
			resetInventory ();
		}
	}
	public void resetInventory() 
	{ 
		// The rows are children of the table object, so destroying it removes them all.
		NGUITools.Destroy(tab); 
		// Every slot is walked, the padding slots too, so no destroyed widget stays with the panel.
		for (int i = 0; i < uiInventoryItem.Length; ++i) 
		{
			UIInventoryItem uiItem = uiInventoryItem[i];
			clippingPanel.RemoveWidget(uiItem.icon);  
			clippingPanel.RemoveWidget (uiItem.quantity);  
			clippingPanel.RemoveWidget(uiItem.bg);  
		}
		// A new table is made under the clipping panel object with 2-unit padding and the fixed
		// local position the rows expect.
		GameObject go = NGUITools.AddChild(clippingPanelObj, tablePrefab);
		UITable tableScript = go.GetComponent<UITable>();
		tableScript.padding = new Vector2(2f,2f);
		go.transform.parent = clippingPanelObj.transform;
		go.transform.localPosition = new Vector3(-145f, -8.699997f, -1f);
		// setupInventory adds rows under tab, so it has to point at the new table before the
		// rebuild.
		tab = go;
		
		setupInventory(MainController.playerStats.inventoryItems); 
	}
	
	
	/// <summary>
	/// Only one dialog exists at a time: any earlier MainController.dialog is destroyed, and the
	/// new one is parented to the inventory at z = -10 in front of the rows.
	/// </summary>
	public void showConfirmDialog(InventoryItem item)
	{
		if (MainController.dialog != null)
		{
			Destroy (MainController.dialog); 
		}
		MainController.dialog = NGUITools.AddChild(inventory, dialogPrefab);
		UIUseItemDialog confirmDialog = MainController.dialog.GetComponent<UIUseItemDialog>(); 
		// The chosen item goes to the dialog's confirm button for use when it is pressed.
		confirmDialog.confirmBtn.item = item;
		MainController.dialog.SetActive( true );
		MainController.dialog.transform.localPosition = new Vector3(0, 0, -10.0f); 
		MainController.dialogIsOn = true;  
	}
	/// <summary>
	/// Hides at once with no tween and without touching animationPlaying or the clipping panel.
	/// </summary>
	public void hide()
	{
		inventory.SetActive(false);
		okBtn.SetActive (false);
		isOn 		= false;
	}
	
	
	
	/// <summary>
	/// Only USE_UPGRADE_ITEM is handled, and only while the menu scene is loaded: the dialog and
	/// loading UI are closed before the upgrade is applied.
	/// </summary>
	public void networkEventHandler(object sender, NetworkController.NetworkEventArg e)
	{
		switch (e.Type) 
		{
		case (int) NetworkController.NETWORK_EVENT.USE_UPGRADE_ITEM:
			if (Application.loadedLevel == (int)Utility.SCENE.Menu)
			{
				MainController.closeDialog();
				MenuController.menuController.DestroyLoadingUI();
				MainController.playerStats.useUpgrade (e.itemId);

			}
			break;
			
		default:
			break;
		}   
	}
	
	/// <summary>
	/// Removing a newly made delegate works because C# delegate equality compares target and
	/// method, so it matches the one added in Awake.
	/// </summary>
	public void removeEventListener()
	{
		MainController.playerStats.playerStatsChange -= new PlayerStats.PlayerStatsEventHandler( playerStatsEventHandler );
		MainController.networkController.networkEventChange -= new NetworkController.NetworkEventHandler ( networkEventHandler );
	}
	
}
