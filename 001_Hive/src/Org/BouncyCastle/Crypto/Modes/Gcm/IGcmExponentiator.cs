/*
 * A GCM helper initialised with x that writes a power of x into output.
 */
namespace Org.BouncyCastle.Crypto.Modes.Gcm
{
    public interface IGcmExponentiator
    {
        void Init(byte[] x);

        void ExponentiateX(long pow, byte[] output);
    }
}
