/*
 * Verifies data, either a whole array or a slice given by offset and length.
 */
namespace Org.BouncyCastle.Crypto
{
    public interface IVerifier
    {
        bool IsVerified(byte[] data);

        bool IsVerified(byte[] source, int off, int length);
    }
}
