/*
 * Server message contract: it reports its MessageTypes kind and fills itself from untyped parsed
 * data through Parse.
 */
using System;

namespace BestHTTP.SignalR.Messages
{
    public interface IServerMessage
    {
        MessageTypes Type { get; }

        void Parse(object data);
    }
}
