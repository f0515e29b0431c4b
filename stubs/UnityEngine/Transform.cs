// Stand-in of the Unity engine: an object's place in the hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }

		public void SetParent(Transform parent)
		{
			if (this.parent != null)
			{
				this.parent.children.Remove(this);
			}
			this.parent = parent;
			if (parent != null)
			{
				parent.children.Add(this);
			}
		}
	}
}
