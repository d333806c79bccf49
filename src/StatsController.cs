/*
 * Tracks one level's coins, score and enemy kills, and copies score and coin totals into
 * MainController.playerStats. Initialize must run before use, because it creates the kill table.
 * Kills raise the score and the player's Anger from the enemy config. The kill table can be
 * written out as a JSON array string.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatsController : MonoBehaviour {
	
	
	/// <summary>
	/// Maps each killed enemy type to the running count of kills.
	/// </summary>
	public Dictionary<Utility.EnemyType, int> enemyKilledTable;  //(type, number)
	
	private int _currentCoin = 0;
	public int CurrentCoin{
		get{return _currentCoin;}
		set{_currentCoin = value;}
	}
	private int _prevCoin = 0;
	public int PrevCoin{
		get{return _prevCoin;}
		set{_prevCoin = value;}
	}
	public int HighestCombo = 0;
	
	public int Bonus = 0;
	
	private int _goldenFishes = 0;
	public int GoldenFishes{
		get{return _goldenFishes;}
		set{_goldenFishes = value;}
	}
	
	private int _cake = 0;
	public int Cake{
		get{return _cake;}
		set{_cake = value;}
	}
	
	private int _score;
	/// <summary>
	/// Each assignment also updates playerStats.CurrentScore and the score animation, so Score
	/// should be written through this property.
	/// </summary>
	public int Score{
		get{return _score;}
		set{
			_score = value;
			MainController.playerStats.CurrentScore = _score; //*** set player score
			LevelController.animationController.UpdateScoreAnimation(_score);
		}
	}
	
	
	public void Initialize(){
		PrevCoin = 0;
		CurrentCoin = 0;
		MainController.playerStats.CurrentScore = 0;
		Score = 0;
		enemyKilledTable = new Dictionary<Utility.EnemyType, int>();
	}
	
	public string getEnemyKilledList(){
		if(enemyKilledTable.Count > 0){
			string enemyList = "[";
			foreach(KeyValuePair<Utility.EnemyType, int> entry in enemyKilledTable){
					int key = (int)entry.Key;
					int val = entry.Value;
					// Both id and qty are written as quoted strings.
					string enemyItem = "{\"id\":\"" + key + "\",\"qty\":\"" + val + "\"},";
					enemyList += enemyItem;	
			}
			// This removes the trailing comma. For example, a single entry of type 2 with 3 kills
			// gives [{"id":"2","qty":"3"}].
			enemyList = enemyList.Remove(enemyList.Length-1);
			enemyList += "]";
			return enemyList;
		}
		
		return "[]";
	}
	
	public void enemyKilled(int number, Utility.EnemyType type){
		// A count of 0 leaves everything unchanged.
		if(number != 0){
			// The remove and re-add adds number to the stored count.
			if(enemyKilledTable.ContainsKey(type)){
				int val = enemyKilledTable[type];
				enemyKilledTable.Remove(type);
				val += number;
				enemyKilledTable.Add(type, val);
			}
			else{
				enemyKilledTable.Add(type, number);
			}
			// Anger and Score grow by one enemy's point value per call, whatever number is. With
			// point 10 and number 3, Score rises by 10 and Anger by 11.
			LevelController.player.Anger  += LevelController.enemyController.enemyConfig.enemyItems[(int)type].point * 1.1f;
			Score += LevelController.enemyController.enemyConfig.enemyItems[(int)type].point;
		}
	}
	
	public void CollectCoin(Utility.EnemyType type){
		// type must be a valid index into enemyItems. The new total is written back to
		// playerStats.Coin, which addCoin does not do.
		CurrentCoin += LevelController.enemyController.enemyConfig.enemyItems[(int)type].coin;
		MainController.playerStats.Coin = CurrentCoin;
	}
	
	public void addCoin(int number){
		CurrentCoin += number;
	}
	
	public int getCoin(){
		// This returns the stored player total, not CurrentCoin.
		return MainController.playerStats.Coin;
	}
	
	public int getBestScore(){
		return MainController.playerStats.BestScore;
	}
}
