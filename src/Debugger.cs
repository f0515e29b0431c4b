/*
 * Logs a line prefixed by the object's name; instance is whichever Debugger was awakened last.
 */
using System;
using UnityEngine;

[Serializable]
public class Debugger : MonoBehaviour
{
	[NonSerialized, HideInInspector]
	public static Debugger instance;

	public void Awake()
	{
		instance = this;
	}

	public void Log(GameObject target, object message)
	{
		Debug.Log(target.name + ": " + message);
	}
}
