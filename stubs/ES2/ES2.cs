// Stand-in for Easy Save 2 (ES2, ES2TypeManager, ES2Type, ES2Writer, ES2Reader, ES2AutoSaveManager): values saved under
// "file.txt?tag=name" identifiers (the file relative to Application.persistentDataPath), several tags to a file, each
// written and read back through the ES2Type registered for its type in ES2TypeManager.types (filled by the game's
// ES2Init.Init()).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class ES2
{
	public static bool initialised;

	// The game's ES2Init.Init() fills the registry; nothing in the game calls it, so the first use does.
	internal static void Ready()
	{
		if (ES2TypeManager.types == null)
			ES2Init.Init();
	}

	public static void Save<T>(T data, string identifier)
	{
		Store(identifier, w => w.Write(data));
	}

	public static void Save<T>(List<T> data, string identifier)
	{
		Store(identifier, w => w.WriteList(data));
	}

	public static T Load<T>(string identifier)
	{
		return Open(identifier).Read<T>();
	}

	public static List<T> LoadList<T>(string identifier)
	{
		return Open(identifier).ReadList<T>();
	}

	// With a tag: the file holds that tag. Without: a file or a folder of that path exists.
	public static bool Exists(string identifier)
	{
		Ready();
		string path, tag;
		Parse(identifier, out path, out tag);
		if (tag == null)
			return File.Exists(path) || Directory.Exists(path);
		return File.Exists(path) && Find(ReadFile(path), tag) >= 0;
	}

	static void Store(string identifier, Action<ES2Writer> write)
	{
		Ready();
		string path, tag;
		Parse(identifier, out path, out tag);
		var writer = new ES2Writer();
		write(writer);
		List<KeyValuePair<string, byte[]>> entries = File.Exists(path) ? ReadFile(path) : new List<KeyValuePair<string, byte[]>>();
		var entry = new KeyValuePair<string, byte[]>(tag ?? "", writer.ToArray());
		int i = Find(entries, entry.Key);
		if (i >= 0)
			entries[i] = entry;
		else
			entries.Add(entry);
		string folder = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(folder))
			Directory.CreateDirectory(folder);
		using (var file = new BinaryWriter(File.Create(path)))
			foreach (var e in entries)
			{
				file.Write(e.Key);
				file.Write(e.Value.Length);
				file.Write(e.Value);
			}
	}

	static ES2Reader Open(string identifier)
	{
		Ready();
		string path, tag;
		Parse(identifier, out path, out tag);
		if (!File.Exists(path))
			throw new FileNotFoundException("ES2: the file " + path + " does not exist.", path);
		List<KeyValuePair<string, byte[]>> entries = ReadFile(path);
		int i = Find(entries, tag ?? "");
		if (i < 0)
			throw new KeyNotFoundException("ES2: the tag '" + tag + "' does not exist in " + path + ".");
		return new ES2Reader(entries[i].Value);
	}

	// "folder/file.txt?tag=name": the file part relative to persistentDataPath unless rooted; tag null if none.
	internal static void Parse(string identifier, out string path, out string tag)
	{
		int q = identifier.IndexOf('?');
		path = Path.Combine(Application.persistentDataPath, q < 0 ? identifier : identifier.Substring(0, q));
		tag = TagOf(identifier);
	}

	internal static string TagOf(string identifier)
	{
		int q = identifier.IndexOf('?');
		if (q >= 0)
			foreach (string pair in identifier.Substring(q + 1).Split('&'))
				if (pair.StartsWith("tag="))
					return pair.Substring(4);
		return null;
	}

	static List<KeyValuePair<string, byte[]>> ReadFile(string path)
	{
		var entries = new List<KeyValuePair<string, byte[]>>();
		using (var file = new BinaryReader(File.OpenRead(path)))
			while (file.BaseStream.Position < file.BaseStream.Length)
			{
				string tag = file.ReadString();
				entries.Add(new KeyValuePair<string, byte[]>(tag, file.ReadBytes(file.ReadInt32())));
			}
		return entries;
	}

	static int Find(List<KeyValuePair<string, byte[]>> entries, string tag)
	{
		return entries.FindIndex(e => e.Key == tag);
	}
}

public static class ES2TypeManager
{
	public static Dictionary<Type, ES2Type> types;

	// The type registered for t, else for an enum the one registered for Enum, else the nearest registered base type.
	internal static ES2Type Get(Type t)
	{
		ES2.Ready();
		ES2Type found;
		if (types.TryGetValue(t, out found))
			return found;
		if (t.IsEnum && types.TryGetValue(typeof(Enum), out found))
			return found;
		for (Type b = t.BaseType; b != null && b != typeof(object); b = b.BaseType)
			if (types.TryGetValue(b, out found))
				return found;
		throw new NotSupportedException("ES2: no ES2Type is registered for the type " + t.FullName + ".");
	}
}

public abstract class ES2Type
{
	internal readonly Type type;

	public ES2Type(Type type)
	{
		this.type = type;
	}

	public abstract void Write(object data, ES2Writer writer);
	public abstract object Read(ES2Reader reader);

	// Reads into an existing object; a type that cannot be filled in place just consumes its value.
	public virtual void Read(ES2Reader reader, object c)
	{
		Read(reader);
	}

	// A component: a new GameObject carrying it (as Easy Save does when it reads one); anything else: a new T.
	public static T GetOrCreate<T>()
	{
		if (typeof(T) == typeof(GameObject))
			return (T)(object)new GameObject();
		if (!typeof(Component).IsAssignableFrom(typeof(T)))
			return Activator.CreateInstance<T>();
		var go = new GameObject();
		if (typeof(T) == typeof(Transform))
			return (T)(object)go.transform;
		return (T)typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(typeof(T)).Invoke(go, null);
	}
}

// Values go out through their registered ES2Type; a reference is preceded by whether it is null (a destroyed
// UnityEngine.Object counts as null), a list or array by its count.
public sealed class ES2Writer
{
	readonly MemoryStream stream = new MemoryStream();
	internal readonly BinaryWriter binary;

	internal ES2Writer()
	{
		binary = new BinaryWriter(stream);
	}

	internal byte[] ToArray()
	{
		binary.Flush();
		return stream.ToArray();
	}

	bool Present(object data)
	{
		bool present = data != null && !(data is UnityEngine.Object && !(UnityEngine.Object)data);
		binary.Write(present);
		return present;
	}

	public void Write<T>(T data)
	{
		if (!typeof(T).IsValueType && !Present(data))
			return;
		ES2TypeManager.Get(typeof(T)).Write(data, this);
	}

	public void Write<T>(T[] data)
	{
		if (!Present(data))
			return;
		binary.Write(data.Length);
		foreach (T item in data)
			Write(item);
	}

	internal void WriteList<T>(List<T> data)
	{
		if (!Present(data))
			return;
		binary.Write(data.Count);
		foreach (T item in data)
			Write(item);
	}
}

public sealed class ES2Reader
{
	internal readonly BinaryReader binary;

	internal ES2Reader(byte[] data)
	{
		binary = new BinaryReader(new MemoryStream(data));
	}

	public T Read<T>()
	{
		if (!typeof(T).IsValueType && !binary.ReadBoolean())
			return default(T);
		object value = ES2TypeManager.Get(typeof(T)).Read(this);
		return typeof(T).IsEnum ? (T)Enum.ToObject(typeof(T), value) : (T)value;
	}

	public T[] ReadArray<T>()
	{
		List<T> list = ReadList<T>();
		return list == null ? null : list.ToArray();
	}

	internal List<T> ReadList<T>()
	{
		if (!binary.ReadBoolean())
			return null;
		int count = binary.ReadInt32();
		var list = new List<T>(count);
		for (int i = 0; i < count; i++)
			list.Add(Read<T>());
		return list;
	}
}

public class ES2AutoSaveManager : MonoBehaviour
{
}
