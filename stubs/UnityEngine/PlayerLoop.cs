// Stand-in of the Unity engine: the player's frame, stepped by the host. Each frame awakens the
// components that the host added, starts those not yet started, updates the live ones, goes on with
// the coroutines that yielded, and last destroys what Destroy was given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		private static List<MonoBehaviour> loading = new List<MonoBehaviour>();

		private static List<MonoBehaviour> starting = new List<MonoBehaviour>();

		private static readonly List<MonoBehaviour> running = new List<MonoBehaviour>();

		private static List<KeyValuePair<MonoBehaviour, IEnumerator>> waiting = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();

		private static List<Object> destroying = new List<Object>();

		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			// Only what yielded before this frame goes on in it.
			List<KeyValuePair<MonoBehaviour, IEnumerator>> resuming = waiting;
			waiting = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
			List<MonoBehaviour> awakening = loading;
			loading = new List<MonoBehaviour>();
			foreach (MonoBehaviour behaviour in awakening)
			{
				Awake(behaviour);
			}
			List<MonoBehaviour> started = starting;
			starting = new List<MonoBehaviour>();
			foreach (MonoBehaviour behaviour in started)
			{
				if (behaviour)
				{
					Call(behaviour, "Start");
					running.Add(behaviour);
				}
			}
			foreach (MonoBehaviour behaviour in running.ToArray())
			{
				if (behaviour)
				{
					Call(behaviour, "Update");
				}
			}
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> coroutine in resuming)
			{
				// A destroyed component's coroutines stop with it.
				if (coroutine.Key)
				{
					Resume(coroutine.Key, coroutine.Value);
				}
			}
			Input.EndFrame();
			List<Object> ending = destroying;
			destroying = new List<Object>();
			foreach (Object value in ending)
			{
				value.OnDestroyed();
			}
			running.RemoveAll(behaviour => !behaviour);
		}

		internal static void Load(MonoBehaviour behaviour)
		{
			loading.Add(behaviour);
		}

		internal static void Awake(MonoBehaviour behaviour)
		{
			starting.Add(behaviour);
			Call(behaviour, "Awake");
		}

		internal static void Destroy(Object value)
		{
			destroying.Add(value);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (owner)
			{
				Resume(owner, routine);
			}
		}

		private static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			try
			{
				if (routine.MoveNext())
				{
					waiting.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
				}
			}
			catch (Exception exception)
			{
				Debug.Log(exception);
			}
		}

		// Found by name, public or not, as Unity finds its messages.
		private static void Call(MonoBehaviour behaviour, string message)
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(behaviour, null);
			}
			catch (TargetInvocationException exception)
			{
				Debug.Log(exception.InnerException);
			}
		}
	}
}
