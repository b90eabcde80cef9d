// Stand-in for BestHTTP's HTTPRequest, HTTPResponse and ConnectionBase: the types the bundled
// request delegates name. Nothing in the game builds or sends a request, so they have no members;
// there is no network here.
namespace BestHTTP
{
    public sealed class HTTPRequest
    {
    }

    public class HTTPResponse
    {
    }

    internal abstract class ConnectionBase
    {
    }
}
