/*
 * Plays the game's visual feedback: pooled hit, kill and bomb effects, HOTween pop-ins for the
 * score, combo and center texts, and iTween scale and move tweens whose completion handlers hide
 * and reset objects for reuse. Initialize must run before anything else, since it builds the
 * effect caches, the hidden random-item object and the shared iTween parameter table. Reward
 * fly-in animations are passed on to a separate reward animation controller. The level-start
 * sequence ends by raising startGame. The game-over sequence chains into the summary screen
 * slide-in and then raises gameoverEvent.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using static Utility;

public class AnimationController : MonoBehaviour {
	
	//shockwave
	public GameObject dynamicUIObjectPanel;
	public GameObject shockwaveObj;
	
	//bomb explosion
	public GameObject bombExplosionObj;
	
	//boom
	public GameObject boomObj;
	
	//hit enemy
	public GameObject hitObj;
	public GameObject hitObj2;
	public GameObject explosionRedObj;
	
	//text
	public GameObject textObj;
	
	public GameObject waterAnimationObj;
	
	//combo
	public GameObject comboAnimationObj;
	
	//wave
	public GameObject waveAnimationObj;
	
	public GameObject randomItemAnimationPrefab;
	/// <summary>
	/// Single instance created in Initialize. PlayRandomItemAnimation shows it, and its completion
	/// handler hides it and puts it back at (0,-2,-20).
	/// </summary>
	private GameObject randomItemAnimation;
	
	public GameObject frontObjs;
	public GameObject backgroundObjs;
	public GameObject island;
	
	public Transform CoinIcon;
	public Transform BulletIcon;
	
	/// <summary>
	/// Reused iTween argument table; each method that fills it clears it first, so arguments from
	/// an earlier tween never carry over.
	/// </summary>
	private Hashtable param;
	
	//paricle prefabs
	private DynamicObjectCache _explosionRedAnimationCache;
	/// <summary>
	/// These caches are built in Initialize from a count, a prefab and the prefab's rotation.
	/// Effects take objects from them with getNextObjectInCache and deactivate them afterwards
	/// instead of destroying them.
	/// </summary>
	private DynamicObjectCache _hitEnemyAnimationCache;
	private DynamicObjectCache _hitEnemyAnimationCache2;
	private DynamicObjectCache _textAnimationCache;
	private DynamicObjectCache _shockwaveAnimationCache;
	private DynamicObjectCache _boomAnimationCache;
	private DynamicObjectCache _bombExplosionCache;

	public RewardAnimationController rewardAnimationController;
	
	/// <summary>
	/// Time of the last throttled hit effect in milliseconds (Time.time * 1000). It is shared by
	/// the Coconut and Grape cases, so together they show at most one effect per second.
	/// </summary>
	private float lastHitEffectTime;
	
	public void Initialize(){
		
		// Starting the clock here means the first throttled hit effect can only appear once more
		// than 1000 ms have passed since Initialize.
		lastHitEffectTime = Time.time * 1000.0f;
		
		HOTween.Init(true, true, true);
		
		this._explosionRedAnimationCache = new DynamicObjectCache(20, explosionRedObj, explosionRedObj.transform.rotation);
		
		this._hitEnemyAnimationCache = new DynamicObjectCache(10, hitObj, hitObj.transform.rotation);
		
		this._hitEnemyAnimationCache2 = new DynamicObjectCache(20, hitObj2, hitObj2.transform.rotation);
		
		this._shockwaveAnimationCache = new DynamicObjectCache(5, shockwaveObj, shockwaveObj.transform.rotation);
		
		this._boomAnimationCache = new DynamicObjectCache(5, boomObj, boomObj.transform.rotation);
		
		this._bombExplosionCache = new DynamicObjectCache(2, bombExplosionObj, bombExplosionObj.transform.rotation);
		
		// Kept at (0,-2,-20) while idle because PlayRandomItemAnimation moves it from the hit
		// position back to wherever it currently sits.
		randomItemAnimation = Instantiate(randomItemAnimationPrefab, new Vector3(0,-2,-20), randomItemAnimationPrefab.transform.rotation) as GameObject;
		randomItemAnimation.SetActive(false);
		
		param = new Hashtable();
		
	}
	
	/// <summary>
	/// The target scale (30,30,1) is set first because HOTween.From tweens from the given value to
	/// the current one. The number grows from zero to that size over 0.3 s, with a slight overshoot
	/// from EaseOutBack.
	/// </summary>
	public void UpdateScoreAnimation(int number){
		
		LevelController.guiController.scoreNumberText.active = true;
		
		LevelController.guiController.scoreNumberText.text = number.ToString();
		
		Sequence NumTextSequence = new Sequence(new SequenceParms());
		
		LevelController.guiController.scoreNumberText.transform.localScale = new Vector3(30,30,1);
		NumTextSequence.Append(HOTween.From(LevelController.guiController.scoreNumberText.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(0,0,0)).Ease(EaseType.EaseOutBack)));
		NumTextSequence.Play();
		
	}
	
	public void HideComboAnimation(){
		LevelController.guiController.comboText.active = false;
		LevelController.guiController.comboNumberText.active = false;
	}
	/// <summary>
	/// Same pop-in as the score but with a larger target scale of (50,50,1); HideComboAnimation
	/// turns both combo texts off again.
	/// </summary>
	public void UpdateComboAnimation(int number){
		
		LevelController.guiController.comboText.active = true;
		LevelController.guiController.comboNumberText.active = true;
		
		LevelController.guiController.comboNumberText.text = number.ToString();
		
		Sequence NumTextSequence = new Sequence(new SequenceParms());
		
		LevelController.guiController.comboNumberText.transform.localScale = new Vector3(50,50,1);
		NumTextSequence.Append(HOTween.From(LevelController.guiController.comboNumberText.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(0,0,0)).Ease(EaseType.EaseOutBack)));
		NumTextSequence.Play();
	}
	
	public void CreatePointsAnimation(int number, Vector3 pos){
			
	}
	
	/// <summary>
	/// For Coconut and Grape the effect is throttled by lastHitEffectTime. For example, a hit at
	/// Time.time 2.0 s with the last effect at 0.5 s gives 1500 &gt; 1000, so it shows and the
	/// stamp becomes 2000. Another hit at 2.6 s gives 600 and shows nothing.
	/// </summary>
	public void CreateHitEnemyAnimation(Vector3 pos, WeaponType type){
		bool showAnimation = false;
		float now = Time.time * 1000.0f;
		
		GameObject obj;
		switch(type){			
			case WeaponType.Coconut:
				if((now - lastHitEffectTime) > 1000){
					showAnimation = true;
					lastHitEffectTime = Time.time * 1000.0f;
				}
				if(showAnimation){
					// Coconut draws from the first hit cache; Grape and all other weapons draw
					// from the second.
					obj = _hitEnemyAnimationCache.getNextObjectInCache();
					if(!obj.activeSelf)
						obj.active = true;
					
					// Z is forced to -10 whatever the input depth, so hit effects always sit at
					// one fixed depth.
					obj.transform.position = new Vector3(pos.x,pos.y,-10);
					obj.SetActive(true);
					
					StartCoroutine(recycleParticleAnimation(obj, 0.5f));
				}
				break;
			case WeaponType.Grape:

				if((now - lastHitEffectTime) > 1000){
					showAnimation = true;
					lastHitEffectTime = Time.time * 1000.0f;	
				}
				if(showAnimation){
					obj = _hitEnemyAnimationCache2.getNextObjectInCache();
					if(!obj.activeSelf)
						obj.active = true;
					
					obj.transform.position = new Vector3(pos.x,pos.y,-10);
					obj.SetActive(true);
					
					StartCoroutine(recycleParticleAnimation(obj, 0.5f));
				}
				break;
			// Other weapon types are not throttled and show an effect on every hit.
			default:
				
				obj = _hitEnemyAnimationCache2.getNextObjectInCache();
				if(!obj.activeSelf)
					obj.active = true;
					
				obj.transform.position = new Vector3(pos.x,pos.y,-10);
				obj.SetActive(true);
				
				StartCoroutine(recycleParticleAnimation(obj, 0.5f));
				break;
		}
	}
	
	/// <summary>
	/// The four BlowFish types get the shockwave-and-boom blow-up. Every other enemy type gets one
	/// red explosion at the given position, hidden again after 0.5 s.
	/// </summary>
	public void CreateEnemyKilledAnimation(Vector3 pos, EnemyType type){
		
		switch(type){			
			case EnemyType.BlowFish0:
				CreateBlowUpAnimation(pos);
				break;
			case EnemyType.BlowFish1:
				CreateBlowUpAnimation(pos);
				break;
			
			case EnemyType.BlowFish2:
				CreateBlowUpAnimation(pos);
				break;
				
			case EnemyType.BlowFish3:
				CreateBlowUpAnimation(pos);
				break;
			
			default:
				GameObject obj;
				for(int i = 0; i < 1; i++){	
					obj = _explosionRedAnimationCache.getNextObjectInCache();
					
					obj.SetActive(true);
					
					obj.transform.position = pos;
					
					StartCoroutine(recycleParticleAnimation(obj, 0.5f));
					
					break;
				}
				break;
		}
	}
	
	/// <summary>
	/// Deactivates a pooled effect after the given number of seconds so its cache can hand it out
	/// again.
	/// </summary>
	IEnumerator recycleParticleAnimation(GameObject obj, float time){
		yield return new WaitForSeconds(time);
		obj.SetActive(false);
	}
	
	
	public void CreateHitRewardAnimation(GameObject reward){
		
		rewardAnimationController.CreateHitRewardAnimation(reward);
		
	}
	
	public void CreateCakeAnimation(GameObject obj){
		rewardAnimationController.CreateHitCakeRewardAnimation(obj, LevelController.player.playerLeftHand.transform);
	}
	
	public void CreateClickCoinRewardAnimation(GameObject reward){
		
		rewardAnimationController.CreateClickCoinRewardAnimation(reward, CoinIcon);
		
	}
	
	/// <summary>
	/// Starts an iTween scale. On completion iTween calls the method named by callBack on this
	/// GameObject, passing a table whose "obj" entry the handler casts back to the GameObject.
	/// callBack must therefore match a method name here exactly.
	/// </summary>
	private void createScaleAnimation(GameObject obj, Vector3 scale, float time, string callBack){
		param.Clear();			
		param.Add("scale",scale);
		
		param.Add("time",time);
			
		param.Add("oncomplete", callBack);
		param.Add("onCompleteTarget", this.gameObject);
				
				
		// Created fresh on each call, so each completion handler receives its own object even
		// though param itself is reused.
		Hashtable vals = new Hashtable();
		vals.Add("obj", obj);
		param.Add("oncompleteparams", vals);
		iTween.ScaleTo(obj, param);
	}
	
	/// <summary>
	/// The shockwave at z 14 grows to (10,10,1) in 0.1 s and the boom at z -18 grows to 5 in 0.3 s.
	/// Both finish in recycleAnimationComplete.
	/// </summary>
	public void CreateBlowUpAnimation(Vector3 pos){
		
		GameObject obj = _shockwaveAnimationCache.getNextObjectInCache();
		obj.SetActive(true);
		obj.transform.position = new Vector3(pos.x, pos.y, 14);
		createScaleAnimation(obj, new Vector3(10f,10f,1f), 0.1f, "recycleAnimationComplete");
		
		obj = _boomAnimationCache.getNextObjectInCache();
		obj.SetActive(true);
		obj.transform.position = new Vector3(pos.x, pos.y, -18);
		createScaleAnimation(obj ,new Vector3(5f,5f,5f),0.3f, "recycleAnimationComplete");
		
	}
	
	public void CreateBossAttackAnimation(Vector3 pos){
	}
	
	/// <summary>
	/// Same wait-and-hide as the other overload with the arguments swapped, but it also stops a
	/// legacy particle emitter before hiding the object.
	/// </summary>
	IEnumerator recycleParticleAnimation(float waitTime, GameObject obj){
		yield return new WaitForSeconds(waitTime);
		if(obj.particleEmitter != null)
			obj.particleEmitter.emit = false;
		obj.SetActive(false);
	}
	
	/// <summary>
	/// Turns the emitter on and scales the explosion to 30 in 0.2 s. It then hands the object to
	/// recycleParticleAnimationComplete, which stops the emitter and hides it.
	/// </summary>
	public void CreateBombAnimation(Vector3 pos){
		
		GameObject obj = _bombExplosionCache.getNextObjectInCache();
		obj.SetActive(true);
		obj.transform.position = new Vector3(pos.x, pos.y, -18);
		obj.particleEmitter.emit = true;
		createScaleAnimation(obj, new Vector3(30f,30f,30f), 0.2f, "recycleParticleAnimationComplete");
		
		// Stopping any running camera tween and snapping the camera to (0,-5,-25) before shaking
		// makes overlapping bombs shake around the same rest position, not around an offset left
		// by an earlier shake.
		iTween.Stop(Camera.main.gameObject);
		Camera.main.gameObject.transform.position = new Vector3(0f,-5f,-25f);
		iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.1f,0.1f,0f), 2.0f);
	}
	
	/// <summary>
	/// Scale is reset to zero so that the next reuse grows from nothing when it is scaled up again.
	/// </summary>
	private void recycleParticleAnimationComplete(object vals){
		
		GameObject obj = (GameObject)((Hashtable)vals)["obj"];		
		obj.transform.localScale = new Vector3(0,0,0);
		if(obj.particleEmitter != null)
			obj.particleEmitter.emit = false;
		obj.SetActive(false);
	}
	
	/// <summary>
	/// Resets to 0.1 rather than zero; this is the starting size the next blow-up scales up from.
	/// </summary>
	private void recycleAnimationComplete(object vals){
		
		GameObject obj = (GameObject)((Hashtable)vals)["obj"];		
		obj.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		
		obj.SetActive(false);
	}
	
	/// <summary>
	/// animationType is 0 for level start and 1 for game over, as set by the completion handlers
	/// below.
	/// </summary>
	public class AnimationEventArg : System.EventArgs
	{
		private int _animationType;
		
		public int animationType{
			get { return _animationType; }
			set { _animationType = value; }
		}
		
	}
	
	public delegate void AnimationEventHandler(object sender, AnimationEventArg e);
	
    public event AnimationEventHandler startGame;
	
	/// <summary>
	/// The null check skips raising the event when no handler is subscribed.
	/// </summary>
	protected virtual void onStartGame(AnimationEventArg e){
		if(startGame != null)
			startGame(this, e);
	}
	
	/// <summary>
	/// HOTween calls this when the level-start sequence ends; it hides the center text and raises
	/// startGame.
	/// </summary>
	private void levelStartComplete(){
		LevelController.guiController.centerText.active = false;
		AnimationEventArg e = new AnimationEventArg();
		e.animationType = 0;
		
		onStartGame(e);
	}
	
    public event AnimationEventHandler gameoverEvent;
	
	protected virtual void onGameoverEvent(AnimationEventArg e){
		if(gameoverEvent != null)
			gameoverEvent(this, e);
	}
	
	/// <summary>
	/// End of the game-over chain: playGameOverAnimation, then playSummaryScreenAnimation, then
	/// this method, which raises gameoverEvent.
	/// </summary>
	private void gameoverComplete(){
		
		AnimationEventArg e = new AnimationEventArg();
		
		e.animationType = 1;
		
		onGameoverEvent(e);
	}
	
	public void LevelTransition(){
	}
	
	private IEnumerator wait(float waitTime){
		yield return new WaitForSeconds(waitTime);
	}
	
	public void CreateLargeComboAnimation(int number){
	}
	
	/// <summary>
	/// Two From tweens of 0.5 s each: the text first appears from zero scale, then comes down from
	/// 40 to its current scale. levelStartComplete runs when both finish.
	/// </summary>
	public void playLevelStartAnimation(){
		Sequence NumTextSequence = new Sequence(new SequenceParms().OnComplete(levelStartComplete));
		LevelController.guiController.centerText.active = true;
		LevelController.guiController.centerText.text="gogogo";
		NumTextSequence.Append(HOTween.From(LevelController.guiController.centerText.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(0, 0, 0)).Ease(EaseType.Linear)));
		
		NumTextSequence.Append(HOTween.From(LevelController.guiController.centerText.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(40, 40, 40)).Ease(EaseType.Linear)));
		NumTextSequence.Play();
	}
	
	public void bossWarning(){
	}
	
	/// <summary>
	/// Grows the text to 40 in 0.5 s, then holds that scale for 1 s under a bounce ease, because
	/// its start and end are equal. It shrinks the text to zero in 0.5 s and then calls
	/// playSummaryScreenAnimation.
	/// </summary>
	public void playGameOverAnimation(){
		Sequence NumTextSequence = new Sequence(new SequenceParms().OnComplete(playSummaryScreenAnimation));
		LevelController.guiController.centerText.active = true;
		LevelController.guiController.centerText.text = "Game Over";
		
		NumTextSequence.Append(HOTween.To(LevelController.guiController.centerText.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(40, 40, 40)).Ease(EaseType.Linear)));
		NumTextSequence.Append(HOTween.To(LevelController.guiController.centerText.transform, 1, new TweenParms().Prop("localScale", new Vector3(40, 40, 40)).Ease(EaseType.EaseInBounce)));
		NumTextSequence.Append(HOTween.To(LevelController.guiController.centerText.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(0, 0, 0)).Ease(EaseType.Linear)));
		NumTextSequence.Play();
		
	}
	
	/// <summary>
	/// Hides the in-game GUI and shows the summary screen and bottom UI. After a 4 s delay it moves
	/// the screen from local position (0,-200,0) to where it sits over 0.5 s, and then
	/// gameoverComplete runs.
	/// </summary>
	public void playSummaryScreenAnimation(){
		
		
		LevelController.guiController.activeInGameGUI(false);
		Sequence PosTextSequence = new Sequence(new SequenceParms().OnComplete(gameoverComplete));
		
		LevelController.guiController.summaryScreen.SetActive(true);
		LevelController.guiController.bottomUI.SetActive(true);
		
		PosTextSequence.Append(HOTween.From(LevelController.guiController.summaryScreen.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f,-200f,0)).Ease(EaseType.Linear).Delay(4.0f)));
		PosTextSequence.Play();
		
	}
	
	/// <summary>
	/// Hides the weapon pickup's visuals and moves the shared random-item object from the pickup's
	/// position back to its idle spot over 1.2 s. It starts the object's selection display with the
	/// weapon index and pauses the level until the move completes.
	/// </summary>
	public void PlayRandomItemAnimation(RewardWeapon w, GameObject obj, Vector3 pos, int selectedIndex){
		
		w.activate(false);
		randomItemAnimation.SetActive(true);
		
		param.Clear();			
		param.Add("position", pos);
		
		param.Add("time", 1.2f);
		
		// This string must match the handler's method name exactly as spelled, since iTween looks
		// the method up by name.
		param.Add("oncomplete", "PlayRandomItemAnimationCompelete");
		param.Add("onCompleteTarget", this.gameObject);
		
		Hashtable vals = new Hashtable();
		vals.Add("reward", obj);
		param.Add("oncompleteparams", vals);
		
		iTween.MoveFrom(randomItemAnimation, param);
		
		RandomItemAnimation randAnim = randomItemAnimation.GetComponent<RandomItemAnimation>();
		randAnim.Initialize(selectedIndex);
		
		//pause the game while the animation is playing
		LevelController.Pause = true;
	}
	
	/// <summary>
	/// Unpauses, hides and re-parks the random-item object, then shrinks the reward to 0.1 and
	/// clears hit and Alive. RewardWeapon.Initialize restores scale 1 when the object is used
	/// again.
	/// </summary>
	private void PlayRandomItemAnimationCompelete(object vals){
		
		LevelController.Pause = false;
		randomItemAnimation.SetActive(false);
		randomItemAnimation.transform.position = new Vector3(0,-2,-20);
		Hashtable hash = (Hashtable)vals;
		
		GameObject reward = (GameObject)hash["reward"];
		
		Reward rewardScript = reward.GetComponent<Reward>();
		
		reward.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		rewardScript.hit = false;
		rewardScript.Alive = false;
	}
	
	
}
