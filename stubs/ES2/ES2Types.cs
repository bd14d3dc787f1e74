// Stand-in for Easy Save 2's built-in ES2Type classes (those ES2Init.Init() registers): each writes its value and reads
// it back; engine components and assets write what the engine's public API exposes of them (an asset: its name,
// read back as the Resources asset of that name).
using System;
using UnityEngine;

public sealed class ES2_bool : ES2Type
{
	public ES2_bool() : base(typeof(bool)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write((bool)data); }
	public override object Read(ES2Reader reader) { return reader.binary.ReadBoolean(); }
}

public sealed class ES2_byte : ES2Type
{
	public ES2_byte() : base(typeof(byte)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write((byte)data); }
	public override object Read(ES2Reader reader) { return reader.binary.ReadByte(); }
}

public sealed class ES2_sbyte : ES2Type
{
	public ES2_sbyte() : base(typeof(sbyte)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write((sbyte)data); }
	public override object Read(ES2Reader reader) { return reader.binary.ReadSByte(); }
}

public sealed class ES2_char : ES2Type
{
	public ES2_char() : base(typeof(char)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write((ushort)(char)data); }
	public override object Read(ES2Reader reader) { return (char)reader.binary.ReadUInt16(); }
}

public sealed class ES2_decimal : ES2Type
{
	public ES2_decimal() : base(typeof(decimal)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write((decimal)data); }
	public override object Read(ES2Reader reader) { return reader.binary.ReadDecimal(); }
}

public sealed class ES2_double : ES2Type
{
	public ES2_double() : base(typeof(double)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write((double)data); }
	public override object Read(ES2Reader reader) { return reader.binary.ReadDouble(); }
}

public sealed class ES2_float : ES2Type
{
	public ES2_float() : base(typeof(float)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write((float)data); }
	public override object Read(ES2Reader reader) { return reader.binary.ReadSingle(); }
}

public sealed class ES2_int : ES2Type
{
	public ES2_int() : base(typeof(int)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write((int)data); }
	public override object Read(ES2Reader reader) { return reader.binary.ReadInt32(); }
}

public sealed class ES2_uint : ES2Type
{
	public ES2_uint() : base(typeof(uint)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write((uint)data); }
	public override object Read(ES2Reader reader) { return reader.binary.ReadUInt32(); }
}

public sealed class ES2_long : ES2Type
{
	public ES2_long() : base(typeof(long)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write((long)data); }
	public override object Read(ES2Reader reader) { return reader.binary.ReadInt64(); }
}

public sealed class ES2_ulong : ES2Type
{
	public ES2_ulong() : base(typeof(ulong)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write((ulong)data); }
	public override object Read(ES2Reader reader) { return reader.binary.ReadUInt64(); }
}

public sealed class ES2_short : ES2Type
{
	public ES2_short() : base(typeof(short)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write((short)data); }
	public override object Read(ES2Reader reader) { return reader.binary.ReadInt16(); }
}

public sealed class ES2_ushort : ES2Type
{
	public ES2_ushort() : base(typeof(ushort)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write((ushort)data); }
	public override object Read(ES2Reader reader) { return reader.binary.ReadUInt16(); }
}

public sealed class ES2_string : ES2Type
{
	public ES2_string() : base(typeof(string)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write((string)data); }
	public override object Read(ES2Reader reader) { return reader.binary.ReadString(); }
}

// Any enum, as its numeric value (ES2Reader.Read<T> turns it back into T).
public sealed class ES2_Enum : ES2Type
{
	public ES2_Enum() : base(typeof(Enum)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write(Convert.ToInt64(data)); }
	public override object Read(ES2Reader reader) { return reader.binary.ReadInt64(); }
}

public sealed class ES2_DateTime : ES2Type
{
	public ES2_DateTime() : base(typeof(DateTime)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write(((DateTime)data).ToBinary()); }
	public override object Read(ES2Reader reader) { return DateTime.FromBinary(reader.binary.ReadInt64()); }
}

// A value of any type: its type's name, then the value through that type's ES2Type.
public sealed class ES2_object : ES2Type
{
	public ES2_object() : base(typeof(object)) { }

	public override void Write(object data, ES2Writer writer)
	{
		writer.binary.Write(data.GetType().AssemblyQualifiedName);
		ES2TypeManager.Get(data.GetType()).Write(data, writer);
	}

	public override object Read(ES2Reader reader)
	{
		Type t = Type.GetType(reader.binary.ReadString(), true);
		object value = ES2TypeManager.Get(t).Read(reader);
		return t.IsEnum ? Enum.ToObject(t, value) : value;
	}
}

public sealed class ES2_Vector2 : ES2Type
{
	public ES2_Vector2() : base(typeof(Vector2)) { }

	public override void Write(object data, ES2Writer writer)
	{
		var v = (Vector2)data;
		writer.binary.Write(v.x);
		writer.binary.Write(v.y);
	}

	public override object Read(ES2Reader reader)
	{
		return new Vector2(reader.binary.ReadSingle(), reader.binary.ReadSingle());
	}
}

public sealed class ES2_Vector3 : ES2Type
{
	public ES2_Vector3() : base(typeof(Vector3)) { }

	public override void Write(object data, ES2Writer writer)
	{
		var v = (Vector3)data;
		writer.binary.Write(v.x);
		writer.binary.Write(v.y);
		writer.binary.Write(v.z);
	}

	public override object Read(ES2Reader reader)
	{
		return new Vector3(reader.binary.ReadSingle(), reader.binary.ReadSingle(), reader.binary.ReadSingle());
	}
}

public sealed class ES2_Vector4 : ES2Type
{
	public ES2_Vector4() : base(typeof(Vector4)) { }

	public override void Write(object data, ES2Writer writer)
	{
		var v = (Vector4)data;
		writer.binary.Write(v.x);
		writer.binary.Write(v.y);
		writer.binary.Write(v.z);
		writer.binary.Write(v.w);
	}

	public override object Read(ES2Reader reader)
	{
		var v = new Vector4();
		v.x = reader.binary.ReadSingle();
		v.y = reader.binary.ReadSingle();
		v.z = reader.binary.ReadSingle();
		v.w = reader.binary.ReadSingle();
		return v;
	}
}

public sealed class ES2_Quaternion : ES2Type
{
	public ES2_Quaternion() : base(typeof(Quaternion)) { }

	public override void Write(object data, ES2Writer writer)
	{
		var q = (Quaternion)data;
		writer.binary.Write(q.x);
		writer.binary.Write(q.y);
		writer.binary.Write(q.z);
		writer.binary.Write(q.w);
	}

	public override object Read(ES2Reader reader)
	{
		var q = new Quaternion();
		q.x = reader.binary.ReadSingle();
		q.y = reader.binary.ReadSingle();
		q.z = reader.binary.ReadSingle();
		q.w = reader.binary.ReadSingle();
		return q;
	}
}

public sealed class ES2_Color : ES2Type
{
	public ES2_Color() : base(typeof(Color)) { }

	public override void Write(object data, ES2Writer writer)
	{
		var c = (Color)data;
		writer.binary.Write(c.r);
		writer.binary.Write(c.g);
		writer.binary.Write(c.b);
		writer.binary.Write(c.a);
	}

	public override object Read(ES2Reader reader)
	{
		return new Color(reader.binary.ReadSingle(), reader.binary.ReadSingle(), reader.binary.ReadSingle(), reader.binary.ReadSingle());
	}
}

public sealed class ES2_Color32 : ES2Type
{
	public ES2_Color32() : base(typeof(Color32)) { }

	public override void Write(object data, ES2Writer writer)
	{
		var c = (Color32)data;
		writer.binary.Write(new[] { c.r, c.g, c.b, c.a });
	}

	public override object Read(ES2Reader reader)
	{
		byte[] c = reader.binary.ReadBytes(4);
		return new Color32(c[0], c[1], c[2], c[3]);
	}
}

public sealed class ES2_Rect : ES2Type
{
	public ES2_Rect() : base(typeof(Rect)) { }

	public override void Write(object data, ES2Writer writer)
	{
		var r = (Rect)data;
		writer.binary.Write(r.x);
		writer.binary.Write(r.y);
		writer.binary.Write(r.width);
		writer.binary.Write(r.height);
	}

	public override object Read(ES2Reader reader)
	{
		return new Rect(reader.binary.ReadSingle(), reader.binary.ReadSingle(), reader.binary.ReadSingle(), reader.binary.ReadSingle());
	}
}

public sealed class ES2_Bounds : ES2Type
{
	public ES2_Bounds() : base(typeof(Bounds)) { }

	public override void Write(object data, ES2Writer writer)
	{
		var b = (Bounds)data;
		writer.Write(b.center);
		writer.Write(b.size);
	}

	public override object Read(ES2Reader reader)
	{
		var b = new Bounds();
		b.center = reader.Read<Vector3>();
		b.size = reader.Read<Vector3>();
		return b;
	}
}

// Matrix4x4, BoneWeight, the gradient keys and Gradient expose no state through the engine's public API.
public sealed class ES2_Matrix4x4 : ES2Type
{
	public ES2_Matrix4x4() : base(typeof(Matrix4x4)) { }
	public override void Write(object data, ES2Writer writer) { }
	public override object Read(ES2Reader reader) { return new Matrix4x4(); }
}

public sealed class ES2_BoneWeight : ES2Type
{
	public ES2_BoneWeight() : base(typeof(BoneWeight)) { }
	public override void Write(object data, ES2Writer writer) { }
	public override object Read(ES2Reader reader) { return new BoneWeight(); }
}

public sealed class ES2_GradientAlphaKey : ES2Type
{
	public ES2_GradientAlphaKey() : base(typeof(GradientAlphaKey)) { }
	public override void Write(object data, ES2Writer writer) { }
	public override object Read(ES2Reader reader) { return new GradientAlphaKey(); }
}

public sealed class ES2_GradientColorKey : ES2Type
{
	public ES2_GradientColorKey() : base(typeof(GradientColorKey)) { }
	public override void Write(object data, ES2Writer writer) { }
	public override object Read(ES2Reader reader) { return new GradientColorKey(); }
}

public sealed class ES2_Gradient : ES2Type
{
	public ES2_Gradient() : base(typeof(Gradient)) { }
	public override void Write(object data, ES2Writer writer) { }
	public override object Read(ES2Reader reader) { return GetOrCreate<Gradient>(); }
}

// Transform: local position, rotation and scale (read: onto a new GameObject, or into the given Transform).
public sealed class ES2_Transform : ES2Type
{
	public ES2_Transform() : base(typeof(Transform)) { }

	public override void Write(object data, ES2Writer writer)
	{
		var t = (Transform)data;
		writer.Write(t.localPosition);
		writer.Write(t.localRotation);
		writer.Write(t.localScale);
	}

	public override object Read(ES2Reader reader)
	{
		var t = GetOrCreate<Transform>();
		Read(reader, t);
		return t;
	}

	public override void Read(ES2Reader reader, object c)
	{
		var t = (Transform)c;
		t.localPosition = reader.Read<Vector3>();
		t.localRotation = reader.Read<Quaternion>();
		t.localScale = reader.Read<Vector3>();
	}
}

public sealed class ES2_BoxCollider : ES2Type
{
	public ES2_BoxCollider() : base(typeof(BoxCollider)) { }

	public override void Write(object data, ES2Writer writer)
	{
		var c = (BoxCollider)data;
		writer.Write(c.center);
		writer.Write(c.size);
		writer.Write(c.isTrigger);
		writer.Write(c.enabled);
	}

	public override object Read(ES2Reader reader)
	{
		var c = GetOrCreate<BoxCollider>();
		Read(reader, c);
		return c;
	}

	public override void Read(ES2Reader reader, object o)
	{
		var c = (BoxCollider)o;
		c.center = reader.Read<Vector3>();
		c.size = reader.Read<Vector3>();
		c.isTrigger = reader.Read<bool>();
		c.enabled = reader.Read<bool>();
	}
}

public sealed class ES2_CapsuleCollider : ES2Type
{
	public ES2_CapsuleCollider() : base(typeof(CapsuleCollider)) { }

	public override void Write(object data, ES2Writer writer)
	{
		writer.Write(((Collider)data).isTrigger);
		writer.Write(((Collider)data).enabled);
	}

	public override object Read(ES2Reader reader)
	{
		var c = GetOrCreate<CapsuleCollider>();
		Read(reader, c);
		return c;
	}

	public override void Read(ES2Reader reader, object c)
	{
		((Collider)c).isTrigger = reader.Read<bool>();
		((Collider)c).enabled = reader.Read<bool>();
	}
}

public sealed class ES2_SphereCollider : ES2Type
{
	public ES2_SphereCollider() : base(typeof(SphereCollider)) { }

	public override void Write(object data, ES2Writer writer)
	{
		writer.Write(((Collider)data).isTrigger);
		writer.Write(((Collider)data).enabled);
	}

	public override object Read(ES2Reader reader)
	{
		var c = GetOrCreate<SphereCollider>();
		Read(reader, c);
		return c;
	}

	public override void Read(ES2Reader reader, object c)
	{
		((Collider)c).isTrigger = reader.Read<bool>();
		((Collider)c).enabled = reader.Read<bool>();
	}
}

public sealed class ES2_MeshCollider : ES2Type
{
	public ES2_MeshCollider() : base(typeof(MeshCollider)) { }

	public override void Write(object data, ES2Writer writer)
	{
		writer.Write(((Collider)data).isTrigger);
		writer.Write(((Collider)data).enabled);
	}

	public override object Read(ES2Reader reader)
	{
		var c = GetOrCreate<MeshCollider>();
		Read(reader, c);
		return c;
	}

	public override void Read(ES2Reader reader, object c)
	{
		((Collider)c).isTrigger = reader.Read<bool>();
		((Collider)c).enabled = reader.Read<bool>();
	}
}

public sealed class ES2_PolygonCollider2D : ES2Type
{
	public ES2_PolygonCollider2D() : base(typeof(PolygonCollider2D)) { }

	public override void Write(object data, ES2Writer writer)
	{
		var c = (PolygonCollider2D)data;
		writer.Write(c.offset);
		writer.Write(c.isTrigger);
		writer.Write(c.enabled);
	}

	public override object Read(ES2Reader reader)
	{
		var c = GetOrCreate<PolygonCollider2D>();
		Read(reader, c);
		return c;
	}

	public override void Read(ES2Reader reader, object o)
	{
		var c = (PolygonCollider2D)o;
		c.offset = reader.Read<Vector2>();
		c.isTrigger = reader.Read<bool>();
		c.enabled = reader.Read<bool>();
	}
}

public sealed class ES2_ES2AutoSaveManager : ES2Type
{
	public ES2_ES2AutoSaveManager() : base(typeof(ES2AutoSaveManager)) { }

	public override void Write(object data, ES2Writer writer)
	{
		writer.Write(((ES2AutoSaveManager)data).enabled);
	}

	public override object Read(ES2Reader reader)
	{
		var m = GetOrCreate<ES2AutoSaveManager>();
		Read(reader, m);
		return m;
	}

	public override void Read(ES2Reader reader, object c)
	{
		((ES2AutoSaveManager)c).enabled = reader.Read<bool>();
	}
}

public sealed class ES2_Mesh : ES2Type
{
	public ES2_Mesh() : base(typeof(Mesh)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write(((Mesh)data).name); }
	public override object Read(ES2Reader reader) { return Resources.Load<Mesh>(reader.binary.ReadString()); }
}

public sealed class ES2_Material : ES2Type
{
	public ES2_Material() : base(typeof(Material)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write(((Material)data).name); }
	public override object Read(ES2Reader reader) { return Resources.Load<Material>(reader.binary.ReadString()); }
}

public sealed class ES2_Texture : ES2Type
{
	public ES2_Texture() : base(typeof(Texture)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write(((Texture)data).name); }
	public override object Read(ES2Reader reader) { return Resources.Load<Texture>(reader.binary.ReadString()); }
}

public sealed class ES2_Texture2D : ES2Type
{
	public ES2_Texture2D() : base(typeof(Texture2D)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write(((Texture2D)data).name); }
	public override object Read(ES2Reader reader) { return Resources.Load<Texture2D>(reader.binary.ReadString()); }
}

public sealed class ES2_Sprite : ES2Type
{
	public ES2_Sprite() : base(typeof(Sprite)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write(((Sprite)data).name); }
	public override object Read(ES2Reader reader) { return Resources.Load<Sprite>(reader.binary.ReadString()); }
}

public sealed class ES2_AudioClip : ES2Type
{
	public ES2_AudioClip() : base(typeof(AudioClip)) { }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write(((AudioClip)data).name); }
	public override object Read(ES2Reader reader) { return Resources.Load<AudioClip>(reader.binary.ReadString()); }
}
