/*
 * Pkcs1TlsHttpClient sets Destination and ClientCertificate before connecting and sets the other
 * properties from its handshake callbacks. Describe joins whatever is set by then with "; ", so
 * the message shows how far the connection got.
 */
using System.Collections.Generic;

namespace talsaNex
{
    /// <summary>
    /// What the pkcs1 route learnt during one connection, filled in as the handshake goes on, for
    /// the error message.
    /// </summary>
    public class Pkcs1TlsDiagnosticContext
    {
        public string Destination { get; set; }
        public string ClientCertificate { get; set; }
        public string ServerVersion { get; set; }
        public string CipherSuite { get; set; }
        public bool ClientCertificateRequested { get; set; }
        public string ClientSignatureAlgorithm { get; set; }

        /// <summary>
        /// Destination, certificate and the request flag are always listed, while version, cipher
        /// suite and signature are listed only once set. A failure at TCP connect gives "destino
        /// h:443; certificado CN=x; servidor não pediu o certificado do cliente", because the flag
        /// is still false.
        /// </summary>
        public string Describe()
        {
            var parts = new List<string>();
            parts.Add("destino " + Destination);
            parts.Add("certificado " + ClientCertificate);
            if (ServerVersion != null) parts.Add("versão " + ServerVersion);
            if (CipherSuite != null) parts.Add("cipher suite " + CipherSuite);
            parts.Add(ClientCertificateRequested ? "servidor pediu o certificado do cliente" : "servidor não pediu o certificado do cliente");
            if (ClientSignatureAlgorithm != null) parts.Add("assinatura do cliente " + ClientSignatureAlgorithm);
            return string.Join("; ", parts);
        }
    }
}
