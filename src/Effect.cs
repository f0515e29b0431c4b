using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of every effect held in StatusEffect.myEffects. Number and boolean effects are data; only
/// StatusEffect gives the virtual members a body.
/// </summary>
[System.Serializable]
public abstract class Effect : MonoBehaviour 
{
	//when a child effect is applied by its parent
	public ApplyMode mode;
	
	//set by the parent's validation in Awake
	public bool valid;
	
	//set like the other inspector values, so a copy has its template's ID
	public int id;
	
	public void Validate (bool valid) 
	{
		this.valid = valid;
	}
	
	public int GetID () 
	{
		return this.id;
	}
	
	public void SetID (int id) 
	{
		this.id = id;
	}
	
	public virtual void Awake () {}
	
	public virtual void OnEntry () {}
	
	public virtual void OnLeave () {}
	
	public virtual void OnFrame () {}
	
	public virtual void Tick () {}
	
	public virtual void Stack () {}
	
	public virtual void Refresh () {}
	
	public virtual void Expire () {}
	
	public virtual void Purge () {}
	
	public virtual void SetManager (StatusEffectsManager manager) {}
	
	public virtual bool IsInstant () 
	{
		return false;
	}
	
	public virtual bool IsPermanent () 
	{
		return false;
	}
	
	public virtual bool IsOverTime () 
	{
		return false;
	}
	
	public virtual bool IsEqual (StatusEffect otherSE) 
	{
		return false;
	}
	
	public virtual void OnRemoveFromManager () {}
	
	public virtual List<EffectNumber> GetEffectsNumber () 
	{
		return new List<EffectNumber>();
	}
	
	public virtual List<EffectBoolean> GetEffectsBoolean () 
	{
		return new List<EffectBoolean>();
	}
	
	public virtual List<StatusEffect> GetStatusEffects () 
	{
		return new List<StatusEffect>();
	}
	
	public virtual List<AttrNumberType> GetUniqueAttrsNumberType () 
	{
		return new List<AttrNumberType>();
	}
	
	public virtual List<EffectNumber> GetPermanentEffectsNumber () 
	{
		return new List<EffectNumber>();
	}
	
	public virtual List<EffectNumber> GetTemporaryEffectsNumber () 
	{
		return new List<EffectNumber>();
	}
}
