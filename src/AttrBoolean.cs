using System;
using System.Collections.Generic;

[Serializable]
public class AttrBoolean
{
	public AttrBooleanType type;

	public bool baseValue;

	private bool currentValue;

	public void Reset()
	{
		currentValue = baseValue;
	}

	public bool IsBaseValue()
	{
		return currentValue == baseValue;
	}

	public bool GetCurrentValue()
	{
		return currentValue;
	}

	public void Recalculate(List<EffectBoolean> effectsBoolean)
	{
		// Starts from base and takes the value of any effect that sets the other one.
		currentValue = baseValue;
		foreach (EffectBoolean effect in effectsBoolean)
		{
			if (effect.value != baseValue)
			{
				currentValue = effect.value;
			}
		}
	}
}
