/*
 * Enemy variant that swaps between normal, hit and dead models as its state changes. For enemy
 * index 13 it mirrors that choice on a set of three hat objects. Initialize reads speed, health,
 * attack and attack speed for its index from the enemy config, starts the AI, health and attack
 * components, then enters Seek.
 */
using UnityEngine;
using static Utility;

public class EnemyWhale : Enemy {
	
	public GameObject hatNormal;
	public GameObject hatGotHit;
	public GameObject hatDead;
	
	public Renderer hatNormalMaterial;
	public Renderer hatGotHitMaterial;
	public Renderer hatDeadMaterial;
	/// <summary>
	/// Each state shows exactly one body model: Attacked and PreKilled show the attacked model,
	/// Killed shows the killed model, and Idle, Seek and Attack show the normal one. PreviousState
	/// is only overwritten when the state actually changes, but setting the same state again still
	/// reapplies the models and animation.
	/// </summary>
	public override Enemy.State CurrentState
	{
		get
		{
			return _currentState;
		}
		
		set
		{
			if(_currentState != value)
			{
				this.PreviousState = _currentState;
			}
				
			this._currentState = value;
			
			if(this._currentState == Enemy.State.Attacked)
			{
				attackedModel.SetActive(true);
				normalModel.SetActive(false);
				killedModel.SetActive(false);
				if(enemyIndex == 13){
					hatNormal.SetActive(false);
					hatGotHit.SetActive(true);
					hatDead.SetActive(false);
				}
			}
			else if(this._currentState == Enemy.State.PreKilled)
			{
				normalModel.SetActive(false);
				attackedModel.SetActive(true);
				killedModel.SetActive(false);
				if(enemyIndex == 13){
					hatNormal.SetActive(false);
					hatGotHit.SetActive(true);
					hatDead.SetActive(false);
				}
			}
			else if(this._currentState == Enemy.State.Killed)
			{
				normalModel.SetActive(false);
				attackedModel.SetActive(false);
				killedModel.SetActive(true);
				if(enemyIndex == 13){
					hatNormal.SetActive(false);
					hatGotHit.SetActive(false);
					hatDead.SetActive(true);
				}
			}
			else if(this._currentState == Enemy.State.Idle)
			{
				// Cross-fades only when the animation component and the named clip both exist;
				// otherwise only the models switch.
				if(animation != null && animation["attack"] != null){
					animation.CrossFade("attack");
				}
				normalModel.SetActive(true);
				attackedModel.SetActive(false);
				killedModel.SetActive(false);
				if(enemyIndex == 13){
					hatNormal.SetActive(true);
					hatGotHit.SetActive(false);
					hatDead.SetActive(false);
				}
			}
			else if(this._currentState == Enemy.State.Seek)
			{
				if(animation != null && animation["swim"] != null){
					animation.CrossFade("swim");
				}
				attackedModel.SetActive(false);
				normalModel.SetActive(true);
				killedModel.SetActive(false);
				if(enemyIndex == 13){
					hatNormal.SetActive(true);
					hatGotHit.SetActive(false);
					hatDead.SetActive(false);
				}
			}
			else if(this._currentState == Enemy.State.Attack)
			{
				if(animation != null && animation["attack"] != null){
					animation.CrossFade("attack");
				}
				attackedModel.SetActive(false);
				normalModel.SetActive(true);
				killedModel.SetActive(false);
				if(enemyIndex == 13){
					hatNormal.SetActive(true);
					hatGotHit.SetActive(false);
					hatDead.SetActive(false);
				}
			}
		}
	}
	
	public override void Initialize(DynamicObjectType type, int level)
	{

		this.enemyIndex = (int)type.EnemyType;
		
		// All three hats are switched on here, and the CurrentState = Seek assignment below then
		// leaves only the normal hat visible, so that assignment must stay after this block.
		if(enemyIndex == 13){
			hatNormal.SetActive(true);
			hatGotHit.SetActive(true);
			hatDead.SetActive(true);
		}else{
			hatNormal.SetActive(false);
			hatGotHit.SetActive(false);
			hatDead.SetActive(false);
		}
		this.myTransform = this.gameObject.transform;
		this._enemyHealth = enemyHealthRef;
		this._enemyAI = enemyAIRef;
		this._enemyAttack = enemyAttackRef;
		killedModel.SetActive(false);
		attackedModel.SetActive(false);
		
		// enemyIndex also serves as the index into the config's enemyItems, so it must fall within
		// that list.
		float attackSpeed = LevelController.enemyController.enemyConfig.enemyItems[enemyIndex].attackSpeed;

		this._enemyAI.Initialize(LevelController.enemyController.enemyConfig.enemyItems[enemyIndex].speed);
		this._enemyHealth.Initialize(LevelController.enemyController.enemyConfig.enemyItems[enemyIndex].health);
		this._enemyAttack.Initialize(LevelController.enemyController.enemyConfig.enemyItems[enemyIndex].attack, attackSpeed, type.EnemyType);
		

		this.Type = type;
		
		CurrentState = Enemy.State.Seek;
		this._initialized = true;
		this.Alive = true;
		this.withinStopRange = false;
		
	}
	/// <summary>
	/// The hats reuse the same three textures as the body, so they always match the current skin.
	/// </summary>
	public override void setTextures(Texture textureNormal, Texture textureAttacked, Texture textureDead)
	{
		normalModelMaterial.material.mainTexture = textureNormal;
		attackedModelMaterial.material.mainTexture = textureAttacked;
		deadModelMaterial.material.mainTexture = textureDead;
		
		hatNormalMaterial.material.mainTexture = textureNormal;
		hatGotHitMaterial.material.mainTexture = textureAttacked;
		hatDeadMaterial.material.mainTexture = textureDead;
		
		
	}	
}
