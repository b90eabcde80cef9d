using Org.BouncyCastle.Math;

namespace Org.BouncyCastle.Crypto
{
    public interface IBasicAgreement
    {
        void Init(
            ICipherParameters parameters);

        int GetFieldSize();

        /// <returns>A shared secret generated with the second party's (possibly partial) public key.</returns>
        BigInteger CalculateAgreement(ICipherParameters pubKey);
    }
}
