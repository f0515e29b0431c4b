// Stand-in of the Unity engine: an object of the scene that holds components and a place in the
// hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
		}

		/// <summary>
		/// The host's way to set up a scene: the component is awakened at the start of the next frame,
		/// as a loaded scene's are, so its fields can be set first.
		/// </summary>
		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			T component = new T();
			Attach(component);
			PlayerLoop.Load(component);
			return component;
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
			{
				if (type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		// Over this object and all its descendants, parents first.
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			AddComponentsInChildren(type, found);
			return found.ToArray();
		}

		private void AddComponentsInChildren(Type type, List<Component> found)
		{
			foreach (Component component in components)
			{
				if (type.IsInstanceOfType(component))
				{
					found.Add(component);
				}
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.AddComponentsInChildren(type, found);
			}
		}

		// Destroys the components and the children that the object has now.
		internal override void OnDestroyed()
		{
			base.OnDestroyed();
			foreach (Component component in components)
			{
				component.OnDestroyed();
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.OnDestroyed();
			}
			transform.SetParent(null);
		}
	}
}
