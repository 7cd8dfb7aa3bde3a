/*
 * Searches template text held as a list of lines and parses single "key:value" lines.
 */
using System;
using System.Collections.Generic;


public static class TemplateUtilities
{
    public static List<int> findLinesWith(List<string> lines, string match)
    {
        List<int> list = new List<int>();

        // Collects every index whose line contains match; with no hits the list is empty.
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i].IndexOf(match) > -1)
                list.Add(i);
        }

        return list;
    }

    public static int findLineIndex(List<string> lines, string lineText)
    {
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i].IndexOf(lineText) > -1)
                return i;
        }
        // Only the first containing line is returned; -1 when none contains lineText.
        return -1;
    }

    public static bool ReadKeyValue(string line, string key, out string value)
    {
        if (line.IndexOf(":") < 0)
        {
            value = "";
            UnityEngine.Debug.Log("No : char");
            return false;
        }

        string[] _Parts = line.Split(':');

        // Exactly one colon is allowed, so "a:b:c" fails.
        if (_Parts.Length != 2)
        {
            value = "";
            UnityEngine.Debug.Log("invalid length");
            return false;
        }


        // Key match ignores case but not spaces: line "Width:100" with key "WIDTH" gives value
        // "100", while "Width :100" fails.
        if (key.ToLower() != _Parts[0].ToLower())
        {
            value = "";
            UnityEngine.Debug.Log("no key match");
            return false;
        }

        // The value is returned untrimmed, so "key: 5" yields " 5".
        value = _Parts[1];

        return true;
    }
}
