/*
 * Anything that can yield its ASN.1 object form through ToAsn1Object.
 */
namespace Org.BouncyCastle.Asn1
{
    public interface IAsn1Convertible
    {
        Asn1Object ToAsn1Object();
    }
}
