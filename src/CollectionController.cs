/*
 * Builds and animates the card collection panel from the player's card data. Awake takes the
 * config and the owned cards from MainController.playerStats, then builds one UICard per
 * configured slot under tab and registers its widgets with the clipping panel. toggleCollection
 * does one of two things: it slides the panel down to y -500 and deactivates it, or it rebuilds
 * the grid through reset and setupCollection, hides the other menu panels and slides the panel up
 * to y 0. animationPlaying blocks further toggles until a HOTween completion callback clears it.
 * showModel and hideModel keep at most one fish model active, tracked by activeModelId.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class CollectionController : MonoBehaviour
{
  /// <summary>
  /// True while the panel is shown or sliding in; toggleCollection uses it to pick the slide
  /// direction.
  /// </summary>
  private bool isOn;
	public GameObject collection;
	public GameObject heartTimer;
	public GameObject tab;
	public UIPanel clippingPanel;
	public GameObject clippingPanelObj;
	public GameObject cardPrefab;

	private CollectionConfig _collectionConfig;
	private Dictionary<int, Card> _cards;
	/// <summary>
	/// Set when a tween starts and cleared by its completion callback; while it is true,
	/// toggleCollection does nothing.
	/// </summary>
	private bool animationPlaying;
	public GameObject[] fishModels;
	/// <summary>
	/// -1 means no fish model is shown; any other value is an index into fishModels.
	/// </summary>
	public int activeModelId = -1;
	/// <summary>
	/// Holds one entry per configured card, where card i sits at index i-1; it is sized once in
	/// Awake, so reset walks the same length.
	/// </summary>
	private UICard[] uiCards;
	public GameObject tablePrefab;

	void Awake()
	{
		_collectionConfig = MainController.playerStats.collectionConfig;
		_cards = MainController.playerStats.cards;
		uiCards = new UICard[_collectionConfig.cardItems.Count];
		animationPlaying = false;
		setupCollection();
	}

	private void setupCollection()
	{
		if (_cards != null)
		{
			// Slots are numbered 1 to Count, so card ids are expected to run consecutively from 1;
			// with 3 configured cards, i takes 1, 2 and 3 and fills uiCards[0] to uiCards[2].
			for (int i = 1; i < _collectionConfig.cardItems.Count + 1; i++)
			{
				// setup the items
				GameObject cardItem = NGUITools.AddChild(tab, cardPrefab);
				UICard uiCard = cardItem.GetComponent<UICard>();

				// An owned card shows its configured image, and cardItems[i] must exist for each
				// owned id.
				if (_cards.ContainsKey(i)) {
					CardItem tmpCardItem = _collectionConfig.cardItems[i];
					Card tmpCard = _cards[i];
					uiCard.setup(tmpCardItem.image, tmpCard);

					// store the object
					uiCards[i - 1] = uiCard;

					// add to the clipping panel
					clippingPanel.AddWidget(uiCard.image);
					clippingPanel.AddWidget(uiCard.text);
				} else {
					// An unowned slot shows image "c0" with a Card built from this slot's id and
					// 0.
					CardItem tmpCardItem = new CardItem(0, "c0");
					Card tmpCard = new Card(i, 0);
					uiCard.setup(tmpCardItem.image, tmpCard);

					// store the object
					uiCards[i - 1] = uiCard;

					// add to the clipping panel
					clippingPanel.AddWidget(uiCard.image);
					clippingPanel.AddWidget(uiCard.text);
				}	
			}
		}
	}
	/// <summary>
	/// Destroys the old table with all its cards, unregisters their widgets from the clipping
	/// panel, and then makes a fresh 5-column table with no padding the new tab, so setupCollection
	/// must follow to fill it.
	/// </summary>
	public void reset() {
		// remove the child and widgets first
		NGUITools.Destroy(tab);
		for (int i = 0; i < uiCards.Length; i++) {
			UICard uiCard = uiCards[i];
			if (uiCard == null) continue;
			clippingPanel.RemoveWidget(uiCard.image);
			clippingPanel.RemoveWidget(uiCard.text);
		}

		// setup a new table		
		GameObject tableObj = NGUITools.AddChild(clippingPanelObj, tablePrefab);
		UITable table = tableObj.GetComponent<UITable>();
		table.padding = new Vector2(0, 0);
		table.columns = 5;
		tableObj.transform.parent = clippingPanelObj.transform;
		tab = tableObj;
	}

	public void showModel(int id)
	{
		// Deactivates the previous model first so at most one stays active; id is used as an index
		// unchecked.
		if (activeModelId != -1)
		{
			fishModels[activeModelId].SetActive(false);
		}
		activeModelId = id;
		fishModels[activeModelId].SetActive(true);
	}

	public void hideModel()
	{
		if (activeModelId != -1)
		{
			fishModels[activeModelId].SetActive(false);
		}
		activeModelId = -1;
	}

	/// <summary>
	/// Hides at once, with no tween, and leaves animationPlaying untouched.
	/// </summary>
	public void hideCollection()
	{
		collection.SetActive(false);
		isOn = false;
		hideModel();
	}

	public void show()
	{
		collection.SetActive(true);
		isOn = true;
		MenuController.prevActivePanel = 2;
		// The panel starts at y -500 and tweens to y 0 over 0.3 seconds, linearly; clipping stays
		// off until showCollectionComplete turns it back on.
		collection.transform.localPosition = new Vector3(
						collection.transform.localPosition.x,
						-500,
						collection.transform.localPosition.z);
		clippingPanel.enabled = false;
		
		Sequence animationSequence = new Sequence(new SequenceParms()
							.OnComplete(showCollectionComplete));
						
		animationSequence.Append(HOTween.To(collection.transform,0.3f,
							new TweenParms().Prop("localPosition", new Vector3(collection.transform.localPosition.x,
																0,
																collection.transform.localPosition.z)).Ease(EaseType.Linear)));
				
		animationSequence.Play();
		animationPlaying = true;
	}

	public void toggleCollection()
	{
		if (!animationPlaying)
		{
			if (isOn)
			{
				// isOn flips as the hide starts, so the next allowed toggle shows the panel again.
				isOn = !isOn;
				clippingPanel.enabled = false;
				Sequence animationSequence = new Sequence(new SequenceParms().OnComplete(hideCollectionComplete));
				animationSequence.Append(HOTween.To(collection.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(collection.transform.localPosition.x, -500, collection.transform.localPosition.z)).Ease(EaseType.Linear)));
				animationSequence.Play();
				animationPlaying = true;
			}
			else
			{
				// Rebuilding before showing makes the grid reflect the current card dictionary.
				reset();
				setupCollection();
				MenuController.shopDisplayController.hideShop();
				MenuController.shopDisplayController.hideCashShop();
				MenuController.shopDisplayController.hideCoinShop();
				MenuController.newsController.hideNews();
				MenuController.messageController.hideMessages();
				clippingPanel.enabled = false;
				// Placed at y -500 before SetActive so the slide begins from there.
				collection.transform.localPosition = new Vector3(collection.transform.localPosition.x, -500, collection.transform.localPosition.z);
							collection.SetActive (true);
				isOn = !isOn;
				Sequence animationSequence = new Sequence(new SequenceParms().OnComplete(showCollectionComplete));
				animationSequence.Append(HOTween.To(collection.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(collection.transform.localPosition.x, 0, collection.transform.localPosition.z)).Ease(EaseType.Linear)));
				animationSequence.Play();
				animationPlaying = true;
            
			}
		}
	}

	/// <summary>
	/// Runs when the hide tween ends: it clears the flag, deactivates the panel and hides any shown
	/// model.
	/// </summary>
	private void hideCollectionComplete()
	{
		animationPlaying = false;
		collection.SetActive(false);
		hideModel();
	}

	/// <summary>
	/// Runs when the show tween ends and re-enables clipping for the settled panel.
	/// </summary>
	private void showCollectionComplete()
	{
		clippingPanel.enabled = true;
		animationPlaying = false;
		MenuController.prevActivePanel = 2;
	}
}
