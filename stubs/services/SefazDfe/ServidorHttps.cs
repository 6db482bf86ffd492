// Part of the stand-ins for the remote services of welbeRo: a small HTTPS server on a
// loopback port (0 = a free one) that hands each request (one per connection) to a handler.
// With exigirCertificadoCliente the TLS handshake asks for a client certificate and refuses
// connections that present none, as the SEFAZ services do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace SefazDfe
{
    public class ServidorHttps : IDisposable
    {
        private readonly TcpListener ouvinte;
        private readonly X509Certificate2 certificado;
        private readonly bool exigirCertificadoCliente;
        private readonly Func<(string metodo, string caminho, Dictionary<string, string> cabecalhos, string corpo), (int status, string tipo, string corpo)> tratar;

        public ServidorHttps(X509Certificate2 certificado, bool exigirCertificadoCliente, int porta,
            Func<(string metodo, string caminho, Dictionary<string, string> cabecalhos, string corpo), (int status, string tipo, string corpo)> tratar)
        {
            this.certificado = certificado;
            this.exigirCertificadoCliente = exigirCertificadoCliente;
            this.tratar = tratar;
            ouvinte = new TcpListener(IPAddress.Loopback, porta);
            ouvinte.Start();
            new Thread(Aceitar) { IsBackground = true }.Start();
        }

        public int Porta => ((IPEndPoint)ouvinte.LocalEndpoint).Port;

        public string Endereco => "https://localhost:" + Porta;

        private void Aceitar()
        {
            try
            {
                while (true)
                {
                    TcpClient cliente = ouvinte.AcceptTcpClient();
                    new Thread(() => Atender(cliente)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Atender(TcpClient cliente)
        {
            using (cliente)
            using (var ssl = new SslStream(cliente.GetStream(), false, (s, cert, cadeia, erros) => !exigirCertificadoCliente || cert != null))
            {
                try
                {
                    // The validation callback above lets any client certificate through, even a
                    // self-signed or expired one, as long as one is presented; SEFAZ accepts only
                    // certificates that chain to ICP-Brasil.
                    ssl.AuthenticateAsServer(certificado, exigirCertificadoCliente, SslProtocols.Tls12 | SslProtocols.Tls11, false);
                    var cabecalhos = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    string[] linha = LerLinha(ssl).Split(' ');
                    for (string l = LerLinha(ssl); l != ""; l = LerLinha(ssl))
                    {
                        int p = l.IndexOf(':');
                        cabecalhos[l.Substring(0, p).Trim()] = l.Substring(p + 1).Trim();
                    }
                    if (cabecalhos.TryGetValue("Expect", out string espera) && espera.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                    {
                        Escrever(ssl, "HTTP/1.1 100 Continue\r\n\r\n");
                    }
                    // Only Content-Length sets the body size, so a chunked body, which an HTTP/1.1
                    // server must accept, is read here as empty and its bytes are left unread on
                    // the connection.
                    byte[] corpo = new byte[cabecalhos.TryGetValue("Content-Length", out string tamanho) ? int.Parse(tamanho) : 0];
                    for (int lidos = 0; lidos < corpo.Length;)
                    {
                        int n = ssl.Read(corpo, lidos, corpo.Length - lidos);
                        if (n == 0) throw new EndOfStreamException();
                        lidos += n;
                    }
                    var resposta = tratar((linha[0], linha[1], cabecalhos, Encoding.UTF8.GetString(corpo)));
                    byte[] saida = Encoding.UTF8.GetBytes(resposta.corpo);
                    Escrever(ssl, "HTTP/1.1 " + resposta.status + " " + (resposta.status < 300 ? "OK" : "Erro") + "\r\nContent-Type: " + resposta.tipo
                        + "\r\nContent-Length: " + saida.Length + "\r\nConnection: close\r\n\r\n");
                    ssl.Write(saida, 0, saida.Length);
                    ssl.Flush();
                }
                catch (Exception e) when (e is IOException || e is AuthenticationException || e is SocketException)
                {
                    // The client went away or the handshake failed (e.g. no client certificate).
                }
            }
        }

        private static string LerLinha(Stream fluxo)
        {
            var linha = new StringBuilder();
            for (int b = fluxo.ReadByte(); b != '\n'; b = fluxo.ReadByte())
            {
                if (b < 0) throw new EndOfStreamException();
                if (b != '\r') linha.Append((char)b);
            }
            return linha.ToString();
        }

        private static void Escrever(Stream fluxo, string texto)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(texto);
            fluxo.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            ouvinte.Stop();
        }
    }
}
