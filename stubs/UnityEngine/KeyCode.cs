// Stand-in of the Unity engine: the keys that the scripts read.
namespace UnityEngine
{
	public enum KeyCode
	{
		P
	}
}
