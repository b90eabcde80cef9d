using UnityEngine;
/// <summary>
/// Custom class for replacing the Debug class. In order to avoid all debug in release mode
/// </summary>
public sealed class CustomDebug
{
    public static readonly string DEFINE_DEBUG = "DEBUG_TARGET";

#if UNITY_EDITOR || DEBUG_TARGET
    public static bool Enable { get { return true; } }
#else

        public static bool Enable { get { return false; } }
#endif
    public static void Log(object message)
    {
        if (Enable)
        {
            UnityEngine.Debug.Log(message);
        }
    }
    public static void Log(object message, Object context)
    {
        if (Enable)
        {
            UnityEngine.Debug.Log(message, context);
        }
    }
    public static void LogWarning(object message)
    {
        if (Enable)
        {
            UnityEngine.Debug.LogWarning(message);
        }
    }
    public static void LogWarning(object message, Object context)
    {
        if (Enable)
        {
            UnityEngine.Debug.LogWarning(message, context);
        }
    }
    public static void LogError(object message)
    {
        if (Enable)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
    public static void LogError(object message, Object context)
    {
        if (Enable)
        {
            UnityEngine.Debug.LogError(message, context);
        }
    }

    public static void LogFormat(string format, params object[] args)
    {
        if (Enable)
        {
            UnityEngine.Debug.LogFormat(format, args);
        }
    }
}
