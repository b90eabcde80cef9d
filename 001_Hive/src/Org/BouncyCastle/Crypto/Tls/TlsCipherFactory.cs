namespace Org.BouncyCastle.Crypto.Tls
{
    public interface TlsCipherFactory
    {
        /**
        * Create a {@link TlsCipher} that utilizes a pair of {@link TlsBlockCipher} and MAC algorithm.
        * 
        * @param context
        *            the {@link TlsContext} of the current {@link TlsPeer peer}.
        * @param encryptionAlgorithm
        *            an {@link EncryptionAlgorithm}.
        * @param macAlgorithm
        *            a {@link MacAlgorithm}.
        * @return the {@link TlsCipher} instantiated by this {@link TlsCipherFactory}.
        *
        * @throws IOException
        */
        TlsCipher CreateCipher(TlsContext context, int encryptionAlgorithm, int macAlgorithm);
    }
}
