using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public class GeneralUtils
{
	/// <summary>Lower-case hex MD5 of the UTF-8 text (32 characters), as the login sends passwords.</summary>
	public static string ToMd5(string text)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
		StringBuilder sb = new StringBuilder(32);
		for (int i = 0; i < hash.Length; i++)
		{
			sb.Append(hash[i].ToString("x2"));
		}
		return sb.ToString();
	}

	/// <summary>Calls action with each element of list and its index.</summary>
	public static void ForEach<T>(List<T> list, Action<T, int> action)
	{
		for (int i = 0; i < list.Count; i++)
		{
			action(list[i], i);
		}
	}
}
