namespace BestHTTP.WebSocket.Extensions
{
    /// <summary>
    /// Interface for websocket extensions. More info here: http://tools.ietf.org/html/rfc6455#section-9
    /// </summary>
    public interface IExtension
    {
        /// <summary>
        /// Called before sending the upgrade request. Can be used to fill out parameters.
        /// </summary>
        void AddNegotiation(HTTPRequest request);

        /// <summary>
        /// Negotiation step by the server. If the extension returns true then weberSocket will use this extension.
        /// </summary>
        bool ParseNegotiation(WebSocketResponse resp);

        /// <summary>
        /// Takes a frame waiting to be sent and can override its functioning. This should not modify the payload!
        /// </summary>
        byte GetFrameHeader(BestHTTP.WebSocket.Frames.WebSocketFrame writer, byte inFlag);

        /// <summary>
        /// Called before a frame's data sent out.
        /// </summary>
        byte[] Encode(BestHTTP.WebSocket.Frames.WebSocketFrame writer);

        /// <summary>
        /// Called after a frame recieved.
        /// </summary>
        byte[] Decode(byte header, byte[] data);
    }
}
