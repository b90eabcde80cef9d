namespace Org.BouncyCastle.Crypto
{
    public interface ISignerWithRecovery
		: ISigner
	{
		/// <summary>Returns true if this signer supports message recovery.</summary>
		bool HasFullMessage();

		/// <summary>Returns true if the signer has recovered the full message as part of signature verification.</summary>
		byte[] GetRecoveredMessage();

		/// <summary>Perform an update with the recovered message before adding any other data. This must
		/// be the first update method called, and calling it will result in signature verification
		/// if the signature is verifiable.</summary>
		void UpdateWithRecoveredMessage(byte[] signature);
	}
}
