using UnityEngine;

/// <summary>
/// Changes a number attribute: a permanent one changes its base value for good, a temporary one is
/// a modifier recomputed on every reapply.
/// </summary>
[System.Serializable]
public class EffectNumber : Effect 
{
	public AttrNumberType targetAttr;
	public EffectNumberType type;
	public bool permanent;
	
	public double value;
	public double valueIncrease;
	
	private double currentValue;
	
	public override void Awake () 
	{
		//every copy starts from the value set on it
		this.Reset();
	}
	
	public double GetCurrentValue () 
	{
		return this.currentValue;
	}
	
	public void IncreaseValue () 
	{
		this.currentValue += this.valueIncrease;
	}
	
	public void StackForTemporary () 
	{
		//one more stack of the value set on it
		if(this.type == EffectNumberType.SUM)
			this.currentValue += this.value;
		else
			this.currentValue *= this.value;
	}
	
	public void Reset () 
	{
		this.currentValue = this.value;
	}
}
