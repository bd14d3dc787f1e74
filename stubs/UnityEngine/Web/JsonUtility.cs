// Stand-in for UnityEngine.JsonUtility.FromJson: fills the fields Unity serializes (public or [SerializeField], not
// [NonSerialized]: numbers, bools, strings, enums, arrays and List<T> of those, [Serializable] classes and structs of
// the game) from the JSON keys of the same name; other keys and fields (ArrayList, properties, ...) are left alone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static T FromJson<T>(string json)
		{
			if (string.IsNullOrEmpty(json))
				return default(T);
			JsonDocument doc;
			try
			{
				doc = JsonDocument.Parse(json);
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message);
			}
			using (doc)
			{
				if (doc.RootElement.ValueKind != JsonValueKind.Object)
					throw new ArgumentException("JSON must represent an object type.");
				return (T)Read(doc.RootElement, typeof(T));
			}
		}

		static bool Supported(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				return true;
			Type element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (element != null)
				return t.IsArray ? t.GetArrayRank() == 1 && !element.IsArray && Supported(element) : !element.IsArray && Supported(element);
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !t.IsAbstract
				&& !t.IsGenericType && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static double Number(JsonElement e)
		{
			if (e.ValueKind == JsonValueKind.String)
				return double.Parse(e.GetString(), CultureInfo.InvariantCulture);
			if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
				return e.ValueKind == JsonValueKind.True ? 1 : 0;
			return e.GetDouble();
		}

		static object Read(JsonElement e, Type t)
		{
			if (e.ValueKind == JsonValueKind.Null)
				return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string))
				return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t == typeof(bool))
				return Number(e) != 0;
			if (t.IsEnum)
				return Enum.ToObject(t, (long)Number(e));
			if (t.IsPrimitive)
				return Convert.ChangeType(Number(e), t, CultureInfo.InvariantCulture);
			if (t.IsArray || typeof(IList).IsAssignableFrom(t))
			{
				Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				if (e.ValueKind == JsonValueKind.Array)
					foreach (JsonElement item in e.EnumerateArray())
						items.Add(Read(item, element));
				if (!t.IsArray)
					return items;
				Array array = Array.CreateInstance(element, items.Count);
				items.CopyTo(array, 0);
				return array;
			}
			object obj = Activator.CreateInstance(t, true);
			if (e.ValueKind != JsonValueKind.Object)
				return obj;
			for (Type type = t; type != null && type != typeof(object); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					JsonElement value;
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || !Supported(f.FieldType))
						continue;
					if (e.TryGetProperty(f.Name, out value))
						f.SetValue(obj, Read(value, f.FieldType));
				}
			return obj;
		}
	}
}
