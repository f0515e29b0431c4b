using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class StatusEffectDatabase : MonoBehaviour 
{
	/// <summary>
	/// Top-level templates only; children of another effect are left out.
	/// </summary>
	public List<StatusEffect> SEs;
	
	[NonSerialized, HideInInspector]
	public static StatusEffectDatabase instance;
	
	public virtual void Awake () 
	{
		// Last Awake wins if several databases exist.
		instance = this;
	}
	
	public virtual void Start () 
	{
		SEs = new List<StatusEffect>();
		
		//populates SEs global variable with inspector setup
		Component[] tempSEs = this.gameObject.GetComponentsInChildren(typeof(StatusEffect));
		
		for(int i = 0; i < tempSEs.Length; i++)
		{
			// Children are reached through their parent's effects, never handed out by name.
			if(!((StatusEffect)tempSEs[i]).isChild)
				SEs.Add((StatusEffect)tempSEs[i]);
		}
	}
	
	public virtual StatusEffect GetSE (string targetName) 
	{
		//returns a SE as a clone, may be from PREFAB or INSPECTOR setup
		for(int i=0; i < SEs.Count; i++)
		{
			// Matches the GameObject name; the first match wins and no match gives null.
			if(SEs[i].gameObject.name == targetName)
			{
				StatusEffect newSE = this.InstantiateSE(i);
				
				return newSE;
			}
		}
		
		return null;
	}
	
	private StatusEffect InstantiateSE  (int index) 
	{
		StatusEffect newSE = (StatusEffect)Instantiate(SEs[index]);
		
		//make sure to copy the SE ID
		((StatusEffect)newSE.GetComponent(typeof(StatusEffect))).SetID(SEs[index].GetID());
		
		return newSE;
	}
}
