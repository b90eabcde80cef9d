/*
 * Enums for a SignalR connection: protocol version, lifecycle state, transport kind, and the
 * RequestTypes tag that OnPrepareRequestDelegate passes with each HTTP request.
 */
namespace BestHTTP.SignalR
{
    /// <summary>
    /// Byte-backed and numbered from 0 in declaration order, so Protocol_2_0 is both the lowest
    /// value and the default.
    /// </summary>
    public enum ProtocolVersions : byte
    {
        Protocol_2_0,
        Protocol_2_1,
        Protocol_2_2
    }

    public enum ConnectionStates
    {
        Initial,

        /// <summary>
        /// The client tries to acquire authentication data
        /// </summary>
        Authenticating,

        /// <summary>
        /// Client sends the /signalr/negotiate request
        /// </summary>
        Negotiating,

        /// <summary>
        /// Connecting -> /signalr/connect
        /// </summary>
        Connecting,

        /// <summary>
        /// /signalr/start response received and parsed.
        /// </summary>
        Connected,

        /// <summary>
        /// Any kind of non user initiated, automated reconnect
        /// </summary>
        Reconnecting,

        Closed
    }

    /// <summary>
    /// Shares its name with the TransportTypes enum in BestHTTP.SocketIO.Transports, so code
    /// importing both namespaces must qualify it.
    /// </summary>
    public enum TransportTypes
    {
        WebSocket,
        ServerSentEvents,
        LongPoll
    }

    public enum RequestTypes
    {
        Negotiate,
        Connect,
        Start,
        Poll,
        Send,
        Reconnect,
        Abort,
        Ping
    }
}
