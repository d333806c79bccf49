using UnityEngine;

/// <summary>
/// A weapon in play, on every weapon prefab. Thrown fruit is moved by its rigidbody (the
/// WeaponController gives the impulse); placed ones (shield, desserts) stay where they are put.
/// Either way its life ends after lifeTime seconds of updates or once it is off the field.
/// </summary>
public class Weapon : DynamicObject {
	
	// Seconds a weapon stays in play; set per prefab.
	public float lifeTime = 3f;
	
	// How far past the field's edges a weapon may go before it is dropped.
	private const int FIELD_MARGIN = 3;
	
	protected float _timeLeft;
	
	public override void Initialize(Utility.DynamicObjectType type, int level){
		base.Initialize(type, level);
		_timeLeft = lifeTime;
	}
	
	public override void UpdateObject(){
		_timeLeft -= Time.deltaTime;
		Vector3 pos = myTransform.position;
		if(_timeLeft <= 0 || pos.x < Utility.SCREEN_LEFT_X - FIELD_MARGIN || pos.x > Utility.SCREEN_RIGHT_X + FIELD_MARGIN || pos.y < Utility.SCREEN_BOTTOM_Y - FIELD_MARGIN){
			Alive = false;
		}
	}
	
	/// <summary>
	/// Shows or hides the weapon; a retired one is hidden until the pool hands it out again.
	/// </summary>
	public virtual void activate(bool active){
		gameObject.SetActive(active);
	}
}
