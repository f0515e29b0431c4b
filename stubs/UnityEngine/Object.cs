// Stand-in of the Unity engine: the base of every engine object, with Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int lastInstanceID;

		private readonly int instanceID = ++lastInstanceID;

		private bool destroyed;

		public virtual string name { get; set; }

		public int GetInstanceID()
		{
			return instanceID;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// An object is true until it is destroyed, as in Unity.
		public static implicit operator bool(Object value)
		{
			return value != null && !value.destroyed;
		}

		// Takes effect at the end of the current frame.
		public static void Destroy(Object value)
		{
			PlayerLoop.Destroy(value);
		}

		internal virtual void OnDestroyed()
		{
			destroyed = true;
		}

		/// <summary>
		/// Copies the whole GameObject of a component with its children, points references to objects
		/// inside it at their copies, awakens the copies and returns the copy of the original.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = ((Component)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			List<MonoBehaviour> originals = new List<MonoBehaviour>();
			CopyHierarchy(source, null, copies, originals);
			copies[source].name = source.name + "(Clone)";
			foreach (MonoBehaviour behaviour in originals)
			{
				CopyFields(behaviour, copies[behaviour], copies);
			}
			foreach (MonoBehaviour behaviour in originals)
			{
				PlayerLoop.Awake((MonoBehaviour)copies[behaviour]);
			}
			return copies[original];
		}

		private static void CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> copies, List<MonoBehaviour> originals)
		{
			GameObject copy = new GameObject(source.name);
			copy.transform.SetParent(parent);
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component component in source.components)
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null)
				{
					MonoBehaviour behaviourCopy = (MonoBehaviour)Activator.CreateInstance(behaviour.GetType());
					copy.Attach(behaviourCopy);
					copies[behaviour] = behaviourCopy;
					originals.Add(behaviour);
				}
			}
			foreach (Transform child in source.transform.children)
			{
				CopyHierarchy(child.gameObject, copy.transform, copies, originals);
			}
		}

		// Copies the serialized fields: public ones not marked NonSerialized.
		private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> copies)
		{
			foreach (FieldInfo field in source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (!field.IsDefined(typeof(NonSerializedAttribute), false))
				{
					field.SetValue(copy, CopyValue(field.GetValue(source), copies));
				}
			}
		}

		private static object CopyValue(object value, Dictionary<Object, Object> copies)
		{
			Object reference = value as Object;
			if (reference != null && copies.ContainsKey(reference))
			{
				return copies[reference];
			}
			IList list = value as IList;
			if (list != null)
			{
				IList listCopy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					listCopy.Add(CopyValue(item, copies));
				}
				return listCopy;
			}
			return value;
		}
	}
}
