using UnityEngine;

/// <summary>
/// The game's own log calls; they go straight to the engine's Debug log.
/// </summary>
public static class CDebug
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}
