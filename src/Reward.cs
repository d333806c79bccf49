/*
 * Base pickup that records its spawn settings, loops its animation if it has one, and marks itself
 * not Alive once 6 seconds have accumulated in UpdateObject. activate shows or hides its parent
 * and child objects together.
 */
using UnityEngine;
using static Utility;

public class Reward : DynamicObject {
		
	protected float _spawnedTime;
	protected Transform _myTransform;
	public bool hit;
	
	public GameObject parent;
	public GameObject child;
	
	
	public override void Initialize(DynamicObjectType type, int level){
		
		this.Type = type;
		this._spawnedTime = 0.0f;
		
	 	this._myTransform = this.transform;
		this.Alive = true;
		this.level = level;
		this.hit = false;
		
		if(this.animation != null)
			this.animation.wrapMode = WrapMode.Loop;
		
	}
	
	public override void UpdateObject(){
		
		this._spawnedTime += Time.deltaTime;
		
		if(this._spawnedTime >= 6.0f)
			this.Alive = false;
	}
	
	public virtual void activate(bool activate){
		parent.SetActive(activate);
		child.SetActive(activate);
	}
	
}
