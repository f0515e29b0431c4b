/*
 * Keeps a unit's active status effects, calls OnFrame on each of them every frame, and merges
 * incoming duplicates by ID. Adding and removing run as coroutines that wait a frame and retry
 * while `locked` shows the list is being walked, so the list is not changed during a foreach.
 * After a removal, the effects that remain are grouped per attribute and handed to UnitAttributes
 * to recalculate. RegisterListOperationsCallbacks must run before any effect arrives, because the
 * stored callables are invoked without a null check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ICallable = Boo.Lang.ICallable;

[Serializable]
[RequireComponent(typeof(UnitAttributes))]
public class StatusEffectsManager : MonoBehaviour
{
	/// <summary>
	/// Replaced with an empty list in Awake, so any entries set in the inspector are discarded.
	/// </summary>
	public List<StatusEffect> statusEffects;

	private UnitAttributes unitAttr;

	/// <summary>
	/// True while the list is iterated or changed; the add and remove coroutines defer by a frame
	/// while it is set.
	/// </summary>
	private bool locked;

	private int instanceID;

	private ICallable onListAdd;

	private ICallable onListRemove;

	private ICallable onSEStack;

	public void Awake()
	{
		statusEffects = new List<StatusEffect>();
		unitAttr = (UnitAttributes)GetComponent(typeof(UnitAttributes));
	}

	public void Update()
	{
		// A removal started from OnFrame sees the lock, yields, and so runs on a later frame
		// rather than inside this loop.
		if (!locked)
		{
			locked = true;
			foreach (StatusEffect statusEffect in statusEffects)
			{
				statusEffect.OnFrame();
			}
			locked = false;
		}
		// Pressing P purges the first effect; the Count check avoids an index error on an empty
		// list.
		if (Input.GetKeyDown(KeyCode.P) && statusEffects.Count > 0)
		{
			statusEffects[0].Purge();
		}
	}

	public void RegisterListOperationsCallbacks(ICallable onListAdd, ICallable onListRemove, ICallable onSEStack)
	{
		this.onListAdd = onListAdd;
		this.onListRemove = onListRemove;
		this.onSEStack = onSEStack;
	}

	/// <summary>
	/// The match is by ID. A duplicate can be both stacked and refreshed; either way the incoming
	/// object is destroyed and only the existing effect stays in the list.
	/// </summary>
	public void OnStatusEffectReceive(StatusEffect newSE)
	{
		StatusEffect statusEffect = HasStatusEffectByID(newSE.GetID());
		if (statusEffect)
		{
			Debugger.instance.Log(gameObject, "Double SE");
			if (statusEffect.stackable)
			{
				statusEffect.Stack();
				// The callback receives the incoming effect, which is destroyed a few lines below.
				onSEStack.Call(new object[] { newSE });
			}
			if (statusEffect.refreshable)
			{
				statusEffect.Refresh();
			}
			Destroy(newSE.gameObject);
		}
		else
		{
			StartCoroutine(AddStatusEffect(newSE));
		}
	}

	/// <summary>
	/// While locked, the coroutine waits one frame, then starts a fresh copy of itself and ends, so
	/// it retries every frame until unlocked. Only the first entry with a matching ID is removed;
	/// if none matches, nothing is reapplied.
	/// </summary>
	public IEnumerator RemoveStatusEffect(StatusEffect deadSE)
	{
		if (locked)
		{
			yield return null;
			StartCoroutine(RemoveStatusEffect(deadSE));
			yield break;
		}
		locked = true;
		bool reapplyEN = false;
		bool reapplyEB = false;
		for (int i = 0; i < statusEffects.Count; i++)
		{
			if (statusEffects[i].GetID() == deadSE.GetID())
			{
				Debugger.instance.Log(gameObject, "Removed " + deadSE);
				onListRemove.Call(new object[] { deadSE });
				// Both flags are read before the effect is detached and dropped, and they decide
				// which reapply passes run afterwards.
				reapplyEN = statusEffects[i].hasValidTemporaryENs;
				reapplyEB = statusEffects[i].hasValidEBs;
				statusEffects[i].OnRemoveFromManager();
				statusEffects.RemoveAt(i);
				break;
			}
		}
		locked = false;
		if (reapplyEN)
		{
			ReapplyTemporaryEffectsNumber();
		}
		if (reapplyEB)
		{
			ReapplyTemporaryEffectsBoolean();
		}
	}

	public UnitAttributes GetUnitAttributes()
	{
		return unitAttr;
	}

	/// <summary>
	/// The list change and the callback happen under the lock. SetManager and OnEntry run after
	/// unlocking, so list operations that OnEntry starts are not deferred.
	/// </summary>
	private IEnumerator AddStatusEffect(StatusEffect newSE)
	{
		if (locked)
		{
			yield return null;
			StartCoroutine(AddStatusEffect(newSE));
			yield break;
		}
		locked = true;
		Debugger.instance.Log(gameObject, "Added " + newSE);
		statusEffects.Add(newSE);
		onListAdd.Call(new object[] { newSE });
		locked = false;
		newSE.SetManager(this);
		newSE.OnEntry();
	}

	public void ReapplyTemporaryEffects()
	{
		ReapplyTemporaryEffectsNumber();
		ReapplyTemporaryEffectsBoolean();
	}

	/// <summary>
	/// One pass per AttrNumberType index. Example: a valid temporary TICK effect on MOVESPEED plus
	/// a permanent one gives a one-item list for MOVESPEED; HEALTH gets an empty list, which lets
	/// UnitAttributes reset it.
	/// </summary>
	public void ReapplyTemporaryEffectsNumber()
	{
		Debugger.instance.Log(gameObject, "Reapply Numbers");
		List<EffectNumber> allEffectsNumber = new List<EffectNumber>();
		foreach (StatusEffect statusEffect in statusEffects)
		{
			foreach (EffectNumber effect in statusEffect.GetEffectsNumber())
			{
				allEffectsNumber.Add(effect);
			}
		}
		List<EffectNumber> effectsNumber = new List<EffectNumber>();
		// The loop casts indices to the enum, so it relies on the members being numbered 0, 1, …
		// with no gaps.
		for (int i = 0; i < Enum.GetValues(typeof(AttrNumberType)).Length; i++)
		{
			foreach (EffectNumber effect in allEffectsNumber)
			{
				if ((int)effect.targetAttr == i && !effect.permanent && effect.mode != ApplyMode.LEAVE && effect.valid)
				{
					effectsNumber.Add(effect);
				}
			}
			unitAttr.RecalculateAttrNumber((AttrNumberType)i, effectsNumber);
			// The same list object is reused for each attribute, so the callee must not keep a
			// reference to it after the call.
			effectsNumber.Clear();
		}
	}

	public void ReapplyTemporaryEffectsBoolean()
	{
		Debugger.instance.Log(gameObject, "Reapply Booleans");
		List<EffectBoolean> allEffectsBoolean = new List<EffectBoolean>();
		foreach (StatusEffect statusEffect in statusEffects)
		{
			foreach (EffectBoolean effect in statusEffect.GetEffectsBoolean())
			{
				allEffectsBoolean.Add(effect);
			}
		}
		List<EffectBoolean> effectsBoolean = new List<EffectBoolean>();
		for (int i = 0; i < Enum.GetValues(typeof(AttrBooleanType)).Length; i++)
		{
			// Unlike the number pass, boolean effects are filtered only by target, not by
			// permanence, mode or validity.
			foreach (EffectBoolean effect in allEffectsBoolean)
			{
				if ((int)effect.targetAttr == i)
				{
					effectsBoolean.Add(effect);
				}
			}
			unitAttr.RecalculateAttrBoolean((AttrBooleanType)i, effectsBoolean);
			effectsBoolean.Clear();
		}
	}

	/// <summary>
	/// Returns the first effect with the ID, or null. The caller tests the result through Unity's
	/// object-to-bool conversion, which also treats a destroyed object as absent.
	/// </summary>
	private StatusEffect HasStatusEffectByID(int id)
	{
		foreach (StatusEffect statusEffect in statusEffects)
		{
			if (statusEffect.GetID() == id)
			{
				return statusEffect;
			}
		}
		return null;
	}
}
