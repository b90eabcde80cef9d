namespace Org.BouncyCastle.Crypto.Tls
{
    public interface TlsAuthentication
    {
        /**
        * Called by the protocol handler to report the server certificate, only if {@link
        * AbstractTlsKeyExchange#requiresServerCertificate()} returns true.
        * 
        * <br>(Failure to properly handle the server certificate is one cause of associating with the
        * wrong peer and MitM attack.)
        * 
        * @param serverCertificate the server {@link Certificate} received during the handshake
        * @throws IOException
        */
        void NotifyServerCertificate(Certificate serverCertificate);

        /**
        * Return client credentials in response to server's certificate request, or null for none.
        * 
        * @param context
        *            {@link TlsContext} of the current connection.
        * @param certificateRequest
        *            {@link CertificateRequest} containing the server's certificate request.
        * @return A {@link TlsCredentials} object or null for no client authentication.
        * @throws IOException
        * 
        * @see {@link CertificateRequest}
        */
        TlsCredentials GetClientCredentials(TlsContext context, CertificateRequest certificateRequest);
    }
}
