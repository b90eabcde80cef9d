/*
 * Pluggable codec from object to JSON text, and from message JSON to a string-keyed dictionary.
 */
using System.Collections.Generic;

namespace BestHTTP.SignalR.JsonEncoders
{
    public interface IJsonEncoder
    {
        string Encode(object obj);
        IDictionary<string, object> DecodeMessage(string json);
    }
}
