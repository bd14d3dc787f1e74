// Stand-in for the JSONObject asset: parses a JSON text into a tree; each node has its type, and for an object its keys
// and values (list), for an array its values (list), else its string (str), number (n) or bool (b). Text that is not
// JSON gives a NULL node.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
	public enum Type
	{
		NULL,
		STRING,
		NUMBER,
		OBJECT,
		ARRAY,
		BOOL
	}

	public Type type;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public float n;
	public bool b;

	JSONObject()
	{
	}

	public JSONObject(string str)
	{
		try
		{
			int i = 0;
			JSONObject parsed = Parse(str, ref i);
			if (Skip(str, i) != str.Length)
				throw new FormatException();
			type = parsed.type;
			list = parsed.list;
			keys = parsed.keys;
			this.str = parsed.str;
			n = parsed.n;
			b = parsed.b;
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			type = Type.NULL;
		}
	}

	static int Skip(string s, int i)
	{
		while (i < s.Length && char.IsWhiteSpace(s[i]))
			i++;
		return i;
	}

	static void Expect(string s, ref int i, char c)
	{
		i = Skip(s, i);
		if (s[i] != c)
			throw new FormatException();
		i++;
	}

	static JSONObject Parse(string s, ref int i)
	{
		i = Skip(s, i);
		var node = new JSONObject();
		char c = s[i];
		if (c == '{')
		{
			node.type = Type.OBJECT;
			node.keys = new List<string>();
			node.list = new List<JSONObject>();
			i = Skip(s, i + 1);
			if (s[i] == '}')
			{
				i++;
				return node;
			}
			while (true)
			{
				i = Skip(s, i);
				node.keys.Add(ParseString(s, ref i));
				Expect(s, ref i, ':');
				node.list.Add(Parse(s, ref i));
				i = Skip(s, i);
				if (s[i++] == '}')
					return node;
				if (s[i - 1] != ',')
					throw new FormatException();
			}
		}
		if (c == '[')
		{
			node.type = Type.ARRAY;
			node.list = new List<JSONObject>();
			i = Skip(s, i + 1);
			if (s[i] == ']')
			{
				i++;
				return node;
			}
			while (true)
			{
				node.list.Add(Parse(s, ref i));
				i = Skip(s, i);
				if (s[i++] == ']')
					return node;
				if (s[i - 1] != ',')
					throw new FormatException();
			}
		}
		if (c == '"')
		{
			node.type = Type.STRING;
			node.str = ParseString(s, ref i);
			return node;
		}
		foreach (string word in new[] { "true", "false", "null" })
			if (string.CompareOrdinal(s, i, word, 0, word.Length) == 0)
			{
				i += word.Length;
				node.type = word == "null" ? Type.NULL : Type.BOOL;
				node.b = word == "true";
				return node;
			}
		int start = i;
		while (i < s.Length && "+-.eE0123456789".IndexOf(s[i]) >= 0)
			i++;
		node.type = Type.NUMBER;
		node.n = float.Parse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture);
		return node;
	}

	static string ParseString(string s, ref int i)
	{
		Expect(s, ref i, '"');
		var text = new StringBuilder();
		for (char c = s[i++]; c != '"'; c = s[i++])
		{
			if (c != '\\')
			{
				text.Append(c);
				continue;
			}
			c = s[i++];
			if (c == 'u')
			{
				text.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber));
				i += 4;
			}
			else
				text.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c == 'r' ? '\r' : c == 'b' ? '\b' : c == 'f' ? '\f' : c);
		}
		return text.ToString();
	}
}
