/*
 * Shared HTTP enums for protocol kind, request method and retry cause, plus a protocol polling
 * interface and the connection-recycled callback type.
 */
namespace BestHTTP
{
    public enum SupportedProtocols
    {
        Unknown,
        HTTP,
        WebSocket,
        ServerSentEvents
    }

    /// <summary>
    /// Byte-backed, so a method value fits in a single byte.
    /// </summary>
    public enum HTTPMethods : byte
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch,
        Merge
    }

    internal enum RetryCauses
    {
        None,
        Reconnect,
        Authenticate,
        ProxyAuthenticate
    }

    public interface IProtocol
    {
        bool IsClosed { get; }

        void HandleEvents();
    }

    internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);
}
