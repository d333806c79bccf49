/*
 * Runs one enemy as a state machine over its AI, attack and health components. Initialize loads
 * the type's speed, health and attack stats from the level's enemy config into those components
 * and starts in Seek. Each UpdateObject call then acts on the current state: it moves toward
 * treasure, ticks bites, times the hit pause, or clears Alive once the death is done. Trigger
 * entries and exits, keyed by the other collider's numeric tag, switch states through the
 * CurrentState setter, which records the prior state and picks the visible model.
 */
using UnityEngine;
using System.Collections;

public class Enemy : DynamicObject
{
	public GameObject particle;
	/// <summary>
	/// Optional; hidden at start, shown on every Attack frame while the target is active, and
	/// hidden when the target is gone.
	/// </summary>
	public GameObject cookieCrumbs;

	/// <summary>
	/// Exactly one of the three models is active after any state change except to Flee or
	/// PreAttack, which leave visibility as it was.
	/// </summary>
	public GameObject normalModel;

	public GameObject attackedModel;

	public GameObject killedModel;

	protected Enemy.State _currentState;

	/// <summary>
	/// Updated only on a real change: Seek, Attacked, Attacked leaves PreviousState at Seek, not
	/// Attacked.
	/// </summary>
	protected Enemy.State _previousState;

	public EnemyAttack enemyAttackRef;

	protected EnemyAttack _enemyAttack;

	public EnemyAI enemyAIRef;

	protected EnemyAI _enemyAI;

	public Health enemyHealthRef;

	protected Health _enemyHealth;

	protected bool _initialized;

	public Renderer normalModelMaterial;

	public Renderer attackedModelMaterial;

	public Renderer deadModelMaterial;

	/// <summary>
	/// True once an attack range is entered, which stops Seek and default movement; cleared on each
	/// re-seek and at start.
	/// </summary>
	protected bool withinStopRange;

	protected int enemyIndex;

	public virtual Enemy.State CurrentState
	{
		get
		{
			return this._currentState;
		}
		set
		{
			if (this._currentState != value)
			{
				this.PreviousState = this._currentState;
			}
			this._currentState = value;
			if (this._currentState == Enemy.State.Attacked)
			{
				this.attackedModel.SetActive(true);
				this.normalModel.SetActive(false);
				this.killedModel.SetActive(false);
			}
			else if (this._currentState == Enemy.State.PreKilled)
			{
				this.normalModel.SetActive(false);
				this.attackedModel.SetActive(true);
				this.killedModel.SetActive(false);
			}
			else if (this._currentState == Enemy.State.Killed)
			{
				this.normalModel.SetActive(false);
				this.attackedModel.SetActive(false);
				this.killedModel.SetActive(true);
			}
			else if (this._currentState == Enemy.State.Idle)
			{
				// Clips play only if the Animation component and the named clip exist, so an enemy
				// without them still switches models.
				if (this.animation != null && this.animation["attack"] != null)
				{
					this.animation.CrossFade("attack");
				}
				this.normalModel.SetActive(true);
				this.attackedModel.SetActive(false);
				this.killedModel.SetActive(false);
			}
			else if (this._currentState == Enemy.State.Seek)
			{
				if (this.animation != null && this.animation["swim"] != null)
				{
					this.animation.CrossFade("swim");
				}
				this.attackedModel.SetActive(false);
				this.normalModel.SetActive(true);
				this.killedModel.SetActive(false);
			}
			else if (this._currentState == Enemy.State.Attack)
			{
				if (this.animation != null && this.animation["attack"] != null)
				{
					this.animation.CrossFade("attack");
				}
				this.attackedModel.SetActive(false);
				this.normalModel.SetActive(true);
				this.killedModel.SetActive(false);
			}
		}
	}

	public Enemy.State PreviousState
	{
		get
		{
			return this._previousState;
		}
		set
		{
			this._previousState = value;
		}
	}

	/// <summary>
	/// Must run before UpdateObject has any effect. On a fresh object _currentState already holds
	/// Seek, so the assignment below leaves PreviousState untouched.
	/// </summary>
	public override void Initialize (Utility.DynamicObjectType type, int level)
	{
		myTransform = gameObject.transform;

		_enemyHealth = enemyHealthRef;

		//AI Controller
		_enemyAI = enemyAIRef;

		//Attack Controller
		_enemyAttack = enemyAttackRef;

		//dead model
		killedModel.SetActive(false);

		attackedModel.SetActive(false);

		enemyIndex = (int)type.EnemyType;

		float attackSpeed = LevelController.enemyController.enemyConfig.enemyItems[enemyIndex].attackSpeed;

		_enemyAI.Initialize(LevelController.enemyController.enemyConfig.enemyItems[enemyIndex].speed);

		_enemyHealth.Initialize(LevelController.enemyController.enemyConfig.enemyItems[enemyIndex].health);

		_enemyAttack.Initialize(LevelController.enemyController.enemyConfig.enemyItems[enemyIndex].attack, attackSpeed, type.EnemyType);

		Type = type;
		
		CurrentState = Enemy.State.Seek;
		
		_initialized = true;
		
		Alive = true;

		// Indexes 9, 17 and 18 show the particle, 7, 8 and 10 hide it, and any other index leaves
		// it as it was.
		if (enemyIndex == 9 || enemyIndex == 17 || enemyIndex == 18)
		{
			particle.SetActive(true);
		}
		else if (enemyIndex == 7 || enemyIndex == 8 || enemyIndex == 10)
		{
			particle.SetActive(false);
		}

		if (cookieCrumbs != null)
		{
			cookieCrumbs.SetActive(false);
		}
		withinStopRange = false;
	}

	public void addScale( Vector3 scale )
	{
		myTransform.localScale += scale;
	}

	/// <summary>
	/// Renderer.material gives each renderer its own material instance, so other enemies keep their
	/// textures.
	/// </summary>
	public virtual void setTextures(Texture textureNormal, Texture textureAttacked, Texture textureDead)
	{
		normalModelMaterial.material.mainTexture = textureNormal;

		attackedModelMaterial.material.mainTexture = textureAttacked;
		
		deadModelMaterial.material.mainTexture = textureDead;
	}

	/// <summary>
	/// The change is skipped if it would bring the speed to zero or below, so speed stays positive.
	/// The speed the AI moves by changes in the same proportion.
	/// </summary>
	public void updateSpeed(int amount)
	{
		if (_enemyAI.moveSpeed + amount > 0)
		{
			// The ratio is taken before moveSpeed changes: moveSpeed 4 and amount 2 scale
			// calculatedSpeed by 6 / 4 = 1.5, then moveSpeed becomes 6; amount -4 would be
			// skipped.
			_enemyAI.calculatedSpeed *= (_enemyAI.moveSpeed + amount) / _enemyAI.moveSpeed;
			_enemyAI.moveSpeed += amount;
		}
	}

	public override void UpdateObject ()
	{
		if (_initialized)
		{
			switch (CurrentState)
			{
				// Move towards treasure
				case Enemy.State.Seek: 
					if (_enemyAI.treasureObj != null)
					{
						if (!_enemyAI.treasureObj.activeSelf)
						{
							_enemyAI.reSeekTreasure();
							withinStopRange = false;
						}

					}
					else
					{
						withinStopRange = false;

						_enemyAI.reSeekTreasure();
					}

					if ( withinStopRange == false )
					{
						_enemyAI.moveToTarget();
					}

					break;
					
				case Enemy.State.Attacked:

					// Once the AI says the hit pause is over, the state returns to the one held
					// before Attacked; the treasure check below still runs this frame.
					if (!_enemyAI.gotAttacked())
					{
						CurrentState = PreviousState;
					}
					if (_enemyAI.treasureObj != null)
					{
						if (!_enemyAI.treasureObj.activeSelf)
						{
							withinStopRange = false;

							_enemyAI.reSeekTreasure();
						}
						
					}
					else
					{
						withinStopRange = false;
						
						_enemyAI.reSeekTreasure();
					}

					break;
					
				// update AI only until faded out
				case Enemy.State.Killed: 
					//enemy dies when animation is done, placed in killed() function in EnemyAI
                    
					if (_enemyAI.killed()) {
						if (particle != null)
						{
							particle.SetActive(false);
						}
						Alive = false;
					}					
	                break;

				case Enemy.State.Attack:

					if (_enemyAI.treasureObj != null)
					{
						if (!_enemyAI.treasureObj.activeSelf)
						{
							CurrentState = State.Seek;
							_enemyAI.reSeekTreasure();
							withinStopRange = false;
						}
						else
						{
							_enemyAttack.UpdateAttack();

							if (cookieCrumbs != null)
							{
								cookieCrumbs.SetActive(true);
							}
							attackedModel.SetActive(false);
							normalModel.SetActive(true);
							killedModel.SetActive(false);

							if (Type.EnemyType == Utility.EnemyType.Whale0 && withinStopRange == false)
							{
								_enemyAI.moveToTarget();
							}
						}
						
					}
					else
					{
						CurrentState = State.Seek;
						if (cookieCrumbs != null)
						{
							cookieCrumbs.SetActive(false);
						}
					}
					break;

				case Enemy.State.Idle:

					withinStopRange = false;
					
					_enemyAI.reSeekTreasure();

					break;

				case Enemy.State.PreKilled:

					// The AI's hit timer keeps running but its result is ignored; the wait
					// coroutine moves the state on to Killed.
					_enemyAI.gotAttacked();

					break;

				default:
					
					if ( withinStopRange == false )
					{
						_enemyAI.moveToTarget();
					}

					break;
			}
		}
	}

	public virtual void gotAttacked(Utility.WeaponType type, int weaponLevel)
	{
		// Attacked is set before health drops, so a lethal hit passes through Attacked to
		// PreKilled in one call and PreviousState ends as Attacked.
		if(CurrentState != State.PreKilled && CurrentState != State.Killed)
		{
			CurrentState = Enemy.State.Attacked;
			adjustCurrentHealth(type, weaponLevel);
		}
	}

	private void adjustCurrentHealth(Utility.WeaponType type, int weaponLevel)
	{
		_enemyHealth.AdjustCurrentHealth(type, weaponLevel);
		
		if (_enemyHealth.isDead())
		{
			CurrentState = Enemy.State.PreKilled;
			// Killed follows after 0.2 seconds; hits are ignored from PreKilled on, so no second
			// wait starts.
			StartCoroutine(wait(.2f));
		}
	}
	
	private IEnumerator wait(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		CurrentState = Enemy.State.Killed;
	}

	private void OnTriggerEnter(Collider other)
	{
		// Each collider reaching an enemy needs a tag that parses as an integer, since int.Parse
		// throws on any other text.
		int tagValue = int.Parse(other.tag);
		
		switch (tagValue)
		{
		    // Projectile Hit tag
		    case 0: 
				Weapon hitWeapon = other.gameObject.GetComponent<Weapon>();
				gotAttacked(hitWeapon.Type.WeaponType, hitWeapon.level);
				// A state other than Attacked here means the hit was lethal or the enemy was
				// already dying, so the hit effect plays only then.
				if (CurrentState != State.Attacked)
				{
					LevelController.animationController.CreateHitEnemyAnimation(other.gameObject.transform.position, hitWeapon.Type.WeaponType);
				}
				MainController.soundController.playHitSmall();	
				break;

		    // Ultimate Attack Tag
		    case 3:

				gotAttacked(Utility.WeaponType.Ultimate, 0);
				if (CurrentState != State.Attacked)
				{
					LevelController.animationController.CreateHitEnemyAnimation(myTransform.position, Utility.WeaponType.Coconut);
				}
				MainController.soundController.playHitSmall();	
		    	break;

		    // Attack Range
		    case 4: 
				// Blowfish types never start an attack through range. They die on a bane instead. A
				// dying fish starts none either.
				if (CurrentState != State.PreKilled && CurrentState != State.Killed &&
				    Type.EnemyType != Utility.EnemyType.BlowFish0 &&
				    Type.EnemyType != Utility.EnemyType.BlowFish1 &&
				    Type.EnemyType != Utility.EnemyType.BlowFish2 &&
				    Type.EnemyType != Utility.EnemyType.BlowFish3)
				{
					// The range collider's object becomes the bite target, and withinStopRange
					// halts further Seek movement.
					_enemyAttack.setAttackTarget(other.gameObject);

					CurrentState = Enemy.State.Attack;

					if (particle != null)
					{
						particle.SetActive(false);
					}

					withinStopRange = true;
				}
				break;

		    // Bane Hit
		    case 5: 
				//cake enemies will die when they hit a bane
				if (Type.EnemyType == Utility.EnemyType.BlowFish0 ||
					Type.EnemyType == Utility.EnemyType.BlowFish1 ||
					Type.EnemyType == Utility.EnemyType.BlowFish2 ||
				    Type.EnemyType == Utility.EnemyType.BlowFish3)
				{
					Alive = false;
				}

		    	break;

		    // Edible Bane
		    case 6: 

				// A dying fish keeps dying.
				if (CurrentState == State.PreKilled || CurrentState == State.Killed)
					break;

				// Idle first; a bane with level above 0 then hits, which sets Attacked, so only
				// level 0 banes leave the enemy Idle.
				CurrentState = State.Idle;

				Weapon baneWeapon = other.gameObject.GetComponent<Weapon>();

				if (baneWeapon.level > 0)
					gotAttacked(baneWeapon.Type.WeaponType, baneWeapon.level);

		    	break;
		    // Ice Hit
		    case 7: 
				_enemyAI.slowDown();
				break;
		    // Ocean Carvel Hit
		    case 18: 

				Weapon carvelWeapon = other.gameObject.GetComponent<Weapon>();
				gotAttacked(carvelWeapon.Type.WeaponType, carvelWeapon.level);

				LevelController.animationController.CreateHitEnemyAnimation(other.gameObject.transform.position, Utility.WeaponType.Coconut);

				MainController.soundController.playHitSmall();	
		    	break;

		    default:
		    	break;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		// Leaving a bane or a range does not bring a dying fish back.
		if (CurrentState == State.PreKilled || CurrentState == State.Killed)
			return;
		int tagValue = int.Parse(other.tag);
		switch (tagValue)
		{
		    // Edible Bane
		    case 6: 
				// Example: a level 0 bane turns Seek into Idle with PreviousState Seek, and
				// leaving returns to Seek; if the prior state was Attacked the enemy seeks
				// instead.
				if (PreviousState != State.Attacked)
				{
					CurrentState = PreviousState;
				}
				else
				{
					CurrentState = State.Seek;
				}
				break;
		    // Attack Range
		    case 4: 
				if (Type.EnemyType != Utility.EnemyType.BlowFish0 &&
				    Type.EnemyType != Utility.EnemyType.BlowFish1 &&
				    Type.EnemyType != Utility.EnemyType.BlowFish2 &&
				    Type.EnemyType != Utility.EnemyType.BlowFish3)
				{
					_enemyAttack.setAttackTarget(null);
					CurrentState = State.Seek;
				}
				break;
			default:
		    	break;
		}
	}

	public enum State
	{
		Seek,
		Flee,
		Idle,
		Attacked,
		Killed,
		PreAttack,
		Attack,
		PreKilled
	}
}
