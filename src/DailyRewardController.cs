/*
 * Shows the player's daily rewards as a list when the menu is not entered from the game scene and
 * dailyCount is positive. Each reward's type picks its icon: fixed images for coin and fish, the
 * shop item image for hook and rod, and the card image for cards. Rewards of any other type are
 * skipped. Otherwise, and also when hide is called, the reward panel closes, the main buttons
 * appear and the ranking display is set up.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class DailyReward
{
	public int id;

	//00 None / 01 Coin / 02 Fish / 03 Hook / 04 Rod / 05 Card
	public int type;
	public int itemId;
	public int qty;

	public DailyReward(int id, int type, int itemId, int qty)
	{
		this.id = id;
		this.type = type;
		this.itemId = itemId;
		this.qty = qty;
	}
}

public class DailyRewardController : MonoBehaviour
{
    private bool isOn;
	public GameObject reward;
	public GameObject tab;
	public UIPanel clippingPanel;
	public GameObject rewardItemPrefab;
	private bool animationPlaying;
	public GameObject mainBtns;

	//--from the Unity Life Cycle Flow Chart
	private void Awake()
	{
		// Both conditions must hold for the list to appear; returning from the game, or a
		// dailyCount of zero, goes straight to the main buttons.
		if (MainController.previousScene != (int)Utility.SCENE.Game && MainController.playerStats.dailyCount > 0)
		{
			DailyReward[] dailyRewardCollection = MainController.playerStats.dailyReward;
			if (dailyRewardCollection != null)
			{
				foreach (DailyReward dailyReward in dailyRewardCollection)
				{
					GameObject item = null;
					item = NGUITools.AddChild(tab, rewardItemPrefab);
					UIRewardItem uiRewardItem = item.GetComponent<UIRewardItem>();

					//00 None / 01 Coin / 02 Fish / 03 Hook / 04 Rod / 05 Card
					if (dailyReward.type == 1)
					{
						uiRewardItem.setup("coin2", dailyReward.qty, dailyReward.id);
					}
					else if (dailyReward.type == 2)
					{
						uiRewardItem.setup("l2", dailyReward.qty, dailyReward.id);
					}
					else if (dailyReward.type == 3 || dailyReward.type == 4)
					{
						Hashtable shopConfig = MainController.playerStats._shopConfig.shopItems;
						// itemId must be a key in the shop items table.
						ShopItem shopItem = shopConfig[dailyReward.itemId] as ShopItem;
						uiRewardItem.setup(shopItem.itemImage,
														dailyReward.qty,dailyReward.id);
					}
					else if (dailyReward.type == 5)
					{

						CollectionConfig collectionConfig = MainController.playerStats
							.collectionConfig;
						// itemId must be a configured card id, because the dictionary indexer
						// throws on a missing key.
						CardItem cardItem = collectionConfig.cardItems[dailyReward.itemId];
						uiRewardItem.setup(cardItem.image,
														dailyReward.qty, dailyReward.id);
					} else {
						continue;
					}

					// The head marker is registered only for days up to dailyCount; with
					// dailyCount 3, rewards with ids 1 to 3 get it and id 4 does not.
					if (MainController.playerStats.dailyCount >= dailyReward.id)
					{
						clippingPanel.AddWidget(uiRewardItem.mikHead);
					}
					clippingPanel.AddWidget(uiRewardItem.icon);
					clippingPanel.AddWidget(uiRewardItem.quantity);
					clippingPanel.AddWidget(uiRewardItem.bg);
					clippingPanel.AddWidget(uiRewardItem.day);
				}
			}
		}
		else
		{
			reward.SetActive(false);
			mainBtns.SetActive(true);
			
			MenuController.rankingDisplayController.setup();
		}
	}
	public void hide() {
		reward.SetActive(false);
		mainBtns.SetActive(true);
		
		MenuController.rankingDisplayController.setup();

	}

	
}
