/*
 * Contract between a Connection and one hub. The hub keeps a settable Connection reference, and
 * Call accepts an outgoing ClientMessage and reports success as a bool. The remaining members are
 * callbacks the connection invokes for incoming traffic, id lookups and shutdown.
 */
using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR.Hubs
{
    public interface IHub
    {
        Connection Connection { get; set; }

        bool Call(BestHTTP.SignalR.Messages.ClientMessage msg);

        /// <summary>
        /// Called by the connection when a message received for this hub.
        /// </summary>
        void OnMessage(BestHTTP.SignalR.Messages.IServerMessage msg);

        /// <summary>
        /// Called by the Connection when a call message received
        /// </summary>
        void OnMethod(MethodCallMessage msg);

        /// <summary>
        /// Called by the connection to check whether the message is part of this hub
        /// </summary>
         bool HasSentMessageId(ulong id);

         /// <summary>
         /// Called when the server instruct us to close.
         /// </summary>
         void Close();
    }
}
