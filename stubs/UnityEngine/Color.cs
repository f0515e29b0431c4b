// Stand-in of the Unity engine: a colour; no renderer runs here, so it holds nothing.
namespace UnityEngine
{
	public struct Color
	{
	}
}
