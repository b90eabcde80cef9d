/*
 * A signature factory that exposes algorithm details and creates stream calculators.
 */
namespace Org.BouncyCastle.Crypto
{
    public interface ISignatureFactory
    {
        object AlgorithmDetails { get; }

        IStreamCalculator CreateCalculator();
    }
}
