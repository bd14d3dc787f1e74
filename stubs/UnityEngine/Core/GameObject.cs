// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, its components, and the Find functions
// (active objects of the loaded scenes only).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformValue;
		internal bool activeSelfValue = true;
		internal SceneData scene;

		public GameObject()
		{
			name = "New Game Object";
			tag = "Untagged";
			transformValue = new Transform();
			transformValue.gameObjectValue = this;
			components.Add(transformValue);
			Engine.Register(this);
		}

		public string tag { get; set; }
		public int layer { get; set; }
		public bool isStatic { get; set; }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return transformValue; } }
		public bool activeSelf { get { return activeSelfValue; } }

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		internal bool activeInHierarchy
		{
			get { return activeSelfValue && (transformValue.parentValue == null || transformValue.parentValue.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue)
				return;
			bool wasActive = activeInHierarchy;
			if (!value && wasActive)
				Engine.Deactivate(this);
			activeSelfValue = value;
			if (value && activeInHierarchy)
				Engine.Activate(this);
		}

		// Unity swaps the Transform for a RectTransform when a UI component (which requires one) is added.
		internal void UseRectTransform()
		{
			if (transformValue is RectTransform)
				return;
			var rect = new RectTransform();
			rect.gameObjectValue = this;
			rect.CopyLocalState(transformValue);
			rect.TakeHierarchy(transformValue);
			components[components.IndexOf(transformValue)] = rect;
			transformValue = rect;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			// a body or a character controller is there once at most, as Unity allows
			if (type == typeof(Rigidbody) || type == typeof(Rigidbody2D) || type == typeof(CharacterController))
			{
				Component existing = GetComponent(type);
				if (existing != null)
				{
					Debug.LogWarning("Can't add component '" + type.Name + "' to " + name + " because such a component is already added to the game object!");
					return existing;
				}
			}
			foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
				if (require.type != null && GetComponent(require.type) == null)
					AddComponent(require.type);
			Component c = AddComponentNoRequire(type);
			if (c is Behaviour && activeInHierarchy)
				Engine.Activate(c);
			return c;
		}

		internal Component AddComponentNoRequire(Type type)
		{
			if (type == typeof(RectTransform))
				UseRectTransform();
			if (type == typeof(Transform) || type == typeof(RectTransform))
				return transformValue;
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectValue = this;
			components.Add(c);
			Engine.Register(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default(T);
			T own = GetComponent<T>();
			if (own != null)
				return own;
			foreach (Transform child in transformValue.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		// With includeInactive, inactive objects are searched too.
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			if (!includeInactive)
				return GetComponentInChildren<T>();
			T own = GetComponent<T>();
			if (own != null)
				return own;
			foreach (Transform child in transformValue.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>(true);
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transformValue; t != null; t = t.parentValue)
			{
				if (!t.gameObject.activeInHierarchy)
					continue;
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found)
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					found.Add((T)(object)c);
			foreach (Transform child in transformValue.children)
				child.gameObject.Collect(found);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in Engine.LiveObjects())
				{
					if (root.transform.parentValue != null || root.name != parts[0] || !root.activeInHierarchy)
						continue;
					Transform child = root.transform.Find(parts[1]);
					if (child != null && child.gameObject.activeInHierarchy)
						return child.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.LiveObjects())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go.tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var found = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go.tag == tag && go.activeInHierarchy)
					found.Add(go);
			return found.ToArray();
		}
	}
}
