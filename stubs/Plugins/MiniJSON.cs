// Stand-in for MiniJSON, the small JSON helper that ships with Unity plug-ins: jsonEncode writes
// dictionaries (as objects), lists (as arrays), strings, numbers, bools and null as JSON text;
// jsonDecode reads JSON text back into Hashtable, ArrayList, string, double, bool and null
// (null for text that is not JSON).
using System;
using System.Collections;
using System.Globalization;
using System.Text;

public class MiniJSON
{
	public static string jsonEncode(object json)
	{
		StringBuilder sb = new StringBuilder();
		return Write(json, sb) ? sb.ToString() : null;
	}

	public static object jsonDecode(string json)
	{
		if (json == null) return null;
		int i = 0;
		try
		{
			object value = Read(json, ref i);
			Space(json, ref i);
			return i == json.Length ? value : null;
		}
		catch (FormatException)
		{
			return null;
		}
	}

	static bool Write(object v, StringBuilder sb)
	{
		if (v == null) sb.Append("null");
		else if (v is string || v is char) Quote(v.ToString(), sb);
		else if (v is bool) sb.Append((bool)v ? "true" : "false");
		else if (v is IDictionary)
		{
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry e in (IDictionary)v)
			{
				if (!first) sb.Append(',');
				first = false;
				Quote(e.Key.ToString(), sb);
				sb.Append(':');
				if (!Write(e.Value, sb)) return false;
			}
			sb.Append('}');
		}
		else if (v is IEnumerable)
		{
			sb.Append('[');
			bool first = true;
			foreach (object o in (IEnumerable)v)
			{
				if (!first) sb.Append(',');
				first = false;
				if (!Write(o, sb)) return false;
			}
			sb.Append(']');
		}
		else if (v is IConvertible && !(v is DateTime)) sb.Append(Convert.ToDouble(v).ToString("R", CultureInfo.InvariantCulture));
		else return false;
		return true;
	}

	static void Quote(string s, StringBuilder sb)
	{
		sb.Append('"');
		foreach (char c in s)
		{
			switch (c)
			{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				default:
					if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
					else sb.Append(c);
					break;
			}
		}
		sb.Append('"');
	}

	static void Space(string s, ref int i)
	{
		while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
	}

	static object Read(string s, ref int i)
	{
		Space(s, ref i);
		if (i >= s.Length) throw new FormatException();
		char c = s[i];
		if (c == '{')
		{
			Hashtable obj = new Hashtable();
			i++;
			Space(s, ref i);
			if (i < s.Length && s[i] == '}') { i++; return obj; }
			while (true)
			{
				Space(s, ref i);
				if (i >= s.Length || s[i] != '"') throw new FormatException();
				string key = ReadString(s, ref i);
				Expect(s, ref i, ':');
				obj[key] = Read(s, ref i);
				Space(s, ref i);
				if (i < s.Length && s[i] == ',') { i++; continue; }
				Expect(s, ref i, '}');
				return obj;
			}
		}
		if (c == '[')
		{
			ArrayList list = new ArrayList();
			i++;
			Space(s, ref i);
			if (i < s.Length && s[i] == ']') { i++; return list; }
			while (true)
			{
				list.Add(Read(s, ref i));
				Space(s, ref i);
				if (i < s.Length && s[i] == ',') { i++; continue; }
				Expect(s, ref i, ']');
				return list;
			}
		}
		if (c == '"') return ReadString(s, ref i);
		if (Word(s, ref i, "true")) return true;
		if (Word(s, ref i, "false")) return false;
		if (Word(s, ref i, "null")) return null;
		int start = i;
		while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
		return double.Parse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	static void Expect(string s, ref int i, char c)
	{
		Space(s, ref i);
		if (i >= s.Length || s[i] != c) throw new FormatException();
		i++;
	}

	static bool Word(string s, ref int i, string word)
	{
		if (string.CompareOrdinal(s, i, word, 0, word.Length) != 0) return false;
		i += word.Length;
		return true;
	}

	static string ReadString(string s, ref int i)
	{
		StringBuilder sb = new StringBuilder();
		i++;
		while (i < s.Length && s[i] != '"')
		{
			char c = s[i++];
			if (c != '\\') { sb.Append(c); continue; }
			if (i >= s.Length) break;
			char e = s[i++];
			switch (e)
			{
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'u':
					if (i + 4 > s.Length) throw new FormatException();
					sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber));
					i += 4;
					break;
				default: sb.Append(e); break;
			}
		}
		if (i >= s.Length) throw new FormatException();
		i++;
		return sb.ToString();
	}
}
