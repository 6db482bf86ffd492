// Stand-in for the SERPRO API platform that valteNo, cybeTia and talsaNex call over
// HTTPS: the token endpoint (POST /authenticate: client certificate, Basic consumer key:secret,
// Role-Type TERCEIROS, grant_type=client_credentials) and the Integra Contador gateway
// (/integra-contador/v1/{Consultar|Emitir|Declarar|Apoiar}, Bearer + jwt_token, or the client
// certificate alone). It issues its own tokens, keeps the declarations it is sent and answers the
// other operations from them. Own code, written from the callers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SerproGateway
{
    public class Gateway : IDisposable
    {
        const string ServicePrefix = "/integra-contador/v1/";
        static readonly string[] Operations = { "Consultar", "Emitir", "Declarar", "Apoiar" };

        readonly TcpListener listener;
        readonly X509Certificate2 serverCertificate;
        readonly Org.BouncyCastle.X509.X509Certificate clientCa;
        readonly IDictionary<string, string> consumers;
        // access_token -> jwt_token issued with it; contribuinte -> last declaration received.
        readonly ConcurrentDictionary<string, string> tokens = new ConcurrentDictionary<string, string>();
        readonly ConcurrentDictionary<string, JObject> declarations = new ConcurrentDictionary<string, JObject>();
        int receipts;

        /// <param name="clientCaFile">PEM or DER certificate of the authority whose client certificates are accepted.</param>
        /// <param name="consumers">consumer key -> consumer secret.</param>
        public Gateway(IPEndPoint endPoint, X509Certificate2 serverCertificate, string clientCaFile, IDictionary<string, string> consumers)
        {
            listener = new TcpListener(endPoint);
            this.serverCertificate = serverCertificate;
            clientCa = new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(File.ReadAllBytes(clientCaFile));
            this.consumers = consumers;
        }

        public IPEndPoint EndPoint => (IPEndPoint)listener.LocalEndpoint;

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = listener.AcceptTcpClient(); }
                    catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Serve(client));
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose() => listener.Stop();

        void Serve(TcpClient client)
        {
            using (client)
            using (var ssl = new SslStream(client.GetStream(), false, (s, c, ch, e) => true))
            {
                try
                {
                    ssl.AuthenticateAsServer(serverCertificate, true, SslProtocols.Tls12, false);
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    var requestLine = ReadLine(ssl).Split(' ');
                    for (var line = ReadLine(ssl); line.Length > 0; line = ReadLine(ssl))
                    {
                        var colon = line.IndexOf(':');
                        headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                    }
                    string value;
                    if (headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                        Write(ssl, "HTTP/1.1 100 Continue\r\n\r\n");
                    // Only a Content-Length body is read here. A chunked request body, which an
                    // HTTP/1.1 server must be able to parse, is left unread, and the request is
                    // handled as if its body were empty.
                    var body = new byte[headers.TryGetValue("Content-Length", out value) ? int.Parse(value) : 0];
                    for (int read = 0, n; read < body.Length; read += n)
                        if ((n = ssl.Read(body, read, body.Length - read)) <= 0) throw new IOException("corpo incompleto");

                    int status;
                    var answer = Handle(requestLine[0], requestLine[1], headers, Encoding.UTF8.GetString(body), TrustedClient(ssl.RemoteCertificate), out status);
                    Console.WriteLine("{0} {1} -> {2}", requestLine[0], requestLine[1], status);
                    var content = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
                    Write(ssl, "HTTP/1.1 " + status + " " + (status == 200 ? "OK" : ((HttpStatusCode)status).ToString())
                        + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
                    ssl.Write(content, 0, content.Length);
                    ssl.Flush();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("SerproGateway: " + ex.GetType().Name + " - " + ex.Message);
                }
            }
        }

        JToken Handle(string method, string path, IDictionary<string, string> headers, string body, string client, out int status)
        {
            string authorization;
            headers.TryGetValue("Authorization", out authorization);
            if (path == "/authenticate" && method == "POST")
                return Authenticate(authorization, headers, body, client, out status);
            if (!path.StartsWith(ServicePrefix) || Array.IndexOf(Operations, path.Substring(ServicePrefix.Length).Split('/')[0]) < 0)
                return Error(status = 404, "Recurso não encontrado: " + path);

            // The gateway takes a token pair issued here, or, without Authorization, a trusted client certificate.
            string jwt, issuedJwt;
            headers.TryGetValue("jwt_token", out jwt);
            if (authorization == null ? client == null
                : !authorization.StartsWith("Bearer ") || !tokens.TryGetValue(authorization.Substring(7), out issuedJwt) || issuedJwt != jwt)
                return Error(status = 401, "Token de acesso ou jwt_token inválido, ou certificado do cliente ausente.");

            var segments = path.Substring(ServicePrefix.Length).Split('/');
            JObject request;
            if (method == "GET" && segments.Length == 2)
                request = new JObject { ["contribuinte"] = new JObject { ["numero"] = segments[1] } };
            else if (method == "POST")
            {
                try { request = JObject.Parse(body); }
                catch (JsonException ex) { return Error(status = 400, "Corpo JSON inválido: " + ex.Message); }
            }
            else
                return Error(status = 405, "Use POST /" + segments[0] + " ou GET /" + segments[0] + "/{contribuinte}.");

            var contribuinte = (string)request["contribuinte"]?["numero"];
            if (string.IsNullOrEmpty(contribuinte))
                return Error(status = 400, "contribuinte.numero não informado.");
            if (segments[0] == "Declarar" && method == "POST")
            {
                var dados = new JObject { ["numeroRecibo"] = Interlocked.Increment(ref receipts), ["declaracao"] = (string)request["pedidoDados"]?["dados"] };
                declarations[contribuinte] = dados;
                return Reply(request, status = 200, dados, "Declaração recebida.");
            }
            JObject held;
            if (!declarations.TryGetValue(contribuinte, out held))
                return Reply(request, status = 404, null, "Nenhuma declaração recebida do contribuinte " + contribuinte + ".");
            // Consultar, Emitir and Apoiar all answer with the last declaration held for the
            // contribuinte, whatever service pedidoDados names. The real gateway's reply depends
            // on the service requested.
            return Reply(request, status = 200, held, segments[0] + ": declaração do recibo " + held["numeroRecibo"] + ".");
        }

        JToken Authenticate(string authorization, IDictionary<string, string> headers, string body, string client, out int status)
        {
            string roleType, secret;
            if (client == null)
                return OAuthError(status = 401, "invalid_client", "Certificado digital do cliente ausente ou não confiável.");
            var credentials = authorization != null && authorization.StartsWith("Basic ")
                ? Encoding.ASCII.GetString(Convert.FromBase64String(authorization.Substring(6))).Split(new[] { ':' }, 2) : new string[0];
            if (credentials.Length != 2 || !consumers.TryGetValue(credentials[0], out secret) || secret != credentials[1])
                return OAuthError(status = 401, "invalid_client", "Consumer key ou consumer secret inválidos.");
            if (!headers.TryGetValue("Role-Type", out roleType) || roleType != "TERCEIROS")
                return OAuthError(status = 400, "invalid_request", "Cabeçalho Role-Type TERCEIROS não informado.");
            if (body.Trim() != "grant_type=client_credentials")
                return OAuthError(status = 400, "unsupported_grant_type", "Use grant_type=client_credentials.");

            var accessToken = Guid.NewGuid().ToString();
            var jwtToken = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
            // Tokens are kept for the life of the process and never checked against expires_in. An
            // access token therefore stays accepted past the 3600 seconds announced below, unlike
            // the real platform, whose tokens expire.
            tokens[accessToken] = jwtToken;
            status = 200;
            return new JObject { ["expires_in"] = 3600, ["scope"] = "default", ["token_type"] = "Bearer", ["access_token"] = accessToken, ["jwt_token"] = jwtToken };
        }

        // Subject of a client certificate issued by the accepted authority and valid now; null otherwise.
        string TrustedClient(X509Certificate certificate)
        {
            if (certificate == null) return null;
            try
            {
                var parsed = new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(certificate.GetRawCertData());
                parsed.CheckValidity();
                parsed.Verify(clientCa.GetPublicKey());
                return parsed.SubjectDN.ToString();
            }
            catch (Exception) { return null; }
        }

        static JObject Reply(JObject request, int status, JObject dados, string message)
        {
            var reply = new JObject();
            foreach (var name in new[] { "contratante", "autorPedidoDados", "contribuinte", "pedidoDados" })
                if (request[name] != null) reply[name] = request[name];
            reply["status"] = status;
            reply["dados"] = dados == null ? "" : dados.ToString(Formatting.None);
            reply["mensagens"] = new JArray(new JObject { ["codigo"] = status == 200 ? "Sucesso" : "Erro", ["texto"] = message });
            return reply;
        }

        static JObject Error(int status, string message) => new JObject { ["status"] = status, ["message"] = message };

        static JObject OAuthError(int status, string error, string description) => new JObject { ["error"] = error, ["error_description"] = description };

        static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            for (int b = stream.ReadByte(); b != '\n'; b = stream.ReadByte())
            {
                if (b < 0) throw new IOException("conexão encerrada no cabeçalho");
                if (b != '\r') line.Append((char)b);
            }
            return line.ToString();
        }

        static void Write(Stream stream, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
