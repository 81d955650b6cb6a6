// A stand-in for Unity: objects, game objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string ownName;

		public virtual string name { get { return ownName; } set { ownName = value; } }

		/// <summary>Only textures hold anything to free: they drop their pixels.</summary>
		public static void Destroy(Object obj)
		{
			// Destroying a GameObject or component here leaves it in the scene. Unity removes it
			// at the end of the frame.
			obj?.OnDestroyed();
		}

		internal virtual void OnDestroyed() { }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws on a tag that is not
		/// defined.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Turning an object off stops the coroutines of its behaviours and of those below it.</summary>
		public void SetActive(bool value)
		{
			if (!value)
			{
				Engine.coroutines.RemoveAll(c => c.owner.transform.IsUnder(transform));
			}
			active = value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Runs Awake at once, as Unity does for an active object.</summary>
		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				Engine.behaviours.Add(behaviour);
				// Awake runs here even on an inactive object. Unity waits until the object is
				// first active.
				Engine.Send(behaviour, "Awake");
			}
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component component in components)
			{
				if (component is T found)
					return found;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() where T : class
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>This object's components and those of its active children, depth first.</summary>
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject obj, List<T> found) where T : class
		{
			foreach (Component component in obj.components)
			{
				if (component is T t)
					found.Add(t);
			}
			foreach (Transform child in obj.transform.children)
			{
				if (child.gameObject.activeSelf)
					Collect(child.gameObject, found);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
	}

	public enum Space { World, Self }

	/// <summary>Positions are kept as given (world units, which are screen pixels); rotation and
	/// scale are local.</summary>
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		/// <summary>
		/// Moving a parent leaves its children's positions unchanged here. In Unity, a child's
		/// world position follows its parent.
		/// </summary>
		public Vector3 position;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self)
				localRotation = localRotation * Quaternion.Euler(eulers);
			else
				localRotation = Quaternion.Euler(eulers) * localRotation;
		}

		internal bool IsUnder(Transform ancestor)
		{
			for (Transform t = this; t != null; t = t.parent)
			{
				if (t == ancestor)
					return true;
			}
			return false;
		}
	}
}
