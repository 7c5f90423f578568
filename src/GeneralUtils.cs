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

	/// <summary>The text of a player's state (PlayerStatus) on the friend rows.</summary>
	public static string CheckState(PlayerStatus status)
	{
		switch (status)
		{
			case PlayerStatus.online:
				return "在线";
			case PlayerStatus.GAMEING:
				return "游戏中";
			case PlayerStatus.GAMEING_CAMP:
				return "组队游戏中";
			default:
				return "离线";
		}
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
