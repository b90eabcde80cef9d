/*
 * Transport states and kinds; Connecting and Polling, both 0, are the defaults of unset fields.
 */
namespace BestHTTP.SocketIO.Transports
{
    public enum TransportStates
    {
        Connecting,
        Opening,
        Open,
        Closed,
        Paused
    }

    public enum TransportTypes
    {
        Polling,
        WebSocket
    }
}
