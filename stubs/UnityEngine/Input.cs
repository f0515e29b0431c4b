// Stand-in of the Unity engine: keys that the host presses, each down for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		// Down during the next frame that the host runs.
		public static void Press(KeyCode key)
		{
			pressed.Add(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return pressed.Contains(key);
		}

		internal static void EndFrame()
		{
			pressed.Clear();
		}
	}
}
