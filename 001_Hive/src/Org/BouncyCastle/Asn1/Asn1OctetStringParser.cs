/*
 * A parser that exposes ASN.1 octet string contents as a Stream.
 */
using System.IO;

namespace Org.BouncyCastle.Asn1
{
    public interface Asn1OctetStringParser
        : IAsn1Convertible
    {
        Stream GetOctetStream();
    }
}
