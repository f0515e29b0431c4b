using System;
using Boo.Lang;

/// <summary>
/// Prints what a HUD would show when the manager adds, removes or stacks an effect.
/// </summary>
public class HudCallback : ICallable
{
	private readonly string operation;

	public HudCallback(string operation)
	{
		this.operation = operation;
	}

	public object Call(object[] args)
	{
		Console.WriteLine("HUD: " + operation + " " + args[0]);
		return null;
	}
}
