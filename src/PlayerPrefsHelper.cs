using UnityEngine;

/// <summary>
/// Typed access to PlayerPrefs. Values are kept under the plain keys given, so code that uses
/// PlayerPrefs directly reads the same values. A bool is stored as the int 1 or 0.
/// </summary>
public static class PlayerPrefsHelper
{
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    /// <summary>
    /// Saves at once, so the value survives the app being closed without a clean quit.
    /// </summary>
    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A key that was never set reads as false.
    /// </summary>
    public static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key, 0) != 0;
    }

    public static void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }
}
