using UnityEngine;

/// <summary>
/// Base of every pooled object in play (enemies, rewards, weapons): its kind, whether it is still
/// alive and its level. The owning controller calls UpdateObject while it is alive and retires it
/// once Alive turns false.
/// </summary>
public class DynamicObject : MonoBehaviour {
	
	private Utility.DynamicObjectType _type;
	public Utility.DynamicObjectType Type{
		get{return _type;}
		set{_type = value;}
	}
	
	private bool _alive;
	public bool Alive{
		get{return _alive;}
		set{_alive = value;}
	}
	
	public int level;
	
	public Transform myTransform;
	
	public virtual void Initialize(Utility.DynamicObjectType type, int level){
		this.Type = type;
		this.level = level;
		this.myTransform = transform;
		this.Alive = true;
	}
	
	public virtual void UpdateObject(){
	}
}
