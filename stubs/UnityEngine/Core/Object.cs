// Stand-in for UnityEngine.Object: names, destruction (a destroyed object compares equal to null), Instantiate
// (copies an object and its children with their components' serialized fields; references inside the copy point
// at the copies) and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = string.Empty;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public HideFlags hideFlags { get; set; }

		static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return IsNull(this);
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj)
				Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj)
				Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go)
				Engine.KeepOnLoad(go);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, position, rotation);
		}
	}

	// Instantiate: copies the hierarchy, then the fields Unity would serialize (public or [SerializeField]; for the
	// engine's own components, their whole state), mapping references into the original hierarchy onto the copies.
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy;
			Engine.holdLifecycle++;
			try
			{
				copy = CopyObject(source, null, map);
				foreach (var pair in map)
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map);
				Normalize(copy);
				copy.name = source.name + "(Clone)";
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			finally
			{
				Engine.holdLifecycle--;
			}
			Engine.Activate(copy);
			return map[original];
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject();
			copy.name = source.name;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.isStatic = source.isStatic;
			copy.activeSelfValue = source.activeSelfValue;
			map[source] = copy;
			if (source.transform is RectTransform)
				copy.UseRectTransform();
			copy.transform.CopyLocalState(source.transform);
			if (parent != null)
				copy.transform.SetParent(parent, false);
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component cc = copy.AddComponentNoRequire(c.GetType());
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				CopyObject(child.gameObject, copy.transform, map);
			return copy;
		}

		static bool IsEngineType(Type t)
		{
			return t.Assembly == typeof(Object).Assembly;
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour)
				((Behaviour)to).enabledValue = ((Behaviour)from).enabledValue;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
						continue;
					if (!engine && !Serializable(f.FieldType))
						continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, engine));
				}
			}
		}

		// What Unity's deserialisation leaves in a scene's or prefab's scripts: a serialized string that was never
		// set is "", a list or array is empty, a serializable class has an instance.
		internal static void Normalize(GameObject root)
		{
			foreach (Component c in root.components)
				if (c is MonoBehaviour && !IsEngineType(c.GetType()))
					NormalizeFields(c, 0);
			foreach (Transform child in root.transform.children)
				Normalize(child.gameObject);
		}

		static void NormalizeFields(object target, int depth)
		{
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
						continue;
					Type ft = f.FieldType;
					if (!Serializable(ft) || typeof(Object).IsAssignableFrom(ft) || ft.IsValueType)
						continue;
					object value = f.GetValue(target);
					if (value == null)
					{
						if (ft == typeof(string))
							value = "";
						else if (ft.IsArray)
							value = Array.CreateInstance(ft.GetElementType(), 0);
						else if (depth < 7 && ft.GetConstructor(Type.EmptyTypes) != null)
							value = Activator.CreateInstance(ft);
						f.SetValue(target, value);
					}
					if (value != null && !(value is string) && !(value is IEnumerable) && depth < 7)
						NormalizeFields(value, depth + 1);
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType)
				return true;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract)
				return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, bool engine)
		{
			if (value == null)
				return null;
			Type t = value.GetType();
			if (value is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			if (t.IsValueType || value is string)
				return value;
			if (value is Delegate)
			{
				Delegate result = null;
				foreach (Delegate d in ((Delegate)value).GetInvocationList())
				{
					Object mapped;
					Delegate one = d.Target is Object && map.TryGetValue((Object)d.Target, out mapped)
						? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d;
					result = Delegate.Combine(result, one);
				}
				return result;
			}
			if (value is Array)
			{
				var array = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, engine), i);
				return copy;
			}
			if (value is IList && t.IsGenericType)
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map, engine));
				return list;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if ((f.IsPublic || f.GetCustomAttribute<SerializeField>() != null || IsEngineType(t)) && (IsEngineType(t) || Serializable(f.FieldType)))
						f.SetValue(copy, CopyValue(f.GetValue(value), map, engine));
				}
				return copy;
			}
			return engine ? value : null;
		}
	}
}
