using System.Collections.Generic;
using System.Globalization;

public static class StringUtil
{
    /// <summary>
    /// A random nickname from the name table: one prefix and one suffix of NameConfig.
    /// </summary>
    public static string GetName()
    {
        List<string> prefixes = NameConfig.prefixList;
        List<string> suffixes = NameConfig.suffixList;
        if (prefixes.Count == 0 || suffixes.Count == 0)
        {
            return "";
        }
        return prefixes[UnityEngine.Random.Range(0, prefixes.Count)] + suffixes[UnityEngine.Random.Range(0, suffixes.Count)];
    }

    /// <summary>
    /// 999 stays "999"; 1000 and more are shown in thousands, e.g. 12345 as "12.3K".
    /// </summary>
    public static string NumToKString(uint num)
    {
        if (num < 1000)
        {
            return num.ToString();
        }
        return (num / 1000f).ToString("0.#", CultureInfo.InvariantCulture) + "K";
    }
}
