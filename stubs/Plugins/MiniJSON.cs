// Stand-in for MiniJSON, the small JSON helper that ships with Unity plug-ins: jsonEncode writes
// dictionaries (as objects), lists (as arrays), strings, numbers, bools and null as JSON text.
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
}
