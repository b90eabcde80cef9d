/*
 * Contract for hub messages that carry a 64-bit invocation id.
 */
namespace BestHTTP.SignalR.Messages
{
    public interface IHubMessage
    {
        ulong InvocationId { get; }
    }
}
