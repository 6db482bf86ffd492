/*
 * Sends HTTP requests by running curl.exe from the application folder as a child process and
 * reading its standard output. POST bodies and the bearer header go through temporary files that
 * are deleted afterwards. A status marker appended by -w lets RunCurlAndBuildResponse split the
 * body from the HTTP code. Requests use TLS 1.2 or later with the fixed cipher list.
 */
using Dalnovio.Common.Utils.source.Http;
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Dalnovio.Common.Utils.Http
{
    public class CurlHttpClient
    {
        private readonly string _curlPath;
        const string ciphers = "ECDHE-RSA-AES128-SHA256:ECDHE-RSA-AES256-SHA:AES128-SHA256:AES128-SHA";

        public CurlHttpClient()
        {
            // Construction throws FileNotFoundException when curl.exe is not beside the
            // executable, so it fails before any request is made.
            _curlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "curl.exe");

            if (!File.Exists(_curlPath))
                throw new FileNotFoundException("O arquivo curl.exe não foi encontrado na pasta do aplicativo.", _curlPath);
        }

        public string Get(string url)
        {
            // -i puts the response headers in the output and no -w marker is added, so the
            // returned string holds the status line, the headers and the body together.
            string args = $"--tlsv1.2 --ciphers \"{ciphers}\" -i -sS -H \"Content-Type: application/json\" \"{EscapeArg(url)}\"";
            return RunCurl(args);
        }

        /**
         * Executa o curl e separa body do status code.
         * Assumindo que você usou "-w \"\\n__HTTP_STATUS__:%{http_code}\"".
         */
        private ResponseHttp RunCurlAndBuildResponse(string args)
        {
            string raw = RunCurl(args);

            // Marcador que colocamos no final do curl via -w
            const string HttpStatusMarker = "__HTTP_STATUS__:";

            // LastIndexOf finds the marker that curl writes at the very end, so similar text
            // inside the body is not taken for it. Example: for raw text {"a":1}, a newline, then
            // __HTTP_STATUS__:201, the code becomes 201 and the body is {"a":1} plus that newline.
            int markerIndex = raw.LastIndexOf(HttpStatusMarker, StringComparison.Ordinal);

            ResponseHttp response = new ResponseHttp();

            if (markerIndex >= 0)
            {
                // Corpo da resposta (antes do marcador)
                string body = raw.Substring(0, markerIndex);

                // Parte depois do marcador: ex: "200"
                string statusPart = raw.Substring(markerIndex + HttpStatusMarker.Length).Trim();

                int statusCode;
                // A status that does not parse as an integer leaves code 0, which
                // ResponseHttp.Ok() treats as a failure.
                if (int.TryParse(statusPart, out statusCode))
                    response.code = statusCode;
                else
                    response.code = 0;

                response.message = body;
            }
            else
            {
                // fallback caso você esqueça de usar -w por algum motivo
                response.message = raw;
                response.code = 0;
            }

            return response;
        }

        // Base comum: TLS, ciphers, método POST
        private string BuildBaseArgs()
        {
            // -sS hides the progress meter but still writes error text to stderr; the trailing
            // space lets later pieces be appended directly.
            return $"--tlsv1.2 --ciphers \"{ciphers}\" -sS -X POST ";
        }

        // Escapa um valor para uso entre aspas na linha de comando
        private static string EscapeArg(string value)
        {
            // Follows Windows command-line quoting: backslashes before a quote are doubled and the
            // quote is escaped, so a"b becomes a\"b. Trailing backslashes are doubled so they do
            // not escape the closing quote the caller adds, so c:\dir\ becomes c:\dir\\.
            string escaped = Regex.Replace(value ?? string.Empty, "(\\\\*)\"", "$1$1\\\"");
            return Regex.Replace(escaped, "(\\\\+)$", "$1$1");
        }

        // Adiciona header customizado -> -H "Name: Value"
        private static string AddHeader(string args, string name, string value)
        {
            // A blank header name adds nothing; the name and value are escaped together as one
            // quoted argument.
            if (string.IsNullOrWhiteSpace(name))
                return args;

            // Atenção aos aspas: {name}: {value}
            return args + $"-H \"{EscapeArg(name + ": " + value)}\" ";
        }

        // Adiciona o header Authorization: Bearer token
        private static string AddBearerIfAny(string args, string token)
        {
            // This variant puts the token itself on the command line.
            if (!string.IsNullOrWhiteSpace(token))
                args += $"-H \"{EscapeArg("Authorization: Bearer " + token)}\" ";

            return args;
        }

        // Writes the Authorization header to a temporary file that curl reads through -H @file
        private static string AddBearerFileIfAny(string args, string token, out string headerFile)
        {
            headerFile = null;
            if (string.IsNullOrWhiteSpace(token))
                return args;

            // GetTempFileName creates the file, and headerFile is set first so the caller's
            // finally block can delete it; with a blank token no file is made and headerFile stays
            // null.
            headerFile = Path.GetTempFileName();
            File.WriteAllText(headerFile, "Authorization: Bearer " + token);
            return args + $"-H @\"{headerFile}\" ";
        }

        // Oculta o token nos argumentos exibidos
        private static string MaskToken(string args, string token)
        {
            // Replaces each occurrence of the token with *** only in the printed text; the real
            // arguments are not changed.
            return string.IsNullOrEmpty(token) ? args : args.Replace(token, "***");
        }

        // 1) POST com JSON no body
        public ResponseHttp PostJson(string url, string jsonBody, string token)
        {
            // cria arquivo temporário com o conteúdo
            string tempFile = Path.GetTempFileName();
            // The body is passed as a file through --data-binary @file, which sends it unchanged
            // and keeps it off the command line.
            File.WriteAllText(tempFile, jsonBody);
            string headerFile = null;

            try
            {
                string args = BuildBaseArgs();

                // Headers
                args = AddHeader(args, "Content-Type", "application/json");
                args = AddHeader(args, "Accept", "application/json");
                // The token is read by curl from a temporary header file, not from the process
                // command line.
                args = AddBearerFileIfAny(args, token, out headerFile);

                // Body e URL
                args += $"--data-binary @\"{tempFile}\" \"{EscapeArg(url)}\" -w \"\\n__HTTP_STATUS__:%{{http_code}}\"";

                Console.WriteLine("args:");
                Console.WriteLine(MaskToken(args, token));

                var resp = RunCurlAndBuildResponse(args);

                Console.WriteLine($"HTTP status: {resp.code}");
                Console.WriteLine(resp.message);

                return resp;
            }
            finally
            {
                // Deletion errors are swallowed so that cleanup cannot replace the returned
                // response or an exception already thrown.
                try { File.Delete(tempFile); } catch { }
                if (headerFile != null) try { File.Delete(headerFile); } catch { }
            }
        }

        // 2) POST com application/x-www-form-urlencoded
        public ResponseHttp PostForm(string url, string formData, string token = null)
        {
            string tempFile = Path.GetTempFileName();
            // A null form string is written as an empty body.
            File.WriteAllText(tempFile, formData ?? string.Empty);
            string headerFile = null;

            try
            {
                string args = BuildBaseArgs();

                args = AddHeader(args, "Content-Type", "application/x-www-form-urlencoded");
                args = AddHeader(args, "Accept", "application/json");
                args = AddBearerFileIfAny(args, token, out headerFile);

                args += $"--data-binary @\"{tempFile}\" \"{EscapeArg(url)}\" -w \"\\n__HTTP_STATUS__:%{{http_code}}\"";

                Console.WriteLine("args:");
                Console.WriteLine(MaskToken(args, token));

                var resp = RunCurlAndBuildResponse(args);

                Console.WriteLine($"HTTP status: {resp.code}");

                return resp;
            }
            finally
            {
                try { File.Delete(tempFile); } catch { }
                if (headerFile != null) try { File.Delete(headerFile); } catch { }
            }
        }

        private string RunCurl(string arguments)
        {
            var psi = new ProcessStartInfo
            {
                FileName = _curlPath,
                Arguments = arguments,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            using (var proc = new System.Diagnostics.Process())
            {
                proc.StartInfo = psi;
                proc.Start();

                string output = proc.StandardOutput.ReadToEnd();
                string error = proc.StandardError.ReadToEnd();

                proc.WaitForExit();

                // Without --fail, curl exits with 0 for HTTP error statuses, so only transport
                // failures such as connection or TLS errors reach this throw, carrying curl's
                // stderr text.
                if (proc.ExitCode != 0)
                    throw new InvalidOperationException($"curl falhou. Código: {proc.ExitCode}\nErro: {error}");

                return output;
            }
        }
    }
}
