/*
 * Drives the in-level HUD made of NGUI widgets and animates parts of it with HOTween. Bar updates
 * take a raw value and divide it by a maximum before writing sliderValue: health by
 * playerStats.playerHealth, anger by Utility.MAX_ANGER_HIT, wave time by totalTime, weapon time by
 * the WEAPON_TIMER entry for the player's level. Player data is read from
 * MainController.playerStats and coin counts from LevelController.statsController, and the
 * ultimate button is switched on by UpdateUltimateBar and off by ultimateAction.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class GUIController : MonoBehaviour
{
	public UISlider healthBar;
	public UISlider angerBar;
	public UISlider waveBar;
	public UISlider weaponTimer;
	public UISprite currentWeaponSprite;
	
	public UIImageButton ultimateCoconutActive;
	public UILabel comboText;
	public UILabel healthText;
	public UILabel comboNumberText;
	public UILabel scoreNumberText;
	public UILabel centerText;
	public UILabel coinText;
	
	public GameObject pauseScreenPanel;
	public UISprite	 bgShadow;
	public GameObject summaryScreen;
	public GameObject bottomUI;
	public GameObject topPanel;
	public GameObject dialog;
	
	public GameObject topRightUI;
	public GameObject topLeftUI;
	public GameObject bottomRightUI;
	public GameObject bottomLeftUI;
	
	public GameObject cardRewardAnimationPanel;
	public GameObject cardRewardPrefab;
	
	public GameObject ultimateBtnParticle;
	
	public UISprite healthLevel;
	
	
	public GameObject playerAttackedWarning;
	
	public GameObject bg;
	public GameObject ice;
	
	
    private bool waitingForTouch;
    /// <summary>
    /// Slot i shows weaponSlot[i], so this array must reach at least the highest filled weapon slot
    /// index.
    /// </summary>
    public UIItemSlotBtn[] itemSlots;
    		
	public void Initialize(int levelNumber)
	{
			coinText.text = "0";
		
			comboText.text = "SCORE";
			centerText.text = string.Empty;
		
			// At start both sides show the maximum, e.g. "100/100".
			healthText.text = MainController.playerStats.playerHealth+"/"+MainController.playerStats.playerHealth;
			setupItemSlots();
	}
	
	public void displayDialog()
	{		
		// Opening the dialog pauses the level; HOTween.From grows it from zero scale to its
		// current scale over 0.5 s.
		LevelController.Pause = true;
		Sequence sequence = new Sequence(new SequenceParms());
		dialog.SetActive(true);
		sequence.Append( HOTween.From (dialog.transform, 0.5f, new TweenParms().Prop ("localScale", new Vector3(0,0,0)).Ease(EaseType.Linear) ) );
		sequence.Play();

	}
	
	
	public void startGame()
	{
	}
	
	private void setupUIToolkit()
	{
	}
	
	public void setupItemSlots()
	{
       
        for (int i = 0; i < MainController.playerStats.weaponSlot.Length; i++)
        {
            InventoryItem item =   MainController.playerStats.weaponSlot[i];
			// An id of 0 marks an empty slot, which is left untouched; filled slots get the sprite
			// "icon" plus the weapon type name.
			if(item.id != 0)
			{
				itemSlots[i].setup(item, "icon"+item.weaponType.ToString() , i);
			}
	
		}
		
	}
	
	public void activeInGameGUI(bool active)
	{
		topRightUI.SetActive(active);
		topLeftUI.SetActive(active);
		bottomRightUI.SetActive(active);
		bottomLeftUI.SetActive(active);
	}
	
	public void activePauseScreen(bool active)
	{
		pauseScreenPanel.SetActive(active);
	}
	
	
	public void ultimateAction()
	{
		if(!LevelController.Pause)
		{
			// Ignored while paused; otherwise fires and turns off the particle and the button
			// until UpdateUltimateBar fills the bar again.
			ultimateBtnParticle.SetActive(false);
			LevelController.player.fireUltimate();
			ultimateCoconutActive.active = false;
		}
	}
	
	public void PlayerAttackedWarning()
	{
		// Only shows the warning; nothing here hides it again.
		if(!playerAttackedWarning.activeSelf)
		{
			playerAttackedWarning.SetActive(true);
		}
	}
	
		
    public void UpdateWaveTime(float time, float totalTime)
	{
		waveBar.sliderValue = time/totalTime;
	}
	
	/// <summary>
	/// The label shows the count so far, then coinTicker counts PrevCoin up toward CurrentCoin at
	/// one coin per 0.1 s. Each call restarts the one ticker by name.
	/// </summary>
	public void UpdateCoinNumber()
	{			
		coinText.text = LevelController.statsController.PrevCoin.ToString();
		// Stopping by name only reaches a coroutine that was started by name, which is why
		// StartCoroutine also passes the string.
		StopCoroutine("coinTicker");
		StartCoroutine("coinTicker");
		
	}
	/// <summary>
	/// Loops until stopped and writes the shared statsController.PrevCoin itself: going from 5 to 8
	/// the label reads 6, 7, 8 over about 0.3 s, after which the loop keeps waking but changes
	/// nothing.
	/// </summary>
	public IEnumerator  coinTicker()
	{
		while(true)
		{
			
			    if(LevelController.statsController.PrevCoin < LevelController.statsController.CurrentCoin)
						{
							LevelController.statsController.PrevCoin++;
							coinText.text = LevelController.statsController.PrevCoin.ToString();		
						}
						
						
		yield return new WaitForSeconds(0.1f);
		}
	}
	
	public void  UpdateScoreNumber(int number)
	{
	
	}
	
	public void UpdateWeaponTimer(float time)
	{
		// The bar shows time as a fraction of the full timer for the player's
		// specialWeaponTimeLevel.
		weaponTimer.sliderValue = (time/ Utility.WEAPON_TIMER[MainController.playerStats.specialWeaponTimeLevel]);
	}
	
	
	
	public void ResetWeaponTimer(bool active, Utility.WeaponType type)
	{
		weaponTimer.sliderValue = 1.0f;
		// The sprite name is "w_" plus the numeric enum value, e.g. "w_3".
		currentWeaponSprite.spriteName = "w_"+(int)type;
	}
	
	public void UpdateHealthBar(float h)
	{
		// For example h 40 with playerHealth 100 shows "40/100" and a bar at 0.4.
		healthText.text = h+"/"+MainController.playerStats.playerHealth;
		healthBar.sliderValue = h/MainController.playerStats.playerHealth;
	}
	
	public void UpdateUltimateBar(float number)
	{
		angerBar.sliderValue = (number/Utility.MAX_ANGER_HIT);
		
		// Once number reaches MAX_ANGER_HIT the ultimate becomes available.
		if(angerBar.sliderValue >= 1)
		{
			ultimateBtnParticle.SetActive(true);
			ultimateCoconutActive.active = true;
		}
		
	}
	
	
		
	public void UpdateGUI()
	{
		
	}
	
	
	public void gameOver(int level)
	{
	}
	
	
	public void playCardRewardAnimation()
	{
		int cardRewardId = MainController.playerStats.cardRewardId;
		
		
		// A cardRewardId of -1 means no card was won.
		if(cardRewardId != -1)
		{
			GameObject newObj = NGUITools.AddChild(cardRewardAnimationPanel,cardRewardPrefab);
			
			Card card = null;
			
			// Each call credits the card once more: an owned card's quantity rises by 1, a new
			// card is added with quantity 1.
			if(MainController.playerStats.cards.ContainsKey(cardRewardId))
			{
				card = MainController.playerStats.cards[cardRewardId];
				card.quantity++;
			}else{
				card  = new Card(cardRewardId,1);
				MainController.playerStats.cards.Add(cardRewardId,card);
			}
			
			
			UICard uiCard = newObj.GetComponent<UICard>();
			CardItem item = MainController.playerStats.collectionConfig.cardItems[cardRewardId];
			uiCard.setup(item.image, card);
			
			// The new card widget grows to 1.5 scale over 0.6 s, then cardAnimationComplete runs.
			Sequence sequence = new Sequence(new SequenceParms().OnComplete(cardAnimationComplete));		
			sequence.Append( HOTween.To (newObj.transform, 0.6f, new TweenParms().Prop ("localScale", new Vector3(1.5f,1.5f,1.5f)).Ease(EaseType.Linear) ) );			
			sequence.Play();
			
		}
		
	}
		
	
	private void cardAnimationComplete()
	{
	}
}
