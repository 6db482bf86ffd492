/*
 * Sends one GET or POST request to an HTTPS endpoint with a client certificate, then prints or
 * saves a JSON result. Main parses name:value arguments. SecureApiClient.SendRequest validates
 * them, loads the certificate and picks a TLS route. One route uses HttpClient over the platform
 * TLS stack and the other uses Pkcs1TlsHttpClient. MinimalHttp11 writes an HTTP/1.1 request and
 * parses the response on a raw stream, with caps on header and body size. SendRequest returns its
 * outcomes, failures included, as serialized ExecutionResponse objects whose messages name the
 * route and, for exceptions, the stage that failed.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using valteNo;

namespace talsaNex
{
    /// <summary>
    /// Runs a minimal HTTP/1.1 client exchange over an already open stream. It writes one request
    /// with Connection: close, then reads one response and decodes it to text.
    /// </summary>
    internal static class MinimalHttp11
    {
        /// <summary>
        /// Caps the body at 50 MiB (52,428,800 bytes), and EnsureBodyLimit enforces this for every
        /// kind of body framing.
        /// </summary>
        private const int MaximumBodyLength = 50 * 1024 * 1024;
        /// <summary>
        /// Maximum bytes buffered for one line. ReadLine runs this check before it appends each
        /// byte.
        /// </summary>
        private const int MaximumLineLength = 64 * 1024;
        /// <summary>
        /// Budget for the status line plus all header lines of one response, counted through the
        /// total that is passed by reference to ReadLine. Chunk-size lines and trailers each get
        /// their own fresh counter.
        /// </summary>
        private const int MaximumHeaderLength = 128 * 1024;

        /// <summary>
        /// Builds the request head as ASCII text and writes it, writes the UTF-8 body only for
        /// POST, then flushes. A null method becomes an empty verb and a null body becomes an empty
        /// payload. Connection: close asks the server to end the connection after the response,
        /// which ReadUntilClose depends on when no length is sent.
        /// </summary>
        public static void WriteRequest(System.IO.Stream stream, string method, Uri url, string body)
        {
            var normalizedMethod = (method ?? string.Empty).ToUpperInvariant();
            var payload = System.Text.Encoding.UTF8.GetBytes(body ?? string.Empty);
            // The fallback guarantees that the request line never has an empty target.
            var requestTarget = string.IsNullOrEmpty(url.PathAndQuery) ? "/" : url.PathAndQuery;
            var hostHeader = GetHostHeader(url);

            var request = new System.Text.StringBuilder();
            request.Append(normalizedMethod).Append(' ').Append(requestTarget).Append(" HTTP/1.1\r\n");
            request.Append("Host: ").Append(hostHeader).Append("\r\n");
            request.Append("Accept: application/json\r\n");
            request.Append("User-Agent: talsaNex\r\n");
            request.Append("Connection: close\r\n");

            // Only POST gets Content-Type and Content-Length. An empty POST body still sends
            // Content-Length: 0, while other verbs send no body headers at all.
            if (string.Equals(normalizedMethod, "POST", StringComparison.Ordinal))
            {
                request.Append("Content-Type: application/json; charset=utf-8\r\n");
                request.Append("Content-Length: ").Append(payload.Length.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append("\r\n");
            }

            request.Append("\r\n");

            // Headers go out as ASCII, while the payload is UTF-8, matching the charset declared
            // above.
            var headers = System.Text.Encoding.ASCII.GetBytes(request.ToString());
            stream.Write(headers, 0, headers.Length);
            if (string.Equals(normalizedMethod, "POST", StringComparison.Ordinal) && payload.Length > 0)
                stream.Write(payload, 0, payload.Length);
            stream.Flush();
        }

        /// <summary>
        /// Reads headers first, then a body chosen by status code and method, then decodes the text
        /// with the charset from Content-Type, falling back to UTF-8. The method argument only
        /// matters for HEAD, whose responses carry no body.
        /// </summary>
        public static HttpResult ReadResponse(System.IO.Stream stream, string method)
        {
            int statusCode;
            string reasonPhrase;
            Dictionary<string, string> headers;
            // Interim 1xx responses such as 100 Continue are skipped by reading the next header
            // block. 101 ends the loop because it switches protocols.
            do
            {
                ReadResponseHeaders(stream, out statusCode, out reasonPhrase, out headers);
            }
            while (statusCode >= 100 && statusCode < 200 && statusCode != 101);

            byte[] bodyBytes;
            // HEAD, 204, 304 and the one 1xx code that can reach here (101) have no body under
            // HTTP rules. Reading a body for them would block or consume bytes that are not part
            // of this response.
            if (string.Equals(method, "HEAD", StringComparison.OrdinalIgnoreCase) ||
                statusCode == 204 || statusCode == 304 || (statusCode >= 100 && statusCode < 200))
            {
                bodyBytes = new byte[0];
            }
            else
            {
                bodyBytes = ReadResponseBody(stream, headers);
            }

            string contentType;
            // A missing header leaves contentType null, which GetResponseEncoding treats as UTF-8.
            headers.TryGetValue("Content-Type", out contentType);
            var encoding = GetResponseEncoding(contentType);

            return new HttpResult
            {
                StatusCode = statusCode,
                ReasonPhrase = reasonPhrase,
                Body = encoding.GetString(bodyBytes),
                ContentType = contentType
            };
        }

        /// <summary>
        /// The total counter is shared by every ReadLine call in this method, so the 128 KiB limit
        /// covers the whole head. Example: "HTTP/1.1 404 Not Found" splits into at most three
        /// parts, giving status 404 and reason "Not Found". "HTTP/1.1 200" yields an empty reason.
        /// </summary>
        private static void ReadResponseHeaders(System.IO.Stream stream, out int statusCode, out string reasonPhrase, out Dictionary<string, string> headers)
        {
            var total = 0;
            var statusLine = ReadLine(stream, ref total);
            // ReadLine throws on end of stream, so an empty result here comes from a bare line
            // break arriving before the status line.
            if (string.IsNullOrEmpty(statusLine))
                throw new System.IO.IOException("O servidor fechou a conexão antes da linha de status HTTP.");

            var parts = statusLine.Split(new[] { ' ' }, 3);
            // NumberStyles.None rejects signs and whitespace, so "+200" fails to parse. The status
            // code is not range-checked.
            if (parts.Length < 2 || !parts[0].StartsWith("HTTP/1.", StringComparison.OrdinalIgnoreCase) ||
                !int.TryParse(parts[1], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out statusCode))
            {
                throw new System.IO.IOException("Linha de status HTTP inválida: " + statusLine);
            }

            reasonPhrase = parts.Length == 3 ? parts[2] : string.Empty;
            headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            while (true)
            {
                var line = ReadLine(stream, ref total);
                // The blank line ends the head.
                if (line.Length == 0) return;

                var separator = line.IndexOf(':');
                // A colon at index 0 means an empty header name, which is rejected the same way as
                // a missing colon.
                if (separator <= 0)
                    throw new System.IO.IOException("Cabeçalho HTTP inválido: " + line);

                var name = line.Substring(0, separator).Trim();
                var value = line.Substring(separator + 1).Trim();
                string existingValue;
                // Repeated headers are joined with commas under the first spelling seen. Because
                // the dictionary ignores case, "content-length" and "Content-Length" merge. Two
                // Content-Length values then become "10,10", which fails the numeric parse in
                // ReadResponseBody.
                if (headers.TryGetValue(name, out existingValue))
                    headers[name] = existingValue + "," + value;
                else
                    headers.Add(name, value);
            }
        }

        /// <summary>
        /// Chooses body framing in HTTP priority order: chunked Transfer-Encoding first, then
        /// Content-Length, otherwise read until the server closes the connection.
        /// </summary>
        private static byte[] ReadResponseBody(System.IO.Stream stream, IDictionary<string, string> headers)
        {
            string transferEncoding;
            if (headers.TryGetValue("Transfer-Encoding", out transferEncoding) &&
                HeaderContainsToken(transferEncoding, "chunked"))
            {
                return ReadChunkedBody(stream);
            }

            string contentLengthValue;
            if (headers.TryGetValue("Content-Length", out contentLengthValue))
            {
                long contentLength;
                // Example: "1024" reads exactly 1024 bytes, while "-5", "1e3" or "0x10" throw. The
                // size limit is checked before the cast, so checked((int)) cannot overflow for any
                // value that passes it.
                if (!long.TryParse(contentLengthValue.Trim(), System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out contentLength) || contentLength < 0)
                    throw new System.IO.IOException("Content-Length inválido: " + contentLengthValue);
                EnsureBodyLimit(contentLength);
                return ReadExactly(stream, checked((int)contentLength));
            }

            return ReadUntilClose(stream);
        }

        /// <summary>
        /// Decodes chunked framing into one buffer. Each size line is hex with optional
        /// ;extensions, followed by that many bytes and then CRLF. A size of zero ends the body
        /// after the trailers. Example: the size line "1a;name=v" means 26 data bytes. The running
        /// total is checked against the body limit before each chunk is read.
        /// </summary>
        private static byte[] ReadChunkedBody(System.IO.Stream stream)
        {
            using (var buffer = new System.IO.MemoryStream())
            {
                byte[] data;
                int next;
                do
                {
                    // Each size line gets a fresh header budget, so a long body made of many
                    // chunks does not use up MaximumHeaderLength.
                    var total = 0;
                    var sizeLine = ReadLine(stream, ref total);
                    var extensionSeparator = sizeLine.IndexOf(';');
                    long chunkSize;
                    // AllowHexSpecifier accepts hex digits without a 0x prefix. An empty or
                    // non-hex line throws.
                    if (!long.TryParse((extensionSeparator < 0 ? sizeLine : sizeLine.Substring(0, extensionSeparator)).Trim(),
                        System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture, out chunkSize) || chunkSize < 0)
                    {
                        throw new System.IO.IOException("Tamanho de chunk HTTP inválido: " + sizeLine);
                    }

                    if (chunkSize == 0)
                    {
                        // Trailer fields are read and discarded so the stream is left just past
                        // the final blank line.
                        ReadTrailers(stream);
                        return buffer.ToArray();
                    }

                    EnsureBodyLimit(buffer.Length + chunkSize);
                    data = ReadExactly(stream, checked((int)chunkSize));
                    buffer.Write(data, 0, data.Length);

                    // Each chunk's data must be followed by exactly CR then LF (13, 10). Anything
                    // else, including end of stream (-1), is rejected.
                    next = stream.ReadByte();
                    var lineFeed = stream.ReadByte();
                    if (next != 13 || lineFeed != 10)
                        throw new System.IO.IOException("Terminador de chunk HTTP inválido.");
                }
                while (true);
            }
        }

        /// <summary>
        /// Consumes trailer lines up to the blank line, under its own header budget.
        /// </summary>
        private static void ReadTrailers(System.IO.Stream stream)
        {
            var total = 0;
            while (ReadLine(stream, ref total).Length != 0)
            {
            }
        }

        /// <summary>
        /// Used when the response has neither chunked encoding nor Content-Length, so the body is
        /// whatever arrives before Read returns 0. This only terminates when the server closes the
        /// connection.
        /// </summary>
        private static byte[] ReadUntilClose(System.IO.Stream stream)
        {
            using (var buffer = new System.IO.MemoryStream())
            {
                var chunk = new byte[8192];
                int read;
                while ((read = stream.Read(chunk, 0, chunk.Length)) > 0)
                {
                    // The check runs before appending, so the buffer never holds more than 50 MiB
                    // when the exception is thrown.
                    EnsureBodyLimit(buffer.Length + read);
                    buffer.Write(chunk, 0, read);
                }
                return buffer.ToArray();
            }
        }

        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than requested. End of stream before
        /// length bytes is an error, and a length of 0 returns an empty array without reading.
        /// </summary>
        private static byte[] ReadExactly(System.IO.Stream stream, int length)
        {
            var buffer = new byte[length];
            var offset = 0;
            while (offset < length)
            {
                var read = stream.Read(buffer, offset, length - offset);
                if (read <= 0)
                    throw new System.IO.IOException("O servidor fechou a conexão antes do fim do corpo HTTP.");
                offset += read;
            }
            return buffer;
        }

        /// <summary>
        /// Reads bytes up to LF and returns them as ASCII without the line ending. A CR before the
        /// LF is dropped, and a lone LF also ends a line. Every byte, LF included, is counted into
        /// totalLength. End of stream mid-line throws, so callers never receive a partial line.
        /// </summary>
        private static string ReadLine(System.IO.Stream stream, ref int totalLength)
        {
            using (var buffer = new System.IO.MemoryStream())
            {
                while (true)
                {
                    var value = stream.ReadByte();
                    if (value < 0)
                        throw new System.IO.IOException("O servidor fechou a conexão durante os cabeçalhos HTTP.");
                    totalLength++;
                    if (totalLength > MaximumHeaderLength || buffer.Length > MaximumLineLength)
                        throw new System.IO.IOException("Cabeçalhos HTTP excedem o limite permitido.");

                    if (value == 10)
                    {
                        var bytes = buffer.ToArray();
                        var length = bytes.Length;
                        if (length > 0 && bytes[length - 1] == 13) length--;
                        return System.Text.Encoding.ASCII.GetString(bytes, 0, length);
                    }

                    buffer.WriteByte((byte)value);
                }
            }
        }

        /// <summary>
        /// Each comma-separated item is trimmed and compared with the token, ignoring case.
        /// </summary>
        private static bool HeaderContainsToken(string value, string token)
        {
            foreach (var item in value.Split(','))
            {
                if (string.Equals(item.Trim(), token, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Looks for the charset parameter after the media type, and only the first one counts.
        /// Example: "application/json; charset="ISO-8859-1"" yields ISO-8859-1 once the quotes are
        /// stripped. An unknown name makes GetEncoding throw ArgumentException and falls back to
        /// UTF-8, as does a missing parameter.
        /// </summary>
        private static System.Text.Encoding GetResponseEncoding(string contentType)
        {
            if (!string.IsNullOrEmpty(contentType))
            {
                var parts = contentType.Split(';');
                for (var index = 1; index < parts.Length; index++)
                {
                    var parameter = parts[index].Trim();
                    var separator = parameter.IndexOf('=');
                    if (separator <= 0) continue;
                    if (!string.Equals(parameter.Substring(0, separator).Trim(), "charset", StringComparison.OrdinalIgnoreCase))
                        continue;

                    var charset = parameter.Substring(separator + 1).Trim().Trim('"', '\'');
                    try
                    {
                        return System.Text.Encoding.GetEncoding(charset);
                    }
                    catch (ArgumentException)
                    {
                        return System.Text.Encoding.UTF8;
                    }
                }
            }
            return System.Text.Encoding.UTF8;
        }

        private static string GetHostHeader(Uri url)
        {
            var host = url.HostNameType == UriHostNameType.IPv6 ? "[" + url.DnsSafeHost + "]" : url.DnsSafeHost;
            return url.IsDefaultPort
                ? host
                : host + ":" + url.Port.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Throws rather than truncating, so a partial body is never returned as if complete.
        /// </summary>
        private static void EnsureBodyLimit(long bodyLength)
        {
            if (bodyLength > MaximumBodyLength)
                throw new System.IO.IOException("O corpo HTTP excede o limite de 50 MB.");
        }
    }

    /// <summary>
    /// Entry point that parses arguments, runs one request through SecureApiClient and writes out
    /// the JSON it returns.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Arguments take the form name:value, and only the first colon separates, so values such
        /// as URLs keep their own colons. Names are lowercased and quotes are removed from values.
        /// The first occurrence of a name wins, because TryAdd ignores duplicates.
        /// </summary>
        [STAThread]
        static async Task Main(string[] args)
        {
            var argsDic = new ConcurrentDictionary<string, string>();
            foreach (string arg in args)   {
                var parts = arg.Split(new[] { ':' }, 2);
                argsDic.TryAdd(parts[0].ToLower(), parts[1].Replace("\"", ""));
            }
            // verifica se passou o valor do certificado na posição 1 separada por dois pontos ':'
            // existe um limite para argumento certificado, primeiro é o identificador e o segundo é a senha
            // na qual não pode passar dois pontos ':'
            var passwordExists = "";
            // Example: certificate:A:B:pw yields identifier "A:B" and password "pw".
            // certificate:A:pw has only one colon inside the value, so it stays whole.
            if (!argsDic.TryGetValue("certificate_password", out passwordExists)) {
                var cert = "";
                if (argsDic.TryGetValue("certificate", out cert)) {
                    var totalN = cert.Count(c => c == ':');
                    if (totalN > 1) {
                        var indexN = cert.IndexOf(':');
                        if (indexN > -1) {
                            var dontReplace = cert.Substring(0, indexN);
                            var certSplited = cert.Substring(indexN+1).Split(new[] { ':' }, 2);
                            argsDic["certificate"] = (dontReplace + ":" + certSplited[0]).Replace("\"", "");
                            argsDic.TryAdd("certificate_password".ToLower(), certSplited[1].Replace("\"", ""));
                        }
                    }
                }
            }


            var outputFile = "";
            var inputFile = "";
            var method = "GET";
            var url = "";
            var certificate = "";
            var certificatePassword = "";
            var tlsRoute = "auto";

            // TryGetValue sets its out variable to null on a miss, so each default is assigned
            // again afterwards.
            if (!argsDic.TryGetValue("output", out outputFile)) outputFile = "";
            if (!argsDic.TryGetValue("input", out inputFile)) inputFile = "";
            if (!argsDic.TryGetValue("method", out method)) method = "GET";
            if (!argsDic.TryGetValue("url", out url)) url = "";
            if (!argsDic.TryGetValue("certificate", out certificate)) certificate = "";
            if (!argsDic.TryGetValue("certificate_password", out certificatePassword)) certificatePassword = "";
            // A tlsroute argument wins, then the TALSANEX_TLSROUTE environment variable; a blank
            // variable means auto.
            if (!argsDic.TryGetValue("tlsroute", out tlsRoute))
            {
                tlsRoute = Environment.GetEnvironmentVariable("TALSANEX_TLSROUTE");
                if (string.IsNullOrWhiteSpace(tlsRoute)) tlsRoute = "auto";
            }

            SecureApiClient client = new SecureApiClient();
            var response = "";
            // Any method other than GET goes through SendPost, which always sends POST.
            if (method.ToUpper() == "GET")
            {
                response = client.SendGet(url, certificate, certificatePassword, tlsRoute);
            }
            else
            {
                var inputValue = "";
                // Without an input file the POST body is empty, and SendRequest reports that as a
                // parameter error.
                if (inputFile != "")
                    inputValue = System.IO.File.ReadAllText(inputFile);

                response = client.SendPost(url, inputValue, certificate, certificatePassword, tlsRoute);
            }

            // The JSON goes to the named output file if one was given, otherwise to standard
            // output.
            if (outputFile != "")
                System.IO.File.WriteAllText(outputFile, response);
            else
                System.Console.WriteLine(response);

            // The exit code is 0 whenever this line runs. Request failures are reported through
            // statuscode in the JSON, not through the process exit code.
            System.Environment.Exit(0);
        }
    }

    /// <summary>
    /// Performs one certificate-authenticated request and returns its outcome as an
    /// ExecutionResponse JSON string.
    /// </summary>
    public class SecureApiClient
    {

        /// <summary>
        /// A GET request with an empty body.
        /// </summary>
        public string SendGet(string url, string certIdentifier, string certPass, string tlsRoute = "auto")
        {

            return SendRequest("GET", url, "", certIdentifier, certPass, null, tlsRoute);
        }

        public string SendPost(string url, string jsonBody, string certIdentifier, string certPass, string tlsRoute = "auto")
        {
            return SendRequest("POST", url, jsonBody, certIdentifier, certPass, null, tlsRoute);
        }

        /// <summary>
        /// Validates inputs, loads the certificate, resolves the TLS route, then sends through
        /// Pkcs1TlsHttpClient or HttpClient. A 2xx response gives statuscode 0 with the body as
        /// message; anything else gives 1 with a diagnostic. stage is updated before each step so
        /// the outer catch can name the step that failed.
        /// </summary>
        public string SendRequest(string method, string url, string body, string certIdentifier, string certPass, object headers, string tlsRoute = "auto")
        {
            var errors = "";
            var stage = "validação dos parâmetros";
            var selectedRoute = (tlsRoute ?? "auto").Trim().ToLowerInvariant();
            // Before the route is resolved, auto and invalid values are both labeled schannel in
            // error messages.
            var routeLabel = selectedRoute == "pkcs1" ? "pkcs1-capi" : "schannel";

            // All validation errors are collected one per line, so a single response reports every
            // missing or invalid parameter.
            if (url == "") errors = "Parâmetro url não informado.\n";
            if (certIdentifier == "") errors = errors + "Parâmetro certificate não informado.\n";
            // A POST with an empty body is rejected, while GET ignores the body.
            if (method.ToUpper() == "POST" & body == "") errors = errors + "Parâmetro input inválido ou não informado.\n";
            if (selectedRoute != "auto" && selectedRoute != "schannel" && selectedRoute != "pkcs1")
                errors = errors + "Parâmetro tlsroute inválido; use auto, schannel ou pkcs1.\n";

            if (errors != "")
                return SerializeError(routeLabel, errors);

            try
            {
                stage = "localização do certificado digital";
                var certificado = new CertificateFactory().getCert(certIdentifier, certPass);
                // A null certificate is reported directly, with its identifier, without going
                // through the catch.
                if (certificado == null)
                    return SerializeError(routeLabel, "Certificado[" + certIdentifier + "] não encontrado.");

                var automaticReason = "";
                // Only auto is resolved here. An explicit schannel or pkcs1 is used as given, and
                // its label carries no reason.
                if (selectedRoute == "auto")
                    selectedRoute = ChooseAutomaticRoute(certificado, url, out automaticReason);
                routeLabel = (selectedRoute == "pkcs1" ? "pkcs1-capi" : "schannel")
                    + (string.IsNullOrEmpty(automaticReason) ? "" : ", motivo: " + automaticReason);

                if (selectedRoute == "pkcs1")
                {
                    stage = "handshake TLS (rota pkcs1-capi)";
                    var pkcs1Client = new Pkcs1TlsHttpClient();
                    try
                    {
                        var pkcs1Response = pkcs1Client.Send(method, new Uri(url), body, certificado, 60000);
                        // A leading BOM is removed so the body serialized into JSON starts with
                        // the content itself.
                        var pkcs1Body = StripUtf8Bom(pkcs1Response.Body ?? "");
                        // Non-2xx statuses count as failures. The message carries the route, the
                        // status and a trimmed body, while httpbody keeps the full body.
                        if (pkcs1Response.StatusCode < 200 || pkcs1Response.StatusCode >= 300)
                        {
                            return JsonConvert.SerializeObject(new ExecutionResponse(1,
                                PrefixRoute(routeLabel, BuildHttpStatusMessage(pkcs1Response.StatusCode, pkcs1Response.ReasonPhrase, pkcs1Body)),
                                pkcs1Response.StatusCode, pkcs1Body));
                        }

                        return JsonConvert.SerializeObject(new ExecutionResponse(0, pkcs1Body, pkcs1Response.StatusCode, null));
                    }
                    catch (Pkcs1TlsException pkcs1Exception)
                    {
                        // Only Pkcs1TlsException gets the alert-aware message. Any other exception
                        // from this route reaches the outer catch with the pkcs1 handshake stage.
                        return SerializeError(routeLabel, BuildPkcs1DiagnosticMessage(pkcs1Exception));
                    }
                }

                // The schannel route: HttpClient offers the certificate for client authentication
                // through the platform TLS stack.
                stage = "configuração da conexão HTTPS";
                var handler = new HttpClientHandler();
                handler.ClientCertificates.Add(certificado);
                using (var http = new HttpClient(handler))
                {
                    http.DefaultRequestHeaders.Accept.Clear();
                    http.DefaultRequestHeaders.Add("Accept", "application/json");

                    HttpResponseMessage response;
                    stage = "envio da requisição HTTPS";
                    // Only GET and POST are supported here. Other methods throw inside the try and
                    // are reported under the sending stage.
                    if (method.ToUpper() == "GET")
                    {
                        response = http.GetAsync(url).GetAwaiter().GetResult();
                    }
                    else if (method.ToUpper() == "POST")
                    {
                        var content = new StringContent(body, System.Text.Encoding.UTF8, "application/json");
                        response = http.PostAsync(url, content).GetAwaiter().GetResult();
                    }
                    else
                    {
                        throw new Exception("Método HTTP não suportado: " + method);
                    }

                    stage = "leitura da resposta HTTP";
                    var httpStatusCode = (int)response.StatusCode;
                    // A null Content yields an empty body string.
                    var responseBody = response.Content == null
                        ? ""
                        : response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                    // IsSuccessStatusCode means 200 to 299, the same range the pkcs1 route checks.
                    if (!response.IsSuccessStatusCode)
                    {
                        return JsonConvert.SerializeObject(new ExecutionResponse(1,
                            PrefixRoute(routeLabel, BuildHttpStatusMessage(httpStatusCode, response.ReasonPhrase, responseBody)),
                            httpStatusCode, responseBody));
                    }

                    return JsonConvert.SerializeObject(new ExecutionResponse(0, responseBody, httpStatusCode, null));
                }
            }
            catch (Exception ex)
            {
                // Any exception from certificate loading onward becomes statuscode 1 JSON naming
                // the last stage reached.
                return SerializeError(routeLabel, BuildDiagnosticMessage(stage, ex));
            }
        }

        /// <summary>
        /// Example: 500, "Internal Server Error" and body "oops" give the status sentence with
        /// "(Internal Server Error)" followed by "Corpo da resposta: oops". Bodies longer than 2000
        /// characters are cut by Limit.
        /// </summary>
        private static string BuildHttpStatusMessage(int httpStatusCode, string reasonPhrase, string responseBody)
        {
            var message = new System.Text.StringBuilder();
            message.Append("O serviço respondeu com o código de status HTTP ").Append(httpStatusCode);
            if (!string.IsNullOrWhiteSpace(reasonPhrase))
                message.Append(" (").Append(reasonPhrase.Trim()).Append(")");
            message.Append(".");
            if (!string.IsNullOrWhiteSpace(responseBody))
                message.Append(" Corpo da resposta: ").Append(Limit(responseBody.Trim(), 2000));
            return message.ToString();
        }

        private static string PrefixRoute(string routeLabel, string message)
        {
            return "[rota TLS: " + routeLabel + "] " + message;
        }

        /// <summary>
        /// Adds the route prefix first, then limits the whole message to 4000 characters, plus the
        /// " [...]" marker when cut. The two-argument constructor leaves the HTTP fields null, so
        /// they are omitted from the JSON.
        /// </summary>
        private static string SerializeError(string routeLabel, string message)
        {
            return JsonConvert.SerializeObject(new ExecutionResponse(1, Limit(PrefixRoute(routeLabel, message), 4000)));
        }

        /// <summary>
        /// Only a single leading U+FEFF is removed.
        /// </summary>
        private static string StripUtf8Bom(string value)
        {
            return !string.IsNullOrEmpty(value) && value[0] == '\uFEFF' ? value.Substring(1) : value;
        }

        // Escolhe a rota TLS da requisição sem intervenção do usuário.
        // Padrão: SChannel. A rota PKCS#1 só é usada quando a chave está em CSP legado
        // de terceiros e o proxy do sistema não se aplica ao destino.
        private static string ChooseAutomaticRoute(System.Security.Cryptography.X509Certificates.X509Certificate2 certificado, string url, out string reason)
        {
            string providerName;
            int keyType;
            // When provider info is found, a nonzero keyType marks the key as legacy. Otherwise
            // KeyProviderInfo.IsLegacyCsp decides.
            var provedorIdentificado = KeyProviderInfo.TryGetProviderInfo(certificado, out providerName, out keyType);
            var chaveLegada = provedorIdentificado ? keyType != 0 : KeyProviderInfo.IsLegacyCsp(certificado);
            // Checks run in order and the first match wins: non-legacy key, Microsoft-named
            // provider, then system proxy. Only a third-party legacy key with no proxy reaches
            // pkcs1.
            if (!chaveLegada)
            {
                reason = "chave em KSP/CNG";
                return "schannel";
            }
            if (!string.IsNullOrEmpty(providerName)
                && providerName.StartsWith("Microsoft", StringComparison.OrdinalIgnoreCase))
            {
                reason = "CSP legado da Microsoft (compatível com RSA-PSS)";
                return "schannel";
            }
            if (SystemProxyApplies(url))
            {
                reason = "proxy do sistema configurado para o destino (a rota própria conecta direto)";
                return "schannel";
            }
            // providerName can be null when provider info was not found, and the reason then says
            // the provider is unidentified.
            reason = "chave em CSP legado de terceiros (" + (providerName ?? "provedor não identificado") + ")";
            return "pkcs1";
        }

        // Indica se o proxy do sistema seria aplicado pela pilha do .NET na conexão com o destino
        private static bool SystemProxyApplies(string url)
        {
            try
            {
                // Any failure, including an unparsable url, is treated as no proxy.
                var targetUri = new Uri(url);
                System.Net.IWebProxy proxy = System.Net.WebRequest.DefaultWebProxy;
                if (proxy == null || proxy.IsBypassed(targetUri)) return false;

                // GetProxy returns the target URI itself when no proxy is used, so a different URI
                // means the traffic would go through a proxy.
                Uri proxyUri = proxy.GetProxy(targetUri);
                return proxyUri != null
                    && !string.Equals(proxyUri.AbsoluteUri, targetUri.AbsoluteUri, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Starts with the TLS alert found in the inner chain, checking received alerts before sent
        /// ones. It then appends the staged diagnostic for the inner exception, or for the
        /// exception itself when there is no inner one. The context description is added when
        /// present, and the result is capped at 4000 characters.
        /// </summary>
        private static string BuildPkcs1DiagnosticMessage(Pkcs1TlsException exception)
        {
            var message = new System.Text.StringBuilder();
            var inner = exception.InnerException ?? exception;
            var receivedAlert = FindException<Org.BouncyCastle.Tls.TlsFatalAlertReceived>(inner);
            var sentAlert = FindException<Org.BouncyCastle.Tls.TlsFatalAlert>(inner);

            if (receivedAlert != null)
            {
                message.Append("O servidor TLS recusou a conexão: alerta ")
                    .Append(Org.BouncyCastle.Tls.AlertDescription.GetName(receivedAlert.AlertDescription))
                    .Append(" (").Append(receivedAlert.AlertDescription).Append("). ");
                AppendReceivedAlertHint(message, receivedAlert.AlertDescription);
            }
            else if (sentAlert != null)
            {
                message.Append("O cliente TLS recusou a conexão: alerta ")
                    .Append(Org.BouncyCastle.Tls.AlertDescription.GetName(sentAlert.AlertDescription))
                    .Append(" (").Append(sentAlert.AlertDescription).Append("). ");
            }

            message.Append(BuildDiagnosticMessage(exception.Stage, inner));

            var diagnosticContext = exception.DiagnosticContext == null
                ? null
                : exception.DiagnosticContext.Describe();
            if (!string.IsNullOrWhiteSpace(diagnosticContext))
                message.Append(" Diagnóstico TLS: ").Append(diagnosticContext).Append('.');

            return Limit(message.ToString(), 4000);
        }

        /// <summary>
        /// Only the listed alert codes add a hint; any other code adds nothing.
        /// </summary>
        private static void AppendReceivedAlertHint(System.Text.StringBuilder result, short alertDescription)
        {
            string hint = null;
            switch (alertDescription)
            {
                case 48: // unknown_ca
                    hint = "o servidor não reconhece a autoridade certificadora do certificado do cliente ou a cadeia enviada está incompleta";
                    break;
                case 42: // bad_certificate
                case 43: // unsupported_certificate
                case 46: // certificate_unknown
                    hint = "o servidor rejeitou o certificado do cliente";
                    break;
                case 40: // handshake_failure
                    hint = "sem cipher suite ou certificado aceitável para o servidor";
                    break;
                case 51: // decrypt_error
                    hint = "o servidor não validou a assinatura do certificado do cliente";
                    break;
                case 70: // protocol_version
                    hint = "versão TLS não aceita pelo servidor";
                    break;
            }

            if (hint != null)
                result.Append("Dica: ").Append(hint).Append(". ");
        }

        /// <summary>
        /// Walks from the given exception through InnerException and returns the first instance of
        /// TException, subclasses included, or null if there is none.
        /// </summary>
        private static TException FindException<TException>(Exception exception)
            where TException : Exception
        {
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                TException found = current as TException;
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// Produces the stage, the category, then each distinct message in the chain as "Type
        /// (HRESULT 0x........): message", joined by " -&gt; ". Empty messages are skipped, and so
        /// are repeats of an earlier message, ignoring case. Example: an IOException wrapping a
        /// SocketException gives two entries.
        /// </summary>
        private static string BuildDiagnosticMessage(string stage, Exception exception)
        {
            var effectiveException = Unwrap(exception);
            var category = GetCategory(effectiveException);
            var result = new System.Text.StringBuilder();
            result.Append("Falha durante ").Append(stage).Append(". ");
            result.Append("Possível causa: ").Append(category).Append(". ");
            result.Append("Erro técnico: ");

            var parts = new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (Exception current = effectiveException; current != null; current = current.InnerException)
            {
                var message = (current.Message ?? "").Trim();
                if (message.Length == 0 || !parts.Add(message)) continue;
                // parts.Count counts accepted messages, so the separator goes before every entry
                // except the first.
                if (parts.Count > 1) result.Append(" -> ");
                // HResult prints as eight uppercase hex digits, and negative values appear in
                // two's complement. For example, -2146232800 prints as 80131620.
                result.Append(current.GetType().Name)
                    .Append(" (HRESULT 0x")
                    .Append(current.HResult.ToString("X8"))
                    .Append("): ")
                    .Append(message);
            }

            return Limit(result.ToString(), 4000);
        }

        /// <summary>
        /// Flattens nested AggregateExceptions. A single inner exception is returned so the
        /// category and chain describe it directly, while several stay wrapped.
        /// </summary>
        private static Exception Unwrap(Exception exception)
        {
            var aggregate = exception as AggregateException;
            if (aggregate == null) return exception;

            aggregate = aggregate.Flatten();
            return aggregate.InnerExceptions.Count == 1 ? aggregate.InnerExceptions[0] : aggregate;
        }

        /// <summary>
        /// Walks the chain outermost first and returns the first match. At each level it tests TLS
        /// alerts, socket codes, WebException status, cryptographic and cancellation types, then
        /// message keywords. Because keywords are tested per level, an outer message mentioning
        /// "ssl" wins over a socket error deeper in the chain. Chains with no match get the generic
        /// text.
        /// </summary>
        private static string GetCategory(Exception exception)
        {
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                var receivedFatalAlert = current as Org.BouncyCastle.Tls.TlsFatalAlertReceived;
                if (receivedFatalAlert != null)
                {
                    return "servidor TLS recusou: alerta "
                        + Org.BouncyCastle.Tls.AlertDescription.GetName(receivedFatalAlert.AlertDescription)
                        + " (" + receivedFatalAlert.AlertDescription + ")";
                }

                var bouncyCastleFatalAlert = current as Org.BouncyCastle.Tls.TlsFatalAlert;
                if (bouncyCastleFatalAlert != null)
                {
                    return "cliente TLS recusou: alerta "
                        + Org.BouncyCastle.Tls.AlertDescription.GetName(bouncyCastleFatalAlert.AlertDescription)
                        + " (" + bouncyCastleFatalAlert.AlertDescription + ")";
                }

                var socket = current as System.Net.Sockets.SocketException;
                if (socket != null)
                {
                    // Socket codes not listed fall through to the later checks at the same level.
                    switch (socket.SocketErrorCode)
                    {
                        case System.Net.Sockets.SocketError.HostNotFound:
                        case System.Net.Sockets.SocketError.TryAgain:
                        case System.Net.Sockets.SocketError.NoData:
                            return "falha de DNS ao localizar o servidor de destino";
                        case System.Net.Sockets.SocketError.TimedOut:
                            return "tempo limite excedido ao conectar ao servidor de destino";
                        case System.Net.Sockets.SocketError.NetworkDown:
                        case System.Net.Sockets.SocketError.NetworkUnreachable:
                        case System.Net.Sockets.SocketError.ConnectionRefused:
                        case System.Net.Sockets.SocketError.HostUnreachable:
                            return "bloqueio ou indisponibilidade de rede na conexão HTTPS/443";
                    }
                }

                var web = current as System.Net.WebException;
                if (web != null)
                {
                    switch (web.Status)
                    {
                        case System.Net.WebExceptionStatus.NameResolutionFailure:
                        case System.Net.WebExceptionStatus.ProxyNameResolutionFailure:
                            return "falha de DNS ou de resolução do proxy";
                        case System.Net.WebExceptionStatus.Timeout:
                            return "tempo limite excedido na comunicação com o servidor de destino";
                        case System.Net.WebExceptionStatus.ConnectFailure:
                            return "bloqueio de firewall, proxy ou indisponibilidade da conexão HTTPS/443";
                        case System.Net.WebExceptionStatus.TrustFailure:
                            return "cadeia de certificação do servidor não confiável ou certificados raiz do Windows desatualizados";
                        case System.Net.WebExceptionStatus.SecureChannelFailure:
                            return "falha no canal TLS; verifique TLS 1.2, atualizações do Windows e compatibilidade do certificado digital e de seu middleware";
                    }
                }

                if (current is System.Security.Cryptography.CryptographicException)
                    return "falha ao acessar o certificado digital ou sua chave privada; para A3, verifique token, PIN, bloqueio e middleware";

                if (current is TaskCanceledException)
                    return "tempo limite excedido ou requisição cancelada";

                // Keyword matching is lowercase substring search, so for example "token" also
                // matches longer words that contain it.
                var message = (current.Message ?? "").ToLowerInvariant();
                if (message.Contains("ssl") || message.Contains("tls") ||
                    message.Contains("secure channel") || message.Contains("canal seguro") ||
                    message.Contains("handshake"))
                {
                    return "falha de TLS ou na autenticação mútua com o certificado digital";
                }
                if (message.Contains("keyset") || message.Contains("private key") ||
                    message.Contains("chave privada") || message.Contains("smart card") ||
                    message.Contains("cartão inteligente") || message.Contains("token"))
                {
                    return "falha ao acessar o certificado digital ou sua chave privada; para A3, verifique token e middleware";
                }
            }

            return "erro não classificado na comunicação HTTPS; consulte os detalhes técnicos abaixo";
        }

        /// <summary>
        /// Cuts to maximumLength and appends " [...]", so a cut result is six characters longer
        /// than the limit. Null and empty strings pass through unchanged.
        /// </summary>
        private static string Limit(string value, int maximumLength)
        {
            return string.IsNullOrEmpty(value) || value.Length <= maximumLength
                ? value
                : value.Substring(0, maximumLength) + " [...]";
        }
    }

    /// <summary>
    /// JSON shape of every result: statuscode is 0 for success and 1 for failure. message holds the
    /// response body on success or the diagnostic on failure.
    /// </summary>
    class ExecutionResponse
    {
        public int statuscode { get; set; }
        public string message { get; set; }

        /// <summary>
        /// Código de status HTTP retornado pelo serviço acessado. Campos nulos são omitidos no JSON.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? httpstatuscode { get; set; }

        /// <summary>Corpo da resposta HTTP, preservado para diagnóstico de erros pelo consumidor.</summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string httpbody { get; set; }

        /// <summary>
        /// Leaves both HTTP fields null, so they are left out of the JSON.
        /// </summary>
        public ExecutionResponse(int statuscode, string message)
        {
            this.statuscode = statuscode;
            this.message = message;
        }

        /// <summary>
        /// Sets the HTTP fields. Success callers pass a null body, so only httpstatuscode appears
        /// in that case.
        /// </summary>
        public ExecutionResponse(int statuscode, string message, int httpstatuscode, string httpbody)
            : this(statuscode, message)
        {
            this.httpstatuscode = httpstatuscode;
            this.httpbody = httpbody;
        }
    }
}
