/*
 * Looks up localized text by id in the 'loca' text resource, which is read into a dictionary on
 * the first lookup. An unknown id is returned unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public static class LocaManager
{
    private static Dictionary<string, string> strings;

    public static string GetString(string _locaId)
    {
        if (strings == null)
        {
            LoadStrings();
        }

        string text;
        if (strings.TryGetValue(_locaId, out text))
        {
            return text;
        }

        Debug.LogWarning("loca id not found: " + _locaId);
        return _locaId;
    }

    // one 'KEY=text' a line
    private static void LoadStrings()
    {
        strings = new Dictionary<string, string>();
        TextAsset file = (TextAsset)Resources.Load("loca");
        foreach (string line in file.text.Split('\n'))
        {
            int ix = line.IndexOf('=');
            // Lines without '=' or with an empty key are dropped. A repeated key overwrites the
            // earlier one, and text after the first '=' may itself contain '='.
            if (ix > 0)
            {
                strings[line.Substring(0, ix).Trim()] = line.Substring(ix + 1).Trim();
            }
        }
    }
}
