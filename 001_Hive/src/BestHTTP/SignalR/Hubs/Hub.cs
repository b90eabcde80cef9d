/*
 * Callback types a hub raises for a method call's progress, result and failure, each paired with
 * the original client message. It also declares two forms of incoming method call: the whole
 * MethodCallMessage, or its method name and arguments.
 */
using BestHTTP.Extensions;
using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR.Hubs
{
    public delegate void OnMethodProgressDelegate(Hub hub, ClientMessage originialMessage, ProgressMessage progress);
    public delegate void OnMethodResultDelegate(Hub hub, ClientMessage originalMessage, ResultMessage result);
    public delegate void OnMethodFailedDelegate(Hub hub, ClientMessage originalMessage, FailureMessage error);
    public delegate void OnMethodCallCallbackDelegate(Hub hub, MethodCallMessage methodCall);
    public delegate void OnMethodCallDelegate(Hub hub, string method, params object[] args);
}
