using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ICallable = Boo.Lang.ICallable;

[Serializable]
[RequireComponent(typeof(UnitAttributes))]
public class StatusEffectsManager : MonoBehaviour
{
	public List<StatusEffect> statusEffects;

	private UnitAttributes unitAttr;

	/// <summary>
	/// Set while statusEffects is being iterated or changed, so add and remove wait a frame instead
	/// of modifying the list during the Update loop.
	/// </summary>
	private bool @lock;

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
		if (!@lock)
		{
			@lock = true;
			foreach (StatusEffect statusEffect in statusEffects)
			{
				statusEffect.OnFrame();
			}
			@lock = false;
		}
		if (Input.GetKeyDown(KeyCode.P) && statusEffects.Count > 0)
		{
			statusEffects[0].Purge();
		}
	}

	/// <summary>
	/// All three callbacks are called without a null check, so they must be registered before any
	/// effect is added, removed or stacked.
	/// </summary>
	public void RegisterListOperationsCallbacks(ICallable onListAdd, ICallable onListRemove, ICallable onSEStack)
	{
		this.onListAdd = onListAdd;
		this.onListRemove = onListRemove;
		this.onSEStack = onSEStack;
	}

	public void OnStatusEffectReceive(StatusEffect newSE)
	{
		// Duplicates are detected by ID only, so two different effect objects with the same ID
		// count as one.
		StatusEffect statusEffect = HasStatusEffectByID(newSE.GetID());
		if ((bool)statusEffect)
		{
			Debugger.instance.Log(base.gameObject, "Double SE");
			if (statusEffect.stackable)
			{
				statusEffect.Stack();
				onSEStack.Call(new object[] { newSE });
			}
			if (statusEffect.refreshable)
			{
				statusEffect.Refresh();
			}
			// The incoming duplicate is destroyed whether or not it stacked or refreshed; only the
			// existing instance stays in the list.
			UnityEngine.Object.Destroy(newSE.gameObject);
		}
		else
		{
			StartCoroutine(AddStatusEffect(newSE));
		}
	}

	public IEnumerator RemoveStatusEffect(StatusEffect deadSE)
	{
		// While locked, this waits one frame and starts a fresh coroutine, retrying until the lock
		// is free.
		if (@lock)
		{
			yield return null;
			StartCoroutine(RemoveStatusEffect(deadSE));
			yield break;
		}
		@lock = true;
		bool reapplyEN = false;
		bool reapplyEB = false;
		for (int i = 0; i < statusEffects.Count; i++)
		{
			if (statusEffects[i].GetID() == deadSE.GetID())
			{
				Debugger.instance.Log(base.gameObject, (object)("Removed " + (object)deadSE));
				onListRemove.Call(new object[] { deadSE });
				reapplyEN = statusEffects[i].hasValidTemporaryENs;
				reapplyEB = statusEffects[i].hasValidEBs;
				statusEffects[i].OnRemoveFromManager();
				statusEffects.RemoveAt(i);
				break;
			}
		}
		// The lock is released before reapplying, because reapplying reads the list again.
		@lock = false;
		if (reapplyEN)
		{
			// Only attribute kinds the removed effect touched are recalculated, so the others keep
			// their values.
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

	private IEnumerator AddStatusEffect(StatusEffect newSE)
	{
		if (@lock)
		{
			yield return null;
			StartCoroutine(AddStatusEffect(newSE));
			yield break;
		}
		@lock = true;
		Debugger.instance.Log(base.gameObject, (object)("Added " + (object)newSE));
		statusEffects.Add(newSE);
		onListAdd.Call(new object[] { newSE });
		@lock = false;
		// SetManager and OnEntry run after the lock is released, so the effect is already in the
		// list when it starts.
		newSE.SetManager(this);
		newSE.OnEntry();
	}

	public void ReapplyTemporaryEffects()
	{
		ReapplyTemporaryEffectsNumber();
		ReapplyTemporaryEffectsBoolean();
	}

	public void ReapplyTemporaryEffectsNumber()
	{
		Debugger.instance.Log(base.gameObject, "Reapply Numbers");
		List<EffectNumber> list = new List<EffectNumber>();
		foreach (StatusEffect statusEffect in statusEffects)
		{
			foreach (EffectNumber item in statusEffect.GetEffectsNumber())
			{
				list.Add(item);
			}
		}
		List<EffectNumber> list2 = new List<EffectNumber>();
		// Loops over every enum index, so each attribute type is recalculated, including those
		// with no effects, which lets them reset to base.
		for (int i = 0; i < Enum.GetValues(typeof(AttrNumberType)).Length; i++)
		{
			foreach (EffectNumber item2 in list)
			{
				// Permanent, LEAVE-mode and invalid effects are left out; only live temporary
				// modifiers feed the recalculation.
				if ((int)item2.targetAttr == i && !item2.permanent && item2.mode != ApplyMode.LEAVE && item2.valid)
				{
					list2.Add(item2);
				}
			}
			unitAttr.RecalculateAttrNumber((AttrNumberType)i, list2);
			list2.Clear();
		}
	}

	public void ReapplyTemporaryEffectsBoolean()
	{
		Debugger.instance.Log(base.gameObject, "Reapply Booleans");
		List<EffectBoolean> list = new List<EffectBoolean>();
		foreach (StatusEffect statusEffect in statusEffects)
		{
			foreach (EffectBoolean item in statusEffect.GetEffectsBoolean())
			{
				list.Add(item);
			}
		}
		List<EffectBoolean> list2 = new List<EffectBoolean>();
		for (int i = 0; i < Enum.GetValues(typeof(AttrBooleanType)).Length; i++)
		{
			foreach (EffectBoolean item2 in list)
			{
				if ((int)item2.targetAttr == i)
				{
					list2.Add(item2);
				}
			}
			unitAttr.RecalculateAttrBoolean((AttrBooleanType)i, list2);
			list2.Clear();
		}
	}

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

	public void Main()
	{
	}
}
