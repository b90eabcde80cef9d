/*
 * Error kinds numbered 0 to 6 in declaration order; UnknownTransport is the default.
 */
namespace BestHTTP.SocketIO
{
    public enum SocketIOErrors
    {
        UnknownTransport,
        UnknownSid,
        BadHandshakeMethod,
        BadRequest,

        Internal,

        User,
        Custom
    }
}
