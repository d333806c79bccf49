/*
 * Fetches the leaderboard through the network controller and shows it as a table of row prefabs
 * that slides into view. setup subscribes networkEventHandler, shows a loading UI and calls
 * getRank with the player's id. On event 18 the handler stores the ranks and the player's own
 * rank, destroys the old table, unregisters the old rows' widgets, builds a fresh table and fills
 * it through setupRanking. Each slide moves rank from y = -500 to 0 in 0.3 seconds and then writes
 * the player's rank label. removeEventListener detaches the handler that setup attached.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// One leaderboard row: position, account name and score, as consumed by setupRanking.
/// </summary>
public class PlayerRank{
    public int rank;
    public string account;
    public int score;

    public PlayerRank(int rank, string account, int score)
    {
        this.rank = rank;
        this.account = account;
        this.score = score;
    }

}


public class RankingDisplayController : MonoBehaviour {

    private bool isOn;
    public GameObject ranking;
    public GameObject tab;
    public UIPanel clippingPanel;
    public GameObject clippingPanelObj;
    public GameObject rankingItemPrefab;
    public GameObject rank;
    public UILabel selfRank;
    public GameObject tablePrefab;
    /// <summary>
    /// Row components from the last setupRanking call; the event handler walks this array to
    /// unregister their widgets before rebuilding.
    /// </summary>
    public UIRankingItem[] uiRankItems;
    
	// Use this for initialization
	void Awake () {
        
	}

    public void setup()
    {
        // Fifty empty slots, so the first event's cleanup loop finds only nulls and skips them.
        uiRankItems = new UIRankingItem[50];
        // Subscribing before getRank lets the reply event reach networkEventHandler.
        MainController.networkController.networkEventChange += networkEventHandler;
        MenuController.menuController.displayLoadingUI();
        MainController.networkController.getRank(MainController.playerStats.userId);
    }

    /** Tween target use **/
    public void animationComplete()
    {
        // Runs when a slide finishes, so the label shows the selfRank stored by the latest event
        // 18.
        selfRank.text = "Your Rank : " + MainController.playerStats.selfRank.ToString();
    }

    public void setupRanking(PlayerRank[] playerRanks)
    {

        // The array is replaced to match the new row count, dropping references to the previous
        // rows.
        uiRankItems = new UIRankingItem[playerRanks.Length];

        for (int i = 0; i < playerRanks.Length; ++i)
        {
            GameObject item = NGUITools.AddChild(tab, rankingItemPrefab);
            UIRankingItem uiItem = item.GetComponent<UIRankingItem>();

            uiRankItems[i] = uiItem;
           
            

            // The row whose account equals the player's is labelled "You", activates mikHeadObj
            // and registers mikHead; every other row hides mikHeadObj.
            if (playerRanks[i].account == MainController.playerStats.account)
            {
                uiItem.setup(playerRanks[i].rank, "You", playerRanks[i].score);
                uiItem.mikHeadObj.SetActive(true);
                clippingPanel.AddWidget(uiItem.mikHead);               
            }
            else
            {
                uiItem.setup(playerRanks[i].rank, playerRanks[i].account, playerRanks[i].score);
                uiItem.mikHeadObj.SetActive(false);  
            }

            clippingPanel.AddWidget(uiItem.bg);
            clippingPanel.AddWidget(uiItem.score);
            clippingPanel.AddWidget(uiItem.account);
            clippingPanel.AddWidget(uiItem.rank);

        }
    }

    /** Action Event **/
    public void hide()
    {
        isOn = false;
        ranking.SetActive(false);
    }

    public void show()
    {
        isOn = true;
        ranking.SetActive(true);
        MenuController.prevActivePanel = 0;
        // rank is placed at y = -500 (z = 3) and tweened to y = 0.
        rank.transform.localPosition = new Vector3(0, -500, 3);
        rank.SetActive(true);
        Sequence s = new Sequence( new SequenceParms().OnComplete(animationComplete) );
        s.Append(HOTween.To(rank.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 3)).Ease(EaseType.Linear)));
        s.Play();
    }

    public void networkEventHandler(object sender, NetworkController.NetworkEventArg e)
    {
        switch (e.Type)
        {
            case 18:

            MainController.playerStats.playerRanks = e.playerRanks;
            MainController.playerStats.selfRank = e.selfRank;

            MenuController.menuController.DestroyLoadingUI();
            // The previous table and all its rows are destroyed together; the loop below then
            // takes their widgets off the clipping panel.
            NGUITools.Destroy(tab);

            for (int i = 0; i < uiRankItems.Length; ++i)
            {
                UIRankingItem item = uiRankItems[i];
                if (item != null)
                {
                    // All five widgets are removed for each row, covering everything setupRanking
                    // may have added.
                    clippingPanel.RemoveWidget(item.mikHead);

                    clippingPanel.RemoveWidget(item.bg);
                    clippingPanel.RemoveWidget(item.score);
                    clippingPanel.RemoveWidget(item.account);
                    clippingPanel.RemoveWidget(item.rank);
                }
            }
          

            // A new table is created under the clipping panel object at (0, 87, -1) with one
            // column and padding 1, and becomes the tab that setupRanking fills.
            GameObject newTable = NGUITools.AddChild(clippingPanelObj, tablePrefab);
            UITable table = newTable.GetComponent<UITable>();
            newTable.transform.localPosition = new Vector3(0,87,-1);            
            table.padding = new Vector2(1, 1);
            table.columns = 1;


            newTable.transform.parent = clippingPanelObj.transform;
            tab = newTable;


            setupRanking(MainController.playerStats.playerRanks);
         
            rank.transform.localPosition = new Vector3(0, -500, 3);
            // rank is activated here only when the previous scene was Game; the slide runs either
            // way.
            if (MainController.previousScene == (int)Utility.SCENE.Game)
            {
                rank.SetActive(true);
            }

            Sequence s = new Sequence(new SequenceParms().OnComplete(animationComplete));
            s.Append(HOTween.To(rank.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 3)).Ease(EaseType.Linear)));
            s.Play();
            isOn = false;
            break;
         }
    }

    public void removeEventListener()
    {
        MainController.networkController.networkEventChange -= networkEventHandler;
    }

    

    

}
