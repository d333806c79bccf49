/*
 * Starts iTween scale and move tweens on reward objects. The completion callbacks name methods on
 * this object and receive a table holding the reward. RewardAnimationComplete then shrinks the
 * reward to 0.1 and clears its hit and Alive flags, and the coin variant also refreshes the coin
 * count. Every method shares the single param table.
 */
using UnityEngine;
using System.Collections;

public class RewardAnimationController : MonoBehaviour {
	
	/// <summary>
	/// Each method clears this table before filling it, because Hashtable.Add throws on a key that
	/// is already present.
	/// </summary>
	private Hashtable param;
	
	void Awake(){
		param = new Hashtable();
	}
	
	//Reward hit the object
	public void CreateHitRewardAnimation(GameObject reward){
		param.Clear();
		// Scales the reward to three times its size over one second.
		param.Add("x",3);
		param.Add("y",3);
		param.Add("z",3);
		param.Add("time",1);
		param.Add("oncomplete", "RewardAnimationComplete");
		param.Add("onCompleteTarget",gameObject);
		// A fresh table per call carries the reward, since it becomes the argument of the
		// completion callback.
		Hashtable completeParams = new Hashtable();
		completeParams.Add("reward",reward);
		param.Add("oncompleteparams",completeParams);
        iTween.ScaleTo(reward,param);
	}
	
	//Click coin reward animation to coin object
	public void CreateClickCoinRewardAnimation(GameObject reward, Transform CoinIcon){
		MainController.soundController.playCollectCoin();
		param.Clear();
		// The target is the icon's position at call time; later movement of the icon is not
		// followed.
		param.Add("position",new Vector3(CoinIcon.position.x, CoinIcon.position.y, CoinIcon.position.z));
		param.Add("time",0.8f);
		param.Add("oncomplete", "coinRewardAnimationComplete");
		param.Add("onCompleteTarget",gameObject);
		Hashtable completeParams = new Hashtable();
		completeParams.Add("reward",reward);
		param.Add("oncompleteparams",completeParams);
        iTween.MoveTo(reward,param);
	}
	
	//Reward hit the cake
	public void CreateHitCakeRewardAnimation(GameObject reward, Transform targetPos){
		// Resets scale to 1 first, since a running scale tween such as the 1.3 bounce may have
		// left it larger.
		reward.transform.localScale = new Vector3(1.0f,1.0f,1); // Since it might changed while playing reward animation...
		param.Clear();
		param.Add("position",new Vector3(targetPos.position.x, targetPos.position.y, targetPos.position.z));
		param.Add("time",.5f);
		param.Add("oncomplete", "RewardAnimationComplete");
		param.Add("onCompleteTarget",gameObject);
		Hashtable completeParams = new Hashtable();
		completeParams.Add("reward",reward);
		param.Add("oncompleteparams",completeParams);
        iTween.MoveTo(reward,param);
	}
	
	
	public void CreateReloadRewardAnimation(GameObject reward, Transform targetPos){
		reward.transform.localScale = new Vector3(1.0f,1.0f,1); // Since it might changed while playing reward animation...
		param.Clear();
		param.Add("position",new Vector3(targetPos.position.x, targetPos.position.y, targetPos.position.z));
		param.Add("time",1);
		param.Add("oncomplete", "RewardAnimationComplete");
		param.Add("onCompleteTarget",gameObject);
		Hashtable completeParams = new Hashtable();
		completeParams.Add("reward",reward);
		param.Add("oncompleteparams",completeParams);
        iTween.MoveTo(reward,param);
	}
	
	//Reward init animation to bounce
	public void CreateRewardInitializeAnimation(GameObject reward){
		// There is no completion callback here, so the reward stays alive and ends at 1.3 scale
		// after two seconds.
		param.Clear();
		param.Add("x",1.3f);
		param.Add("y",1.3f);
		param.Add("z",1.3f);
		param.Add("time",2);
		iTween.ScaleTo(reward,param);
	}

	/// <summary>
	/// Expects a table with a GameObject under "reward" that carries a Reward component.
	/// </summary>
	public void RewardAnimationComplete(object vals){
		Hashtable values = (Hashtable)vals;
		GameObject reward = (GameObject)values["reward"];
		Reward rewardScript = reward.GetComponent<Reward>();
		reward.transform.localScale = new Vector3(0.1f,0.1f,0.1f); 
		rewardScript.hit = false;
		rewardScript.Alive = false;
	}
	
	public void coinRewardAnimationComplete(object vals){
		// The shared reset runs first, then the GUI coin count is refreshed.
		RewardAnimationComplete(vals);		
		LevelController.guiController.UpdateCoinNumber();
	}
}
