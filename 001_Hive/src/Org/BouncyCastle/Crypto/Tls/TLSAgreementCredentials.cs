/*
 * TLS credentials that compute agreement bytes from a peer's public key.
 */
namespace Org.BouncyCastle.Crypto.Tls
{
    public interface TlsAgreementCredentials : TlsCredentials
    {
        byte[] GenerateAgreement(AsymmetricKeyParameter peerPublicKey);
    }
}
