/*
 * Holds the unit's number and boolean attributes and copies their current values into the public
 * fields health, moveSpeed and stun. Start resets each attribute and copies its value.
 * Recalculation requests from StatusEffectsManager then either rebuild an attribute from the given
 * effects or reset it to base, and copy the value again. Each copy of the stun value notifies
 * Unit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Unit))]
[RequireComponent(typeof(StatusEffectsManager))]
public class UnitAttributes : MonoBehaviour
{
	public List<AttrNumber> numbers;

	public List<AttrBoolean> booleans;

	[Header("Primitives")]
	public double health;

	public double moveSpeed;

	public bool stun;

	private Unit unit;

	/// <summary>
	/// `unit` is fetched before the boolean loop, because copying the stun value calls unit.OnStun.
	/// </summary>
	public void Start()
	{
		unit = (Unit)GetComponent(typeof(Unit));
		foreach (AttrNumber number in numbers)
		{
			number.Reset();
			UpdatePrimitiveNumber(number);
		}
		foreach (AttrBoolean boolean in booleans)
		{
			boolean.Reset();
			UpdatePrimitiveBoolean(boolean);
		}
	}

	/// <summary>
	/// Returns the first attribute of the type, or null; later duplicates of that type are never
	/// reached.
	/// </summary>
	private AttrNumber GetAttrNumber(AttrNumberType targetType)
	{
		foreach (AttrNumber number in numbers)
		{
			if (number.type == targetType)
			{
				return number;
			}
		}
		return null;
	}

	private AttrBoolean GetAttrBoolean(AttrBooleanType targetType)
	{
		foreach (AttrBoolean boolean in booleans)
		{
			if (boolean.type == targetType)
			{
				return boolean;
			}
		}
		return null;
	}

	public void RecalculateAttrNumber(AttrNumberType type, List<EffectNumber> effectsNumber)
	{
		AttrNumber attrNumber = GetAttrNumber(type);
		// An attribute already at base with no effects is left alone. Example: stun at base and an
		// empty list means nothing happens and OnStun is not called. A modified attribute with an
		// empty list is reset.
		if (attrNumber != null && (!attrNumber.IsBaseValue() || effectsNumber.Count != 0))
		{
			if (effectsNumber.Count > 0)
			{
				attrNumber.Recalculate(effectsNumber);
			}
			else
			{
				attrNumber.Reset();
			}
			UpdatePrimitiveNumber(attrNumber);
		}
	}

	public void RecalculateAttrBoolean(AttrBooleanType type, List<EffectBoolean> effectsBoolean)
	{
		AttrBoolean attrBoolean = GetAttrBoolean(type);
		if (attrBoolean != null && (!attrBoolean.IsBaseValue() || effectsBoolean.Count != 0))
		{
			if (effectsBoolean.Count > 0)
			{
				attrBoolean.Recalculate(effectsBoolean);
			}
			else
			{
				attrBoolean.Reset();
			}
			UpdatePrimitiveBoolean(attrBoolean);
		}
	}

	public void ModifyNumberPermanently(EffectNumber effect)
	{
		AttrNumber attrNumber = GetAttrNumber(effect.targetAttr);
		if (attrNumber != null)
		{
			attrNumber.ModifyPermanently(effect);
		}
	}

	private void UpdatePrimitiveNumber(AttrNumber attr)
	{
		// A type without a case leaves every primitive field unchanged.
		switch (attr.type)
		{
		case AttrNumberType.HEALTH:
			health = attr.GetCurrentValue();
			break;
		case AttrNumberType.MOVESPEED:
			moveSpeed = attr.GetCurrentValue();
			break;
		}
	}

	private void UpdatePrimitiveBoolean(AttrBoolean attr)
	{
		if (attr.type == AttrBooleanType.STUN)
		{
			stun = attr.GetCurrentValue();
			// OnStun fires on every copy, even when the stun value has not changed.
			unit.OnStun(stun);
		}
	}
}
