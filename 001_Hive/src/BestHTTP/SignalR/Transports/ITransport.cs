/*
 * Transport state-change callback that carries the transport plus its old and new state.
 */
using BestHTTP.SignalR.Hubs;
using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR.Transports
{
    public delegate void OnTransportStateChangedDelegate(TransportBase transport, TransportStates oldState, TransportStates newState);
}
