using UnityEngine;

public static class Logger
{
    /// <summary>
    /// Passes the message straight to Unity's Debug.Log with nothing added.
    /// </summary>
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
