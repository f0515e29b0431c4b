/*
 * Checks single rules on fresh database copies: which effects Awake marks invalid, tick spacing,
 * list changes made during iteration, and the attribute arithmetic. The last test runs on objects
 * built without the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests : SceneTest
{
	[Fact]
	public void AwakeInvalidatesEffectsThatCannotApply()
	{
		StatusEffect frost = StatusEffectDatabase.instance.GetSE("Frost");
		frost.useTicks = false;
		// Without ticks, only Frost's tick number is invalid; once made permanent, its leave
		// number is invalid too.
		frost.Awake();
		Assert.False(frost.GetEffectsNumber()[0].valid);
		Assert.True(frost.GetEffectsNumber()[1].valid);
		frost.durationType = StatusEffectDurationType.PERMANENT;
		frost.Awake();
		Assert.False(frost.GetEffectsNumber()[1].valid);

		StatusEffect slow = StatusEffectDatabase.instance.GetSE("Slow");
		slow.durationType = StatusEffectDurationType.INSTANT;
		slow.Awake();
		Assert.False(slow.hasValidTemporaryENs);

		StatusEffect stun = StatusEffectDatabase.instance.GetSE("Stun");
		stun.GetEffectsBoolean()[0].mode = ApplyMode.LEAVE;
		stun.Awake();
		Assert.False(stun.hasValidEBs);

		StatusEffect plague = StatusEffectDatabase.instance.GetSE("Plague");
		plague.GetStatusEffects()[0].hasValidTemporaryENs = false;
		plague.Awake();
		Assert.False(plague.hasValidSEs);
	}

	[Fact]
	public void TicksAreSpreadOverTheDuration()
	{
		StatusEffect poison = StatusEffectDatabase.instance.GetSE("Poison");
		// Four ticks over 6 s are expected 2 s apart, and two ticks 6 s apart; both fit duration
		// divided by ticks minus one.
		Assert.Equal(2, poison.delayInSecs);
		poison.totalTicks = 2;
		poison.Awake();
		Assert.Equal(6, poison.delayInSecs);
	}

	[Fact]
	public void ListChangesWaitWhileTheListIsIterated()
	{
		StatusEffect plague = StatusEffectDatabase.instance.GetSE("Plague");
		StatusEffect weakness = plague.GetStatusEffects()[0];
		weakness.mode = ApplyMode.LEAVE;
		manager.OnStatusEffectReceive(plague);
		// Frames run until Plague's timer passes its duration. After the loop the list still holds
		// only Plague, and one frame later it holds only Weakness.
		while (plague.timerDuration <= plague.duration)
		{
			PlayerLoop.RunFrame(ExampleScene.FrameLength);
		}
		Assert.Equal(new[] { plague }, manager.statusEffects);
		PlayerLoop.RunFrame(ExampleScene.FrameLength);
		Assert.Equal(new[] { weakness }, manager.statusEffects);
	}

	[Fact]
	public void AttributesAtBaseAreSkippedAndOthersReset()
	{
		attributes.health = 1;
		attributes.RecalculateAttrNumber(AttrNumberType.HEALTH, new List<EffectNumber>());
		// Health, with no effect on it, is expected to keep the hand-set 1, while move speed
		// changed by Slow goes back to its base 6.
		Assert.Equal(1, attributes.health);
		Apply("Slow");
		attributes.RecalculateAttrNumber(AttrNumberType.MOVESPEED, new List<EffectNumber>());
		Assert.Equal(6, attributes.moveSpeed);
	}

	[Fact]
	public void NumbersSumAndMultiplyInListOrder()
	{
		EffectNumber sum = new EffectNumber { type = EffectNumberType.SUM, value = 2 };
		EffectNumber multiply = new EffectNumber { type = EffectNumberType.MULTIPLY, value = 3 };
		// Built with new, these never get Awake, so Reset sets each current value; one stack then
		// makes them 4 and 9.
		sum.Reset();
		multiply.Reset();
		sum.StackForTemporary();
		multiply.StackForTemporary();
		AttrNumber number = new AttrNumber { baseValue = 10 };
		number.Recalculate(new List<EffectNumber> { sum, multiply });
		Assert.Equal((10 + 4) * 9, number.GetCurrentValue());
		number.Recalculate(new List<EffectNumber> { multiply, sum });
		// (10 + 4) * 9 = 126, against 10 * 9 + 4 = 94.
		Assert.Equal(10 * 9 + 4, number.GetCurrentValue());
	}
}
