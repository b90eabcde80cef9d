// Stand-in for BestHTTP's Server-Sent Events EventSource and Message: the types the bundled
// callbacks name. Nothing in the game opens an event source, so they have no members.
namespace BestHTTP.ServerSentEvents
{
    public class EventSource
    {
    }

    public sealed class Message
    {
    }
}
