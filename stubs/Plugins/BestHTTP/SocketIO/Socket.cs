// Stand-in for BestHTTP's Socket.IO Socket and Packet: the types the bundled event callbacks name.
// Nothing in the game opens a Socket.IO connection, so they have no members.
namespace BestHTTP.SocketIO
{
    public sealed class Socket
    {
    }

    public sealed class Packet
    {
    }
}
