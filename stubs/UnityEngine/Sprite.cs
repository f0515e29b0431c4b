// Stand-in of the Unity engine: an image; no renderer runs here, so it holds nothing.
namespace UnityEngine
{
	public class Sprite : Object
	{
	}
}
