// Stand-in of the Unity engine: the length of the frame that the host steps.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}
}
