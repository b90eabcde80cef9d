/*
 * A verifier factory that exposes algorithm details and creates stream calculators.
 */
namespace Org.BouncyCastle.Crypto
{
    public interface IVerifierFactory
    {
        object AlgorithmDetails { get; }

        IStreamCalculator CreateCalculator();
    }
}
