// Stand-in for the remote HTTPS service that obmeVo calls with a client certificate
// (the real one is not reachable from here). Own code, written from obmeVo's calls.
// Usage: ClientCertEcho <port> <server.pfx> <password>
// Listens on 127.0.0.1:<port> over TLS, asks each caller for a client certificate and answers
// with what it received: method, path, the client certificate's subject, serial and thumbprint,
// and the request body. A query parameter status=NNN makes it answer with that status code.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ClientCertEcho
{
    static class Program
    {
        static X509Certificate2 serverCert;

        static void Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("Uso: ClientCertEcho <porta> <servidor.pfx> <senha>");
                Environment.Exit(2);
            }
            serverCert = new X509Certificate2(args[1], args[2]);
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Ouvindo em https://127.0.0.1:" + args[0] + "/");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => Atender(client));
            }
        }

        static void Atender(TcpClient client)
        {
            try
            {
                using (client)
                using (var ssl = new SslStream(client.GetStream(), false, (s, c, ch, e) => true))
                {
                    ssl.AuthenticateAsServer(serverCert, true, SslProtocols.Tls12, false);
                    string cabecalho = LerCabecalho(ssl);
                    string[] linha = cabecalho.Split(new[] { "\r\n" }, StringSplitOptions.None)[0].Split(' ');
                    Match tamanho = Regex.Match(cabecalho, @"^Content-Length:\s*(\d+)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                    if (Regex.IsMatch(cabecalho, @"^Expect:\s*100-continue", RegexOptions.IgnoreCase | RegexOptions.Multiline))
                        Escrever(ssl, "HTTP/1.1 100 Continue\r\n\r\n");
                    // The body length comes only from Content-Length, so a chunked request is
                    // echoed with an empty body. HTTP/1.1 requires every recipient to parse the
                    // chunked transfer coding.
                    byte[] corpo = new byte[tamanho.Success ? int.Parse(tamanho.Groups[1].Value) : 0];
                    for (int lido = 0, n; lido < corpo.Length; lido += n)
                        if ((n = ssl.Read(corpo, lido, corpo.Length - lido)) == 0) break;

                    var cert = ssl.RemoteCertificate == null ? null : new X509Certificate2(ssl.RemoteCertificate);
                    Match status = Regex.Match(linha[1], @"[?&]status=(\d{3})");
                    int codigo = status.Success ? int.Parse(status.Groups[1].Value) : 200;
                    string resposta = new XElement("eco",
                        new XElement("metodo", linha[0]),
                        new XElement("caminho", linha[1]),
                        new XElement("certificado", cert?.Subject ?? ""),
                        new XElement("serial", cert?.SerialNumber ?? ""),
                        new XElement("thumbprint", cert?.Thumbprint ?? ""),
                        new XElement("corpo", Encoding.UTF8.GetString(corpo))).ToString();
                    byte[] saida = Encoding.UTF8.GetBytes(resposta);
                    Escrever(ssl, "HTTP/1.1 " + codigo + " Eco\r\nContent-Type: application/xml; charset=utf-8\r\nContent-Length: "
                        + saida.Length + "\r\nConnection: close\r\n\r\n");
                    ssl.Write(saida);
                    ssl.Flush();
                    Console.WriteLine(linha[0] + " " + linha[1] + " -> " + codigo + " certificado: " + (cert?.Subject ?? "(nenhum)"));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Erro: " + e.Message);
            }
        }

        static string LerCabecalho(Stream s)
        {
            var buffer = new MemoryStream();
            int b;
            while ((b = s.ReadByte()) >= 0)
            {
                buffer.WriteByte((byte)b);
                long n = buffer.Length;
                if (n >= 4 && buffer.GetBuffer()[n - 4] == '\r' && buffer.GetBuffer()[n - 3] == '\n' && buffer.GetBuffer()[n - 2] == '\r' && buffer.GetBuffer()[n - 1] == '\n')
                    break;
            }
            return Encoding.ASCII.GetString(buffer.ToArray());
        }

        static void Escrever(Stream s, string texto)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(texto);
            s.Write(bytes, 0, bytes.Length);
            s.Flush();
        }
    }
}
