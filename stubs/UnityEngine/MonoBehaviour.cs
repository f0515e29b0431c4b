// Stand-in of the Unity engine: a scripted component, run by the PlayerLoop.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Component
	{
		// Runs at once to the first yield; what follows each yield runs a frame later.
		public void StartCoroutine(IEnumerator routine)
		{
			PlayerLoop.StartCoroutine(this, routine);
		}
	}
}
