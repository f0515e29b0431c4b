/*
 * Runs the example scene from standard input. Each accepted command does one of three things: it
 * hands a database copy of a named effect to the unit's manager, steps frames for some seconds, or
 * presses a key for one frame. The unit's attributes and effects are then printed. Input that fits
 * no command prints the usage line and prints no state.
 */
using System;
using UnityEngine;

/// <summary>
/// Plays the example scene as the Unity player would, driven by commands on standard input.
/// </summary>
public static class Program
{
	private const string Usage = "Commands: apply NAME, wait SECONDS, key P, quit";

	public static void Main()
	{
		GameObject unit = ExampleScene.Load();
		Console.WriteLine(Usage);
		string line;
		// The loop ends at end of input, when ReadLine returns null, or on a trimmed quit.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float seconds;
			KeyCode key;
			if (words.Length != 2)
			{
				Console.WriteLine(Usage);
				continue;
			}
			if (words[0] == "apply")
			{
				StatusEffect effect = StatusEffectDatabase.instance.GetSE(words[1]);
				if (effect == null)
				{
					Console.WriteLine("No effect is named " + words[1]);
					continue;
				}
				((StatusEffectsManager)unit.GetComponent(typeof(StatusEffectsManager))).OnStatusEffectReceive(effect);
			}
			else if (words[0] == "wait" && float.TryParse(words[1], out seconds))
			{
				// Wait rounds to whole frames: 1 second runs 8 frames, and 0.05 runs none.
				ExampleScene.Wait(seconds);
			}
			else if (words[0] == "key" && Enum.TryParse(words[1], out key))
			{
				// The press is cleared at the end of the next frame, so that frame is run right
				// away.
				Input.Press(key);
				PlayerLoop.RunFrame(ExampleScene.FrameLength);
			}
			else
			{
				Console.WriteLine(Usage);
				continue;
			}
			Print(unit);
		}
	}

	private static void Print(GameObject unit)
	{
		UnitAttributes attributes = (UnitAttributes)unit.GetComponent(typeof(UnitAttributes));
		Console.WriteLine("health " + attributes.health + ", move speed " + attributes.moveSpeed + ", stun " + attributes.stun);
		foreach (StatusEffect effect in ((StatusEffectsManager)unit.GetComponent(typeof(StatusEffectsManager))).statusEffects)
		{
			Console.WriteLine("  " + effect.name + ": stacks " + effect.currentStacks + ", time " + effect.timerDuration.ToString("0.0") + "/" + effect.duration);
		}
	}
}
