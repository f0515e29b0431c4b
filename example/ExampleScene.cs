using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene that the inspector would hold: the Debugger, the database with its templates and one
/// unit. The example and the tests both load it from here.
/// </summary>
public static class ExampleScene
{
	// Length of one frame of the player, in seconds; a power of two, so frame times add up exactly.
	public const float FrameLength = 0.125f;

	// Builds the scene, runs its first frame so every component is awake and started, and returns the
	// unit.
	public static GameObject Load()
	{
		new GameObject("Debugger").AddComponent<Debugger>();
		GameObject database = new GameObject("StatusEffectDatabase");
		database.AddComponent<StatusEffectDatabase>();

		// Permanent tick damage, 2 seconds apart; each stack makes the ticks hurt more.
		StatusEffect poison = Template(database, "Poison", 1, StatusEffectDurationType.OVERTIME, 6);
		poison.useTicks = true;
		poison.totalTicks = 4;
		poison.stackable = true;
		poison.stackIncrease = 1;
		poison.maxStacks = 3;
		Number(poison, ApplyMode.TICK, AttrNumberType.HEALTH, EffectNumberType.SUM, true, -5).valueIncrease = -5;

		StatusEffect slow = Template(database, "Slow", 2, StatusEffectDurationType.OVERTIME, 4);
		slow.refreshable = true;
		Number(slow, ApplyMode.ENTRY, AttrNumberType.MOVESPEED, EffectNumberType.MULTIPLY, false, 0.5);

		StatusEffect stun = Template(database, "Stun", 3, StatusEffectDurationType.OVERTIME, 2);
		EffectBoolean stunned = stun.gameObject.AddComponent<EffectBoolean>();
		stunned.targetAttr = AttrBooleanType.STUN;
		stunned.value = true;
		stun.myEffects.Add(stunned);

		StatusEffect heal = Template(database, "Heal", 4, StatusEffectDurationType.INSTANT, 0);
		Number(heal, ApplyMode.ENTRY, AttrNumberType.HEALTH, EffectNumberType.SUM, true, 20);

		// Stays until purged.
		StatusEffect curse = Template(database, "Curse", 5, StatusEffectDurationType.PERMANENT, 0);
		Number(curse, ApplyMode.ENTRY, AttrNumberType.MOVESPEED, EffectNumberType.SUM, false, -2);

		// Slows more at each tick, and burns once when it leaves.
		StatusEffect frost = Template(database, "Frost", 6, StatusEffectDurationType.OVERTIME, 4);
		frost.useTicks = true;
		frost.totalTicks = 3;
		Number(frost, ApplyMode.TICK, AttrNumberType.MOVESPEED, EffectNumberType.SUM, false, -1).valueIncrease = -1;
		Number(frost, ApplyMode.LEAVE, AttrNumberType.HEALTH, EffectNumberType.SUM, true, -10);

		// Sends its child Weakness to the manager on entry.
		StatusEffect plague = Template(database, "Plague", 7, StatusEffectDurationType.OVERTIME, 5);
		StatusEffect weakness = Template(plague.gameObject, "Weakness", 8, StatusEffectDurationType.OVERTIME, 3);
		weakness.isChild = true;
		weakness.mode = ApplyMode.ENTRY;
		Number(weakness, ApplyMode.ENTRY, AttrNumberType.HEALTH, EffectNumberType.MULTIPLY, false, 0.5);
		plague.myEffects.Add(weakness);

		GameObject unit = new GameObject("Unit");
		unit.AddComponent<Unit>();
		UnitAttributes attributes = unit.AddComponent<UnitAttributes>();
		attributes.numbers = new List<AttrNumber>
		{
			new AttrNumber { type = AttrNumberType.HEALTH, baseValue = 100 },
			new AttrNumber { type = AttrNumberType.MOVESPEED, baseValue = 6 }
		};
		attributes.booleans = new List<AttrBoolean> { new AttrBoolean { type = AttrBooleanType.STUN } };
		StatusEffectsManager manager = unit.AddComponent<StatusEffectsManager>();
		manager.RegisterListOperationsCallbacks(new HudCallback("added"), new HudCallback("removed"), new HudCallback("stacked"));

		PlayerLoop.RunFrame(0);
		return unit;
	}

	// Runs frames of FrameLength for that many seconds.
	public static void Wait(float seconds)
	{
		for (int frame = 0; frame < Math.Round(seconds / FrameLength); frame++)
		{
			PlayerLoop.RunFrame(FrameLength);
		}
	}

	private static StatusEffect Template(GameObject parent, string name, int id, StatusEffectDurationType durationType, float duration)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.SetParent(parent.transform);
		StatusEffect effect = gameObject.AddComponent<StatusEffect>();
		effect.SetID(id);
		effect.durationType = durationType;
		effect.duration = duration;
		return effect;
	}

	private static EffectNumber Number(StatusEffect effect, ApplyMode mode, AttrNumberType targetAttr, EffectNumberType type, bool permanent, double value)
	{
		EffectNumber number = effect.gameObject.AddComponent<EffectNumber>();
		number.mode = mode;
		number.targetAttr = targetAttr;
		number.type = type;
		number.permanent = permanent;
		number.value = value;
		effect.myEffects.Add(number);
		return number;
	}
}
