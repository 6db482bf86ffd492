/*
 * Send opens a TCP connection with a timeout, runs a BouncyCastle handshake driven by the nested
 * Client, then hands the TLS stream to MinimalHttp11 for one request and one response. A stage
 * variable follows each step, and any failure is rethrown as Pkcs1TlsException carrying that stage
 * and the diagnostic context. Client's callbacks fill that context during Connect, so the message
 * shows what the handshake reached before it failed. Client offers only TLS 1.2 and sends SNI for
 * DNS names only. Its Authentication checks the server certificate, picks an RSA PKCS#1 algorithm
 * from the server's CertificateRequest and builds the client chain, and Signer makes the signature
 * with the .NET RSA key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Tls;
using Org.BouncyCastle.Tls.Crypto;
using Org.BouncyCastle.Tls.Crypto.Impl.BC;
using CertificateRequest = Org.BouncyCastle.Tls.CertificateRequest;
using HashAlgorithm = Org.BouncyCastle.Tls.HashAlgorithm;

namespace talsaNex
{
    /// <summary>
    /// The pkcs1 route: HTTPS over a TLS 1.2 connection of BouncyCastle's own, in which the client
    /// certificate proves itself with an RSA PKCS#1 v1.5 signature made by the certificate's key
    /// where it is (for keys whose provider cannot sign RSA-PSS). The server certificate is checked
    /// against the system's trusted roots and the host name.
    /// </summary>
    public class Pkcs1TlsHttpClient
    {
        /// <summary>
        /// One connection carries one request. The certificate must not be null: its Subject is
        /// read on the next line, outside the try, so a null certificate throws without being
        /// wrapped.
        /// </summary>
        public HttpResult Send(string method, Uri url, string body, X509Certificate2 certificate, int timeoutMs)
        {
            var context = new Pkcs1TlsDiagnosticContext { Destination = url.Host + ":" + url.Port, ClientCertificate = certificate.Subject };
            // The stage is updated before each step, so the catch names the step that was in
            // progress when the exception arose.
            var stage = "conexão TCP";
            try
            {
                using (var tcp = new TcpClient())
                {
                    // Wait returns false when timeoutMs elapses first, which gives a
                    // TimeoutException. A refused or failed connect instead surfaces as an
                    // AggregateException, which is unwrapped below.
                    if (!tcp.ConnectAsync(url.Host, url.Port).Wait(timeoutMs))
                        throw new TimeoutException("Tempo limite de conexão excedido (" + timeoutMs + " ms).");
                    // These timeouts bound each blocking socket read or write during the handshake
                    // and HTTP exchange, not the exchange as a whole.
                    tcp.ReceiveTimeout = timeoutMs;
                    tcp.SendTimeout = timeoutMs;

                    stage = "handshake TLS";
                    var protocol = new TlsClientProtocol(tcp.GetStream());
                    // Connect blocks until the handshake ends. A TlsFatalAlert thrown from
                    // Client's callbacks aborts it and is reported under the stage "handshake
                    // TLS".
                    protocol.Connect(new Client(url.Host, certificate, context));

                    stage = "envio da requisição HTTP";
                    MinimalHttp11.WriteRequest(protocol.Stream, method, url, body);
                    stage = "leitura da resposta HTTP";
                    var result = MinimalHttp11.ReadResponse(protocol.Stream, method);
                    // Closing ends the TLS session once the response has been read; the using
                    // block then disposes the socket.
                    protocol.Close();
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Unwrapping keeps the socket error from ConnectAsync readable, e.g. "Falha
                // durante conexão TCP: <socket message>". Only the first inner exception is kept.
                throw new Pkcs1TlsException(stage, context, ex is AggregateException ? ex.InnerException : ex);
            }
        }

        /// <summary>
        /// BcTlsCrypto does all the TLS cryptography in BouncyCastle. The one exception is the
        /// client signature, which Signer makes with the certificate's own key.
        /// </summary>
        private class Client : DefaultTlsClient
        {
            private readonly string host;
            private readonly X509Certificate2 certificate;
            private readonly Pkcs1TlsDiagnosticContext context;

            public Client(string host, X509Certificate2 certificate, Pkcs1TlsDiagnosticContext context)
                : base(new BcTlsCrypto())
            {
                this.host = host;
                this.certificate = certificate;
                this.context = context;
            }

            /// <summary>
            /// Only TLS 1.2 is offered. A server that will not negotiate it fails in the handshake
            /// stage.
            /// </summary>
            protected override ProtocolVersion[] GetSupportedVersions() => ProtocolVersion.TLSv12.Only();

            /// <summary>
            /// SNI carries host names only. For an IP literal this returns null, so no server_name
            /// extension is sent, as the TLS server_name extension does not allow addresses.
            /// </summary>
            protected override IList<ServerName> GetSniServerNames() =>
                Uri.CheckHostName(host) == UriHostNameType.Dns
                    ? new List<ServerName> { new ServerName(NameType.host_name, System.Text.Encoding.ASCII.GetBytes(host)) }
                    : null;

            public override void NotifyServerVersion(ProtocolVersion serverVersion)
            {
                base.NotifyServerVersion(serverVersion);
                // Recorded after the base call, e.g. "TLS 1.2", so a failure later in the
                // handshake still shows the version.
                context.ServerVersion = serverVersion.ToString();
            }

            public override void NotifySelectedCipherSuite(int selectedCipherSuite)
            {
                base.NotifySelectedCipherSuite(selectedCipherSuite);
                // Shown as four hex digits: suite 49199 becomes "0xC02F".
                context.CipherSuite = "0x" + selectedCipherSuite.ToString("X4");
            }

            /// <summary>
            /// A new Authentication is built per handshake and holds the Client, to reach its host,
            /// certificate, context and Crypto.
            /// </summary>
            public override TlsAuthentication GetAuthentication() => new Authentication(this);

            private class Authentication : TlsAuthentication
            {
                private readonly Client client;

                public Authentication(Client client) { this.client = client; }

                public void NotifyServerCertificate(TlsServerCertificate serverCertificate)
                {
                    var received = serverCertificate.Certificate;
                    if (received == null || received.IsEmpty)
                        throw new TlsFatalAlert(AlertDescription.bad_certificate, "O servidor não enviou certificado.");
                    // The first certificate received is taken as the leaf, and the rest go into
                    // ExtraStore as possible intermediates. The chain must still end at a root the
                    // system trusts, and revocation is not checked.
                    var leaf = new X509Certificate2(received.GetCertificateAt(0).GetEncoded());
                    using (var chain = new X509Chain())
                    {
                        chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                        for (var i = 1; i < received.Length; i++)
                            chain.ChainPolicy.ExtraStore.Add(new X509Certificate2(received.GetCertificateAt(i).GetEncoded()));
                        if (!chain.Build(leaf))
                            throw new TlsFatalAlert(AlertDescription.certificate_unknown, "Cadeia do certificado do servidor não confiável: "
                                + string.Join(", ", chain.ChainStatus.Select(s => s.StatusInformation.Trim())));
                    }
                    // The name check looks at subjectAltName entries only, with no fallback to the
                    // subject CN. It fails when the extension is absent (names null), and an entry
                    // whose value n[1] is not a string never matches.
                    var names = new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(leaf.RawData).GetSubjectAlternativeNames();
                    if (names == null || !names.Any(n => MatchesHost(n[1] as string, client.host)))
                        throw new TlsFatalAlert(AlertDescription.certificate_unknown, "O certificado do servidor não é de " + client.host + ".");
                }

                /// <summary>
                /// A wildcard covers exactly one left-most label. "*.example.com" becomes
                /// ".example.com", which is compared with the host from its first dot, so
                /// "api.example.com" matches, while "a.b.example.com" (".b.example.com") and
                /// "example.com" (".com") do not. A host with no dot past its first character is
                /// compared whole.
                /// </summary>
                private static bool MatchesHost(string name, string host)
                {
                    if (name == null) return false;
                    if (name.StartsWith("*.") && host.IndexOf('.') > 0)
                        return string.Equals(name.Substring(1), host.Substring(host.IndexOf('.')), StringComparison.OrdinalIgnoreCase);
                    return string.Equals(name, host, StringComparison.OrdinalIgnoreCase);
                }

                /// <summary>
                /// BouncyCastle calls this only when the server sends a CertificateRequest. The
                /// flag is set first so the context records the request even if the checks below
                /// fail.
                /// </summary>
                public TlsCredentials GetClientCredentials(CertificateRequest certificateRequest)
                {
                    client.context.ClientCertificateRequested = true;
                    // This takes the first entry, in the server's own order, that pairs the rsa
                    // (PKCS#1 v1.5) signature with SHA-256, SHA-384, SHA-512 or SHA-1. When the
                    // list is absent, the ?. yields null and the handshake fails below.
                    var algorithm = certificateRequest.SupportedSignatureAlgorithms?.FirstOrDefault(a => a.Signature == SignatureAlgorithm.rsa
                        && (a.Hash == HashAlgorithm.sha256 || a.Hash == HashAlgorithm.sha384 || a.Hash == HashAlgorithm.sha512 || a.Hash == HashAlgorithm.sha1));
                    if (algorithm == null)
                        throw new TlsFatalAlert(AlertDescription.handshake_failure, "O servidor não aceita assinatura RSA PKCS#1 do cliente.");
                    // Recorded as, e.g., "rsa_pkcs1_sha256".
                    client.context.ClientSignatureAlgorithm = "rsa_pkcs1_" + HashAlgorithm.GetName(algorithm.Hash);

                    // The client's chain up to, not including, its root.
                    var certificates = new List<TlsCertificate>();
                    // The result of Build is not checked; ChainElements still holds the
                    // certificates found. The first element, the client's own certificate, is
                    // always taken, and any later one whose subject equals its issuer (a
                    // self-signed root) is skipped.
                    using (var chain = new X509Chain())
                    {
                        chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                        chain.Build(client.certificate);
                        foreach (var element in chain.ChainElements)
                            if (certificates.Count == 0 || element.Certificate.Subject != element.Certificate.Issuer)
                                certificates.Add(client.Crypto.CreateCertificate(element.Certificate.RawData));
                    }
                    // If the chain produced no elements, the client's certificate is sent alone.
                    if (certificates.Count == 0)
                        certificates.Add(client.Crypto.CreateCertificate(client.certificate.RawData));
                    return new Signer(new Certificate(certificates.ToArray()), algorithm, client.certificate);
                }
            }
        }

        /// <summary>Signs the handshake with the certificate's own key (RSA, PKCS#1 v1.5).</summary>
        private class Signer : TlsCredentialedSigner
        {
            private readonly X509Certificate2 certificate;

            public Signer(Certificate chain, SignatureAndHashAlgorithm algorithm, X509Certificate2 certificate)
            {
                Certificate = chain;
                SignatureAndHashAlgorithm = algorithm;
                this.certificate = certificate;
            }

            public Certificate Certificate { get; }

            public SignatureAndHashAlgorithm SignatureAndHashAlgorithm { get; }

            /// <summary>
            /// BouncyCastle passes the finished handshake hash. SignHash adds the PKCS#1 DigestInfo
            /// for the named hash, so the name must match the hash the server was promised. Only
            /// the four hashes allowed at the selection above can arrive here, and anything not
            /// SHA-1, SHA-384 or SHA-512 maps to SHA-256.
            /// </summary>
            public byte[] GenerateRawSignature(byte[] hash)
            {
                // This yields null when the certificate has no RSA private key, which becomes a
                // CryptographicException inside the handshake.
                var key = certificate.GetRSAPrivateKey();
                if (key == null)
                    throw new CryptographicException("O certificado não tem chave privada RSA acessível.");
                var name = SignatureAndHashAlgorithm.Hash == HashAlgorithm.sha1 ? HashAlgorithmName.SHA1
                    : SignatureAndHashAlgorithm.Hash == HashAlgorithm.sha384 ? HashAlgorithmName.SHA384
                    : SignatureAndHashAlgorithm.Hash == HashAlgorithm.sha512 ? HashAlgorithmName.SHA512 : HashAlgorithmName.SHA256;
                return key.SignHash(hash, name, RSASignaturePadding.Pkcs1);
            }

            /// <summary>
            /// Returning no stream signer makes BouncyCastle compute the hash itself and call
            /// GenerateRawSignature with it.
            /// </summary>
            public TlsStreamSigner GetStreamSigner() => null;
        }
    }
}
