// Stand-in for BestHTTP's SignalR client types (Connection, Hub, the hub messages, the
// authentication provider contract, TransportBase and its states): the types the bundled SignalR
// callbacks and IHub name. Nothing in the game opens a SignalR connection, so they have no members.
namespace BestHTTP.SignalR
{
    public sealed class Connection
    {
    }
}

namespace BestHTTP.SignalR.Authentication
{
    public interface IAuthenticationProvider
    {
    }
}

namespace BestHTTP.SignalR.Hubs
{
    public class Hub
    {
    }
}

namespace BestHTTP.SignalR.Messages
{
    public struct ClientMessage
    {
    }

    public sealed class MethodCallMessage
    {
    }

    public sealed class ResultMessage
    {
    }

    public sealed class FailureMessage
    {
    }

    public sealed class ProgressMessage
    {
    }
}

namespace BestHTTP.SignalR.Transports
{
    public abstract class TransportBase
    {
    }

    public enum TransportStates
    {
    }
}
