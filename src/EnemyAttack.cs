/*
 * Deals an enemy's bite damage on a cooldown. Initialize stores the damage and a Timer set to the
 * cooldown; each UpdateAttack call ticks it and, at zero or below, resets it and bites. A bite
 * needs a target and hurts the player unless a fake dessert exists, when the target's FakeDessert
 * takes the damage instead.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour
{
	public GameObject targetEnemy;

    bool attackState;

    public float coolDown;

	protected Utility.EnemyType _type;

	private int _damage;

	private Timer attackTimer;

	private float attackCoolDown;

	public void Initialize(int damage, float attackCoolDown, Utility.EnemyType type)
	{
		this.attackCoolDown = attackCoolDown;
		attackTimer = new Timer(attackCoolDown);
		_type = type;
		_damage = damage;
	}

	public void UpdateAttack()
	{
		attackTimer.updateTimer();
		if (attackTimer.getTime() <= 0.0f)
		{
			attackTimer.reset(attackCoolDown);
			Attack();
		}
	}

	public virtual void Attack()
	{
		if (targetEnemy != null)
		{
			if (LevelController.treasureController.fakeDessert == null)
			{
				LevelController.player.AdjustCurrentHealth(_damage);
			}
			else
			{
				FakeDessert fake = targetEnemy.GetComponent< FakeDessert >();
				fake.adjustHealth(_damage);
			}
			
			MainController.soundController.playBite();
		}
	}

	public void setAttackTarget(GameObject target)
	{
		targetEnemy = target;
	}

	public void clearAttackTarget()
	{
		targetEnemy = null;
	}
}
