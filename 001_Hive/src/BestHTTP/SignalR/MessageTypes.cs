/*
 * Kinds of server message, reported through IServerMessage.Type, from KeepAlive to Progress.
 */
namespace BestHTTP.SignalR
{
    public enum MessageTypes
    {
        KeepAlive,
        Data,
        Multiple,
        Result,
        Failure,
        MethodCall,
        Progress
    }
}
