using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's text table. Init reads Resources/Localization, a plain text asset with one
/// "key=value" a line: the key is trimmed, the value is everything after the first '=' as written
/// (so it may start with a space), and "\n" in a value is a line break. Blank lines and lines
/// starting with '#' are skipped; a later line with the same key wins.
/// </summary>
public static class Localizator
{
    const string TableAsset = "Localization";

    static readonly Dictionary<string, string> table = new Dictionary<string, string>();

    public static bool isInited { get; private set; }

    /// <summary>
    /// Loads the table; a second call reloads it. A missing asset is logged and leaves the table
    /// empty, and isInited still turns true so the menu does not wait forever.
    /// </summary>
    public static void Init()
    {
        table.Clear();
        TextAsset asset = Resources.Load<TextAsset>(TableAsset);
        if (asset != null)
        {
            Parse(asset.text);
        }
        else
        {
            Debug.LogError("Localizator: Resources/" + TableAsset + " not found");
        }
        isInited = true;
    }

    /// <summary>
    /// The text for key, or the key itself when the table has no such entry.
    /// </summary>
    public static string GetString(string key)
    {
        if (!isInited)
        {
            Init();
        }
        string value;
        if (key != null && table.TryGetValue(key, out value))
        {
            return value;
        }
        return key;
    }

    /// <summary>
    /// A text that is a key as a whole gives its entry ("Low"). Otherwise each [key] token in it is
    /// replaced by its entry ("[kph]", "120[kph]"); tokens and texts with no entry stay as they are.
    /// </summary>
    public static string Localize(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        if (!isInited)
        {
            Init();
        }
        string value;
        if (table.TryGetValue(text, out value))
        {
            return value;
        }
        if (text.IndexOf('[') < 0)
        {
            return text;
        }
        StringBuilder result = new StringBuilder(text.Length);
        int pos = 0;
        while (pos < text.Length)
        {
            int open = text.IndexOf('[', pos);
            int close = open < 0 ? -1 : text.IndexOf(']', open + 1);
            if (close < 0)
            {
                result.Append(text, pos, text.Length - pos);
                break;
            }
            result.Append(text, pos, open - pos);
            string key = text.Substring(open + 1, close - open - 1);
            if (table.TryGetValue(key, out value))
            {
                result.Append(value);
            }
            else
            {
                result.Append(text, open, close - open + 1);
            }
            pos = close + 1;
        }
        return result.ToString();
    }

    static void Parse(string text)
    {
        string[] lines = text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
            {
                continue;
            }
            int eq = line.IndexOf('=');
            if (eq <= 0)
            {
                Debug.LogWarning("Localizator: line " + (i + 1) + " has no key=value");
                continue;
            }
            string key = line.Substring(0, eq).Trim();
            table[key] = line.Substring(eq + 1).Replace("\\n", "\n");
        }
    }
}
