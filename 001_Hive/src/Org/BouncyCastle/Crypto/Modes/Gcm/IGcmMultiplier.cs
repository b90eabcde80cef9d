/*
 * A GCM helper initialised with H that multiplies the given block x by H.
 */
namespace Org.BouncyCastle.Crypto.Modes.Gcm
{
    public interface IGcmMultiplier
    {
        void Init(byte[] H);
        void MultiplyH(byte[] x);
    }
}
