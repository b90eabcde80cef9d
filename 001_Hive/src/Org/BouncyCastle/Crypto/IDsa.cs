/*
 * A DSA-style signer. Init chooses signing or verifying and takes key parameters.
 * GenerateSignature returns the r and s values, and VerifySignature checks them against a message.
 */
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

namespace Org.BouncyCastle.Crypto
{
    public interface IDsa
    {
        string AlgorithmName { get; }
        void Init(bool forSigning, ICipherParameters parameters);

        BigInteger[] GenerateSignature(
            byte[] message);

        bool VerifySignature(
            byte[] message,
            BigInteger r,
            BigInteger s);
    }
}
