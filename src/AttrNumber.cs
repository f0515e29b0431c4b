using System;
using System.Collections.Generic;

[Serializable]
public class AttrNumber
{
	public AttrNumberType type;

	public double baseValue;

	private double currentValue;

	public void Reset()
	{
		currentValue = baseValue;
	}

	public bool IsBaseValue()
	{
		return currentValue == baseValue;
	}

	public double GetCurrentValue()
	{
		return currentValue;
	}

	public void Recalculate(List<EffectNumber> effectsNumber)
	{
		// Starts from base and applies each effect's current value in list order.
		currentValue = baseValue;
		foreach (EffectNumber effect in effectsNumber)
		{
			if (effect.type == EffectNumberType.SUM)
			{
				currentValue += effect.GetCurrentValue();
			}
			else
			{
				currentValue *= effect.GetCurrentValue();
			}
		}
	}

	public void ModifyPermanently(EffectNumber effect)
	{
		// Only the base value changes; the manager's reapply that follows brings the current value
		// along.
		if (effect.type == EffectNumberType.SUM)
		{
			baseValue += effect.GetCurrentValue();
		}
		else
		{
			baseValue *= effect.GetCurrentValue();
		}
	}
}
