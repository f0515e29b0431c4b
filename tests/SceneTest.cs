using System;
using System.IO;
using UnityEngine;
using Xunit;

// The player's loop and the console are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scene for each test with the console captured, and destroys it after.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();

	private readonly TextWriter console = Console.Out;

	protected readonly GameObject unit;

	protected readonly StatusEffectsManager manager;

	protected readonly UnitAttributes attributes;

	protected SceneTest()
	{
		Console.SetOut(log);
		unit = ExampleScene.Load();
		manager = (StatusEffectsManager)unit.GetComponent(typeof(StatusEffectsManager));
		attributes = (UnitAttributes)unit.GetComponent(typeof(UnitAttributes));
	}

	protected StatusEffect Apply(string name)
	{
		StatusEffect effect = StatusEffectDatabase.instance.GetSE(name);
		manager.OnStatusEffectReceive(effect);
		return effect;
	}

	public void Dispose()
	{
		UnityEngine.Object.Destroy(unit);
		UnityEngine.Object.Destroy(Debugger.instance.gameObject);
		UnityEngine.Object.Destroy(StatusEffectDatabase.instance.gameObject);
		PlayerLoop.RunFrame(0);
		Console.SetOut(console);
	}
}
