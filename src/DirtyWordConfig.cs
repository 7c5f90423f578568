using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Words refused in names: &lt;word value=""/&gt; under "Config".
/// </summary>
public class DirtyWordConfig
{
    public static List<string> wordList = new List<string>();

    public static void Parse(XmlNode node)
    {
        wordList = new List<string>();
        foreach (XmlNode item in node.SelectNodes("word"))
        {
            string word = item.Attributes["value"].Value.Trim();
            if (word.Length > 0)
            {
                wordList.Add(word);
            }
        }
    }

    /// <summary>
    /// True when the text holds any dirty word, letters compared without case.
    /// </summary>
    public static bool CheckIsDirtyWord(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return false;
        }
        foreach (string word in wordList)
        {
            if (str.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
        }
        return false;
    }
}
