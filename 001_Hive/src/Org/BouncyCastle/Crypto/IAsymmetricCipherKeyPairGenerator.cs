/*
 * A key pair generator that is initialised with parameters and then asked to generate pairs.
 */
namespace Org.BouncyCastle.Crypto
{
    public interface IAsymmetricCipherKeyPairGenerator
    {
        void Init(KeyGenerationParameters parameters);
        AsymmetricCipherKeyPair GenerateKeyPair();
    }
}
