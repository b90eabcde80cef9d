/*
 * Event and ack callbacks share one signature but are distinct delegate types, so neither converts
 * to the other.
 */
namespace BestHTTP.SocketIO.Events
{
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);

    public delegate void SocketIOAckCallback(Socket socket, Packet packet, params object[] args);
}
