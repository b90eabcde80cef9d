/*
 * Callback types and lifecycle states for a server-sent events source. Each callback receives the
 * EventSource that raised it, and the state callback gets both the old and the new States, so a
 * handler can react to one transition such as Open to Retrying.
 */
namespace BestHTTP.ServerSentEvents
{
    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);

    /// <summary>
    /// A delegate named OnErrorDelegate also exists in BestHTTP.SignalR, taking a Connection, so
    /// files importing both namespaces must qualify the name.
    /// </summary>
    public delegate void OnErrorDelegate(EventSource eventSource, string error);
    public delegate bool OnRetryDelegate(EventSource eventSource); // return true if you want to abort the retry process
    public delegate void OnMessageDelegate(EventSource eventSource, Message message);
    public delegate void OnGeneralEventDelegate(EventSource eventSource);
    public delegate void OnEventDelegate(EventSource eventSource, Message message);


    public enum States
    {
        /// <summary>
        /// Initial state.
        /// </summary>
        Initial,

        /// <summary>
        /// Connecting to the server.
        /// </summary>
        Connecting,

        /// <summary>
        /// Open, remain connected to the server.
        /// </summary>
        Open,

        /// <summary>
        /// The plugin will retry to connect to the server after waiting the amount of time specified in the RetryTime property.
        /// </summary>
        Retrying,

        /// <summary>
        /// Closing the connection.
        /// </summary>
        Closing,

        /// <summary>
        /// Closed. See the Error property for more information about the reason of the closure.
        /// </summary>
        Closed
    }
}
