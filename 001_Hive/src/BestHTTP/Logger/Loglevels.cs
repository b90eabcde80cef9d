/*
 * Byte-backed log levels that rise in value with severity, from All at 0 to None at 5, in
 * declaration order.
 */
namespace BestHTTP.Logger
{
    /// <summary>
    /// Controls which messages are writen out to the output, but any custom Logger implementation can redefine it's meaning.
    /// </summary>
    /// <remarks>
    /// <para><seealso cref="Information"/> messages are sent for Debug builds only.</para>
    /// <para><seealso cref="Warning"/> will be always sent on any builds.</para>
    /// <para><seealso cref="Error"/> will be always sent on any builds.</para>
    /// <para><seealso cref="Exception"/> where Exceptions happen on any builds.</para>
    /// </remarks>
    public enum Loglevels : byte
    {
        /// <summary>
        /// Internal information are verbosed and it should be used only to diagnose possible problems of the plugin.
        /// </summary>
        All,
        Information,
        Warning,
        Error,
        Exception,
        /// <summary>
        /// Highest value, 5, so as a threshold it sits above every message level, Exception being
        /// 4.
        /// </summary>
        None
    }
}
