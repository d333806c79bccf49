/*
 * Fills one ranking row with rank, account and score labels; setSprite has an empty body, so the
 * sprite fields keep whatever they already show.
 */
using UnityEngine;

public class UIRankingItem : MonoBehaviour {

	public UIDragPanelContents dragPanelContents;
	public UISprite icon;
	public UISprite bg;
	public UILabel score;
	public UILabel rank;
	public UILabel account;
	public UISprite mikHead;
	public GameObject mikHeadObj;
	
	public void setup(int rank, string account, int score) {
		this.score.text = score.ToString();
		this.rank.text = rank.ToString();
		this.account.text = account;
	}

    public void setSprite(string name)
    {
    }
}
