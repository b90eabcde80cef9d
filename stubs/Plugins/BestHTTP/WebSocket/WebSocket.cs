// Stand-in for BestHTTP's WebSocket, WebSocketResponse and frame types: the types the bundled
// WebSocket callbacks and IExtension name. Nothing in the game opens a WebSocket, so they have no
// members.
namespace BestHTTP.WebSocket
{
    public sealed class WebSocket
    {
    }

    public sealed class WebSocketResponse : HTTPResponse
    {
    }
}

namespace BestHTTP.WebSocket.Frames
{
    public sealed class WebSocketFrame
    {
    }

    public sealed class WebSocketFrameReader
    {
    }
}
