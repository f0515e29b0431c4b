using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Status effect built from nested effects. Awake validates children and caches the lists and flags
/// that OnEntry, Tick and Stack rely on, so they reflect the setup only as it was at Awake.
/// </summary>
[System.Serializable]
public class StatusEffect : Effect 
{
	public List<Effect> myEffects;
	
	public StatusEffectDurationType durationType;
	public Sprite icon;
	public Color color;
	public bool isChild;
	public bool showHUD;
	public bool canDestroy;
	
	public float duration;
	public float timerDuration;
	private bool expired;
	
	public bool useTicks;
	[Range(3,10)] public int totalTicks;
	[Range(0.1f,5)] public float delayInSecs;
	private float timerTick;
	private int ticksDone;
	
	public bool refreshable;
	public bool stackable;
	public int stackIncrease;
	public int currentStacks;
	public int maxStacks;
	
	private List<EffectNumber> permanentENs;
	private List<EffectNumber> temporaryENs;
	public bool hasPermanentENs;
	public bool hasValidTemporaryENs;
	public bool hasValidEBs;
	public bool hasValidSEs;
	
	private StatusEffectsManager manager;
	
	public object reappliedTemporaryEN;
	
	public StatusEffect()
	{
		myEffects = new List<Effect>();
	}
	
	public override void Awake () 
	{
		currentStacks = 1;
		// Child effects belong to their parent and are only destroyable once FreeChildren releases
		// them.
		canDestroy = !this.isChild;
		
		//calculates tick delay in case it is being used
		if(useTicks && !IsPermanent())
			this.CalculateTickDelay();
		
		
		//validates part of effects and theirs modes
		//it avoids errors and wrong effects
		this.ValidateEffectsNumber();
		this.ValidateEffectsBoolean();
		this.ValidateStatusEffects();
		
		this.InitializeLists();
		this.InitializeBooleans();
	}
	
	private void InitializeLists()
	{
		//important optimization
		//fills the lists for static functions
		this.permanentENs = this.GetPermanentEffectsNumber();
		this.temporaryENs = this.GetTemporaryEffectsNumber();
	}
	
	private void InitializeBooleans()
	{
		//important optimization
		//populates the static booleans in case of the SE contains any ones to control the code
		
		this.hasPermanentENs = this.permanentENs.Count > 0;
		
		// Both tests are needed: temporary ENs can exist while every one of them was invalidated
		// by the checks above.
		this.hasValidTemporaryENs =  
			this.temporaryENs.Count > 0 && 
			this.GetValidCountTemporaryEffectsNumber() > 0;
		
		this.hasValidEBs = this.GetValidCountEffectsBoolean() > 0;
		
		this.hasValidSEs = this.GetValidCountStatusEffects() > 0;
	}
	
	private void ValidateEffectsNumber()
	{
		//validates EN
		
		foreach(EffectNumber effect in this.GetEffectsNumber())
		{
			//bad gambiarra since the base behaviour of selected EN is invalid
			effect.Validate(true);
			
			//check if the mode selected require Tick
			if(effect.mode == ApplyMode.TICK && !this.useTicks)
				effect.Validate(false);
			
			//in case the SE is Instant force to invalid every Temporary EN
			if(this.IsInstant() && !effect.permanent)
				effect.Validate(false);
			
			//in case the SE is Permanent does not use leave mode attached to EN
			if(this.IsPermanent() && effect.mode == ApplyMode.LEAVE)
				effect.Validate(false);
		}
	}
	
	private void ValidateEffectsBoolean()
	{
		//validates EB
		
		foreach(EffectBoolean effect in this.GetEffectsBoolean())
		{
			effect.Validate(true);
			
			//in case the SE is Instant force to invalid
			if(this.IsInstant())
				effect.Validate(false);
			
			//EB only use entry its behaviour should not has been ticked neither left
			if(effect.mode == ApplyMode.TICK)
				effect.Validate(false);
			
			if(effect.mode == ApplyMode.LEAVE)
				effect.Validate(false);
		}
	}
	
	private void ValidateStatusEffects()
	{
		//validates SE child
		
		foreach(StatusEffect effect in this.GetStatusEffects())
		{
			//bad gambiarra since the base behaviour of selected SE is invalid
			effect.Validate(true);
			
			// Reads the child's flags, which are only set by the child's own Awake; until then
			// both are false and the child is invalidated.
			if(!effect.hasValidTemporaryENs && !effect.hasValidEBs)
			{
				effect.Validate(false);	
			}
		}
	}
	
	/// <summary>
	/// Spreads the ticks so the first lands on entry and the last at the end of the duration, e.g.
	/// duration 6 with 4 ticks gives 6/3 = 2 seconds apart.
	/// </summary>
	private void CalculateTickDelay()
	{
		//in case the total ticks is major then 2, then calculate it
		if(this.totalTicks >= 3)
			this.delayInSecs = this.duration / (this.totalTicks-1);
		else
			this.delayInSecs = this.duration;
	}
	
	public override void OnEntry () 
	{
		//in case some EN was found in PERMANENT class from SE, apply
		if(this.hasPermanentENs)
			this.ApplyPermanentEffectsNumber(ApplyMode.ENTRY);
				
		//in case some SE was found apply
		if(this.hasValidSEs)
			this.SendStatusEffectsToManager(ApplyMode.ENTRY);
			
		//applies EN in case it was not presented when permanent EN was applied
		if(this.hasValidTemporaryENs && !Boo.Lang.Runtime.RuntimeServices.ToBool(this.reappliedTemporaryEN))
			this.manager.ReapplyTemporaryEffectsNumber();
		
		//in case some EB was found apply
		if(this.hasValidEBs)
			this.manager.ReapplyTemporaryEffectsBoolean();
		
		//in case it uses Ticks, apply tick when enters
		if(this.useTicks)
			this.Tick();
		
		// Instant effects run their entry once and leave at once, so OnLeave and removal follow in
		// the same call.
		if(this.IsInstant())
			this.Expire();
	}
	
	public override void OnLeave () 
	{
		if(this.hasPermanentENs)
			this.ApplyPermanentEffectsNumber(ApplyMode.LEAVE);
		
		if(this.hasValidSEs)
			this.SendStatusEffectsToManager(ApplyMode.LEAVE);
		
		//in case it uses Ticks, apply tick when leaves
		if(this.useTicks)
			this.Tick();
		
		//removes SE from manager
		this.RemoveFromManager();
	}
	
	public override void OnFrame () 
	{
		// Clears the once-per-frame reapply marker before any tick or expiry of this frame checks
		// it.
		this.reappliedTemporaryEN = false;
		
		//if it is not permanent and not expired it checks timer per frame for duration
		if(this.IsOverTime() && !this.expired)
		{
			this.timerDuration += Time.deltaTime;
		
			// Strictly greater than, so expiry lands on the first frame after the duration has
			// fully passed.
			if(this.timerDuration > this.duration)
				this.Expire();
		}
		
		//if it is ticked it checks timer per frame for its delay
		if(this.useTicks) 
		if(this.ticksDone < this.totalTicks || this.IsPermanent()) 
		{
			this.timerTick += Time.deltaTime;
		
			if(this.timerTick > this.delayInSecs)
			{
				this.Tick();
				// Reset to zero instead of subtracting the delay, so leftover time in the frame is
				// dropped and ticks drift late.
				this.timerTick = 0;
			}
		}
	}
	
	public override void Tick () 
	{
		// Counted before applying, so the check below sees the tick just made; the last tick does
		// not reapply temporary ENs.
		this.ticksDone += 1;
		
		if(this.hasPermanentENs)
			this.ApplyPermanentEffectsNumber(ApplyMode.TICK);
		
		if(this.hasValidSEs)
			this.SendStatusEffectsToManager(ApplyMode.TICK);
		
		if(this.hasValidTemporaryENs)
		if(this.ticksDone < this.totalTicks || this.IsPermanent())
		if(!Boo.Lang.Runtime.RuntimeServices.ToBool(this.reappliedTemporaryEN))
			this.manager.ReapplyTemporaryEffectsNumber();
		
		// Tick-mode temporary ENs grow after every tick, so each later reapply uses the larger
		// value.
		this.IncreaseTemporaryTickEffectsNumber();
	}
	
	public override void Stack () 
	{
		//some little verification to avoid super high stack
		int tempCurrentStacks = this.currentStacks;
	
		this.currentStacks += this.stackIncrease;

		// Clamp before comparing, so a stack already at maxStacks changes nothing below.
		if(this.currentStacks > this.maxStacks)
			this.currentStacks = this.maxStacks;
		
		//in case the SE was stacked actually (aka is able to stack) apply the stacking on EN classes
		if(this.currentStacks - tempCurrentStacks > 0)
		{
			this.StackEffectsNumber();
			
			//PERMANENT EN will also need to be re-applied to keep track on values
			if(this.hasPermanentENs)
				this.ApplyPermanentEffectsNumber(ApplyMode.ENTRY);
			
			//re-apply all temporary EN
			if(this.hasValidTemporaryENs)
				this.manager.ReapplyTemporaryEffects();
		}
	}
	
	public override void Refresh () 
	{
		// Restarts duration, tick count and grown tick values, then runs entry again as if newly
		// applied.
		this.timerDuration = 0;
		this.ticksDone = 0;
		this.timerTick = 0;
		this.ResetTemporaryTickEffectsNumber();
		
		this.OnEntry();
	}
	
	public override void Expire () 
	{
		this.expired = true;
		this.OnLeave();
	}
	
	public override void Purge () 
	{
		this.RemoveFromManager();
	}
	
	public override void SetManager (StatusEffectsManager manager) 
	{
		this.manager = manager;
	}
	
	private bool IsInList(AttrNumberType target, List<AttrNumberType> types)
	{
		foreach(AttrNumberType type in types)
		if(type == target)
			return true;
		return false;
	}
	
	private bool ApplyPermanentEffectsNumber(ApplyMode mode)
	{
		bool valid = false;
		
		//checks all effects number and check which ones needs to be applied by UnitAttributes
		foreach(EffectNumber effect in this.permanentENs)
		if(effect.mode == mode)
		{
			this.manager.GetUnitAttributes().ModifyNumberPermanently(effect);
			
			// Becomes true once any permanent EN of this mode is applied; that triggers the one
			// reapply below.
			if(!valid) valid = true;
		}
		
		if(valid)
		{
			Debugger.instance.Log(
				this.gameObject, 
				"Perma EN! " + mode.ToString()
			);
			
			//when a permanent EN modify again someone somewhere
			//is important to apply all temporary EN again
			this.manager.ReapplyTemporaryEffectsNumber();
			
			//store in the SE that the reapply temporary EN has been executed
			//to have control when to execute.
			this.reappliedTemporaryEN = true;
		}
		
		return valid;
	}
	
	private void SendStatusEffectsToManager(ApplyMode mode)
	{
		//checks all StatusEffect child
		foreach(StatusEffect se in GetStatusEffects())
		if(se.mode == mode)
		{
			this.manager.OnStatusEffectReceive(se);
		}
	}
	
	private void IncreaseTemporaryTickEffectsNumber()
	{
		//checks all effects number to store if there is any with Tick
		foreach(EffectNumber effect in this.GetEffectsNumber())
		if(effect.mode == ApplyMode.TICK && !effect.permanent)
		{
			effect.IncreaseValue();
		}
	}
	
	private void ResetTemporaryTickEffectsNumber()
	{
		//checks all effects number to store if there is any with Tick
		foreach(EffectNumber effect in this.GetEffectsNumber())
		if(effect.mode == ApplyMode.TICK && !effect.permanent)
		{
			effect.Reset();
		}
	}
	
	private bool StackEffectsNumber()
	{
		//stacks every effect number according to its mode
		foreach(EffectNumber effect in this.GetEffectsNumber())
		{
			if(effect.mode == ApplyMode.ENTRY)
			{
				if(!effect.permanent)
					effect.StackForTemporary();
			}
			else if(effect.mode == ApplyMode.TICK)
			{
				if(effect.permanent)
					effect.IncreaseValue();
				else
					effect.StackForTemporary();
			}
		}

		// Always returns false; Stack ignores the result.
		return false;
	}
	
	private void RemoveFromManager()
	{
		// Removal runs as a coroutine on the manager, so OnRemoveFromManager and destruction may
		// happen after this call returns.
		this.StartCoroutine(manager.RemoveStatusEffect(this));
		
		this.FreeChildren();
	}
	
	private void FreeChildren()
	{
		//checks all SE Childs
		foreach(StatusEffect se in GetStatusEffects())
		{
			// Reparented to this effect's parent so the children survive when this object is
			// destroyed.
			se.transform.SetParent(this.transform.parent);
			se.canDestroy = true;
		}
	}
	
	public override bool IsInstant()
	{
		return this.durationType == StatusEffectDurationType.INSTANT;
	}
	
	public override bool IsPermanent()
	{
		return this.durationType == StatusEffectDurationType.PERMANENT;
	}
	
	public override bool IsOverTime()
	{
		return this.durationType == StatusEffectDurationType.OVERTIME;
	}
	
	public override bool IsEqual (StatusEffect otherSE)
	{
		bool equal = this.GetID() == otherSE.GetID();
		
		// Matching ID alone is not enough; only the same instance counts as equal, so two copies
		// of one template differ.
		if(equal)
			equal = this.GetInstanceID() == otherSE.GetInstanceID();
		
		return equal;
	}
	
	public override void OnRemoveFromManager () 
	{
		if(canDestroy)
			Destroy(this.gameObject);
	}
	
	public override List<EffectNumber> GetEffectsNumber()
	{
		List<EffectNumber> effects = new List<EffectNumber>();
		
		//checks all effects to store the EN ones
		foreach(Effect effect in this.myEffects)
		{
			EffectNumber tempEN = effect as EffectNumber;
			
			// Uses Unity's object truth test, so destroyed entries are skipped like nulls.
			if(tempEN)
				effects.Add(tempEN);
		}
		
		return effects;
	}
	
	public override List<EffectBoolean> GetEffectsBoolean()
	{
		List<EffectBoolean> effects = new List<EffectBoolean>();
		
		//checks all effects to store the EB ones
		foreach(Effect effect in this.myEffects)
		{
			EffectBoolean tempEB = effect as EffectBoolean;
			
			if(tempEB)
				effects.Add(tempEB);
		}
		
		return effects;
	}
	
	public override List<StatusEffect> GetStatusEffects()
	{
		List<StatusEffect> effects = new List<StatusEffect>();
		
		//checks all effects to store the SE childs
		foreach(Effect effect in this.myEffects)
		{
			StatusEffect tempSE = effect as StatusEffect;
			
			if(tempSE)
				effects.Add(tempSE);
		}
		
		return effects;
	}
	
	public override List<AttrNumberType> GetUniqueAttrsNumberType()
	{
		//returns all unique types of EN over the SE
		List<AttrNumberType> targets = new List<AttrNumberType>();
		
		//checks all effects number to store if there is any equal ones,
		//so, does not allow uniques types
		foreach(EffectNumber effect in this.GetEffectsNumber())
		{
			// Keeps first-seen order and drops repeats; a linear scan fits the small lists per
			// effect.
			if(!this.IsInList(effect.targetAttr, targets))
				targets.Add(effect.targetAttr);
		}
		
		return targets;
	}
	
	public override List<EffectNumber> GetPermanentEffectsNumber()
	{
		List<EffectNumber> permanents = new List<EffectNumber>();
		
		//checks all effects number to store if there is any with type Permanent
		foreach(EffectNumber effect in GetEffectsNumber())
		if(effect.permanent)
			permanents.Add(effect);
			
		return permanents;
	}
	
	public override List<EffectNumber> GetTemporaryEffectsNumber()
	{
		List<EffectNumber> temporaries = new List<EffectNumber>();
		
		//checks all effects number to store in case it is not Permanent
		foreach(EffectNumber effect in GetEffectsNumber())
		if(!effect.permanent)
			temporaries.Add(effect);
			
		return temporaries;
	}
	
	private int GetValidCountTemporaryEffectsNumber()
	{
		int validTemporaryEN = 0;
		
		//checks all EN and store valid ones and not Permanent
		foreach(EffectNumber temporaryEN in this.GetEffectsNumber())
		if(temporaryEN.valid && !temporaryEN.permanent)
			validTemporaryEN++;
	
		return validTemporaryEN;
	}
	
	private int GetValidCountEffectsBoolean()
	{
		int validEB = 0;
		
		//checks all EB to store valid ones
		foreach(EffectBoolean eb in this.GetEffectsBoolean())
		{
			if(eb.valid)
				validEB++;
		}
	
		return validEB;
	}
	
	private int GetValidCountStatusEffects()
	{
		int validSE = 0;
		
		//checks all SE childs to store valid ones
		foreach(StatusEffect se in this.GetStatusEffects())
		{
			if(se.valid)
				validSE++;
		}
	
		return validSE;
	}
}
