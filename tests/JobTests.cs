/*
 * Each test starts from the loaded scene through SceneTest's manager, attributes, log and Apply,
 * and checks the unit's attributes, the manager's list and the printed log. Waits round to frames
 * of 0.125 s, so 4.3 s runs 34 frames, which is 4.25 s, just past a 4 s duration.
 */
using UnityEngine;
using Xunit;

// One test for each job of shared/JOBS.md, run on the example's scene.
public class JobTests : SceneTest
{
	[Fact]
	public void LookUpHandsOutCopiesOfTopLevelTemplates()
	{
		StatusEffectDatabase database = StatusEffectDatabase.instance;
		// The scene builds eight templates, but Weakness sits under Plague, so seven are expected.
		Assert.Equal(7, database.SEs.Count);
		Assert.DoesNotContain(database.SEs, template => template.name == "Weakness");
		StatusEffect template = database.SEs.Find(se => se.name == "Poison");
		StatusEffect poison = database.GetSE("Poison");
		Assert.NotSame(template, poison);
		// Instantiate copies the public id field, so the copy keeps its template's ID.
		Assert.Equal(template.GetID(), poison.GetID());
		Assert.Null(database.GetSE("Nothing"));
	}

	[Fact]
	public void ApplyAddsTheEffectAndRunsItsEntry()
	{
		StatusEffect slow = Apply("Slow");
		Assert.Equal(new[] { slow }, manager.statusEffects);
		// Instantiate adds (Clone) to the name, and Object.ToString appends the type.
		Assert.Contains("HUD: added Slow(Clone) (StatusEffect)", log.ToString());
		Assert.Equal(3, attributes.moveSpeed);
	}

	[Fact]
	public void TemporaryEffectsAreRecalculatedFromBase()
	{
		Apply("Slow");
		Apply("Curse");
		// 6 * 0.5 - 2 = 1. After Slow leaves, 6 - 2 = 4. Frost's entry tick gives 3, and its tick
		// near 2 s, grown to -2, gives 2.
		Assert.Equal(6 * 0.5 - 2, attributes.moveSpeed);
		ExampleScene.Wait(4.3f);
		Assert.Equal(4, attributes.moveSpeed);
		Apply("Frost");
		Assert.Equal(3, attributes.moveSpeed);
		ExampleScene.Wait(2.1f);
		Assert.Equal(2, attributes.moveSpeed);
	}

	[Fact]
	public void PermanentEffectsChangeTheBaseOnEntryTickAndLeave()
	{
		Apply("Heal");
		Assert.Equal(120, attributes.health);
		Apply("Frost");
		ExampleScene.Wait(4.3f);
		// Frost's permanent leave damage takes 120 to 110 once its 4 s pass.
		Assert.Equal(110, attributes.health);
		Apply("Poison");
		Assert.Equal(105, attributes.health);
	}

	[Fact]
	public void StunLastsWhileTheEffectDoes()
	{
		Apply("Stun");
		Assert.True(attributes.stun);
		Assert.Contains("Unit: Stun True", log.ToString());
		ExampleScene.Wait(2.3f);
		Assert.False(attributes.stun);
		Assert.EndsWith("Unit: Stun False", log.ToString().Trim());
	}

	[Fact]
	public void EffectsTickAndExpireByTheirDuration()
	{
		Apply("Heal");
		// An instant effect is not kept in the list.
		Assert.Empty(manager.statusEffects);
		StatusEffect curse = Apply("Curse");
		Apply("Poison");
		ExampleScene.Wait(1.9f);
		// 1.9 s is 15 frames, or 1.875 s, so only the entry tick has hit: 120 - 5.
		Assert.Equal(115, attributes.health);
		ExampleScene.Wait(4.4f);
		// Ticks on entry, at 2 and 4 seconds, and when it leaves.
		Assert.Equal(100, attributes.health);
		Assert.Equal(new[] { curse }, manager.statusEffects);
	}

	[Fact]
	public void DuplicatesStackOrRefreshAndAreDropped()
	{
		StatusEffect poison = Apply("Poison");
		StatusEffect copy = Apply("Poison");
		Apply("Poison");
		Apply("Poison");
		Assert.Equal(3, poison.currentStacks);
		Assert.Equal(new[] { poison }, manager.statusEffects);
		ExampleScene.Wait(2.1f);
		// The dropped duplicate was destroyed at the end of its frame, so it now tests false.
		Assert.False(copy);
		Assert.Equal(95 - 15, attributes.health);
		StatusEffect slow = Apply("Slow");
		ExampleScene.Wait(1);
		Apply("Slow");
		// Reapplying a refreshable effect sets its timer back to zero.
		Assert.Equal(0, slow.timerDuration);
		// A refresh starts grown tick values again from their set value.
		StatusEffect frost = Apply("Frost");
		frost.refreshable = true;
		ExampleScene.Wait(2.1f);
		Apply("Frost");
		Assert.Equal(6 * 0.5 - 1, attributes.moveSpeed);
	}

	[Fact]
	public void PurgeRemovesTheFirstEffect()
	{
		Input.Press(KeyCode.P);
		PlayerLoop.RunFrame(ExampleScene.FrameLength);
		// PlayerLoop logs exceptions from Update instead of throwing, so purging an empty list is
		// checked in the log text.
		Assert.DoesNotContain("Exception", log.ToString());
		Apply("Curse");
		StatusEffect slow = Apply("Slow");
		Input.Press(KeyCode.P);
		PlayerLoop.RunFrame(ExampleScene.FrameLength);
		Assert.Equal(new[] { slow }, manager.statusEffects);
		Assert.Equal(3, attributes.moveSpeed);
	}

	[Fact]
	public void ParentSendsItsChildAndFreesIt()
	{
		StatusEffect plague = Apply("Plague");
		StatusEffect weakness = plague.GetStatusEffects()[0];
		Assert.Equal(new[] { plague, weakness }, manager.statusEffects);
		// Weakness's temporary multiplier gives 100 * 0.5.
		Assert.Equal(50, attributes.health);
		ExampleScene.Wait(5.3f);
		Assert.Empty(manager.statusEffects);
		Assert.Equal(100, attributes.health);
		// Weakness is freed from Plague's hierarchy and left alive, not destroyed.
		Assert.Null(weakness.transform.parent);
		Assert.True(weakness.canDestroy);
		Assert.True(weakness);
	}

	[Fact]
	public void CallbacksHearAddsStacksAndRemovals()
	{
		Apply("Poison");
		Apply("Poison");
		ExampleScene.Wait(6.3f);
		Assert.Contains("HUD: added Poison(Clone) (StatusEffect)", log.ToString());
		Assert.Contains("HUD: stacked Poison(Clone) (StatusEffect)", log.ToString());
		Assert.Contains("HUD: removed Poison(Clone) (StatusEffect)", log.ToString());
	}

	[Fact]
	public void StepsAreLoggedWithTheObjectsName()
	{
		Apply("Poison");
		Apply("Poison");
		Apply("Stun");
		ExampleScene.Wait(6.3f);
		foreach (string step in new[] { "Unit: Added Poison(Clone) (StatusEffect)", "Poison(Clone): Perma EN! TICK", "Unit: Reapply Numbers", "Unit: Double SE", "Unit: Reapply Booleans", "Unit: Removed Poison(Clone) (StatusEffect)" })
		{
			Assert.Contains(step, log.ToString());
		}
	}
}
