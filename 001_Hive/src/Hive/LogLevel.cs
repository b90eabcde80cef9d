namespace Hive
{
    /// <summary>
    /// Log level of the native part of the foundation.
    /// </summary>
    public enum LogLevel
    {
        Off = 0,
        Error = 1,
        Warning = 2,
        Info = 3,
        Debug = 4,
        Verbose = 5
    }
}
