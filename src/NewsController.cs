/*
 * Builds a scrollable list from the player's stored news and slides the news panel in and out with
 * HOTween. Awake sorts the news by id and adds one prefab child per entry under the tab,
 * registering each item's title and body labels with the clipping panel. show and toggleNews place
 * the panel at y = -500 and tween it to 0 over 0.3 seconds, and toggleNews can also tween it back
 * down and deactivate it. The animationPlaying flag, cleared in the completion callbacks, makes
 * toggleNews ignore calls while a slide runs, and the clipping panel stays disabled until a show
 * finishes.
 */
using UnityEngine;
using Holoville.HOTween;

public class NewsController : MonoBehaviour {

    /// <summary>
    /// True while the panel is shown or opening; toggleNews reads it to pick the slide direction.
    /// </summary>
    private bool isOn;    
    public GameObject news;
    public GameObject tab;
    public UIPanel clippingPanel;
    public GameObject newsItemPrefab;
    private bool animationPlaying;
        
	// Use this for initialization
	void Awake () {
        animationPlaying = false;

        // A null news list leaves the tab empty, and an empty list simply adds no items.
        System.Collections.Generic.List<News> news = MainController.playerStats.news;
        if (news == null)
            return;
        // Sorts the shared list in place by ascending id, so the loop below adds children in that
        // order; ids 3, 1, 2 come out as 1, 2, 3.
        news.Sort(delegate(News a, News b) { return CustomCompare(a, b); });
        

        foreach (News n in MainController.playerStats.news)
        {
             GameObject tmp =  NGUITools.AddChild(tab, newsItemPrefab);
             UINewsItem item = tmp.GetComponent<UINewsItem>();
             item.setup(n.title, n.body);
                                                          
             // The labels are registered with the clipping panel so it draws and clips them inside
             // its area.
             clippingPanel.AddWidget(item.title);
             clippingPanel.AddWidget(item.body);
        }        
	}

   
    /// <summary>
    /// Compares ids only, so entries with equal ids have no guaranteed relative order after
    /// List.Sort.
    /// </summary>
    public int CustomCompare(News item1,  News item2)
    {
        return item1.id.CompareTo(item2.id);
    }


    /** Action Event **/
    public void hideNews()
    {    
        // Deactivates the panel at once, with no slide.
        news.SetActive(false);
        isOn = false;
        
    }

    public void show()
    {
        news.SetActive(true);
        isOn = true;
        MenuController.prevActivePanel = 4;
        // The panel starts at y = -500 and rises to y = 0; clipping stays off during the slide and
        // is turned back on in showComplete.
        news.transform.localPosition = new Vector3(news.transform.localPosition.x, -500, news.transform.localPosition.z);
        clippingPanel.enabled = false;
        Sequence s = new Sequence(new SequenceParms().OnComplete(showComplete));
        s.Append(HOTween.To(news.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(news.transform.localPosition.x, 0, news.transform.localPosition.z)).Ease(EaseType.Linear)));
        s.Play();
        animationPlaying = true;


    }
    
    public void toggleNews()
    {
        // Calls made mid-slide are dropped; the flag is cleared only in hideComplete or
        // showComplete.
        if (animationPlaying)
            return;

        if (isOn)
        {
            // isOn flips before the slide starts, so it already reads hidden while the panel moves
            // down; deactivation waits for hideComplete.
            isOn = !isOn;
            clippingPanel.enabled = false;
            Sequence s = new Sequence(new SequenceParms().OnComplete(hideComplete));
            s.Append(HOTween.To(news.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(news.transform.localPosition.x, -500, news.transform.localPosition.z)).Ease(EaseType.Linear)));
            s.Play();
            animationPlaying = true;
        }
        else
        {
            // Opening the news first hides the shop screens, the collection and the messages.
            MenuController.shopDisplayController.hideShop();
            MenuController.shopDisplayController.hideCashShop();
            MenuController.shopDisplayController.hideCoinShop();
            MenuController.collectionController.hideCollection();
            MenuController.messageController.hideMessages();



            clippingPanel.enabled = false;
            // The panel is placed at y = -500 before it is activated, then tweened to 0 as in
            // show.
            news.transform.localPosition = new Vector3(news.transform.localPosition.x, -500, news.transform.localPosition.z);
            news.SetActive(true);            
            isOn = !isOn;
            Sequence s = new Sequence(new SequenceParms().OnComplete(showComplete));
            s.Append(HOTween.To(news.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(news.transform.localPosition.x, 0, news.transform.localPosition.z)).Ease(EaseType.Linear)));
            s.Play();
            animationPlaying = true;

        }

    }

    private void hideComplete()
    {
        animationPlaying = false;
        news.SetActive(false);
    }

    private void showComplete()
    {
        // Clipping is restored only after the panel has reached y = 0.
        clippingPanel.enabled = true;
        animationPlaying = false;
        MenuController.prevActivePanel = 4;
    }
}
