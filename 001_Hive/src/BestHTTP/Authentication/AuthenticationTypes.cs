/*
 * Authentication schemes; Unknown is value 0 and so the default of an unset field, followed by
 * Basic and Digest.
 */
using BestHTTP.Extensions;

namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        /// <summary>
        /// Unknown authentication. The library will first send a request to the server without any Authorization header.
        /// </summary>
        Unknown,

        Basic,
        Digest
    }
}
