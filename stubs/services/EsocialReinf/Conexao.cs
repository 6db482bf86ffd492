// Stand-in for the eSocial and EFD-Reinf web services (remote government services, not reachable
// here): one client connection. The program's proxy setting points here; it asks for a tunnel to
// the service host, and the HTTPS session inside the tunnel ends here, with this stand-in's
// certificate and the client's certificate, as the services ask for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using static StandIns.Comum.Http;

namespace EsocialReinf
{
    class Conexao
    {
        readonly TcpClient cliente;
        readonly X509Certificate2 certificado;
        readonly Servicos servicos;

        public Conexao(TcpClient cliente, X509Certificate2 certificado, Servicos servicos)
        {
            this.cliente = cliente;
            this.certificado = certificado;
            this.servicos = servicos;
        }

        public void Atender()
        {
            try
            {
                using (cliente)
                {
                    var rede = cliente.GetStream();
                    var pedido = LerCabecalho(rede);
                    if (pedido == null || !pedido[0].StartsWith("CONNECT "))
                    {
                        Escrever(rede, "HTTP/1.1 405 Method Not Allowed\r\nContent-Length: 0\r\n\r\n");
                        return;
                    }
                    Escrever(rede, "HTTP/1.1 200 Connection established\r\n\r\n");
                    // The services know the sender by its certificate: a session without one fails.
                    var tls = new SslStream(rede, false, (s, certificadoCliente, cadeia, erros) => certificadoCliente != null);
                    tls.AuthenticateAsServer(certificado, true, SslProtocols.Tls12, false);
                    List<string> cabecalho;
                    while ((cabecalho = LerCabecalho(tls)) != null)
                    {
                        int tamanho = cabecalho.Where(l => l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                            .Select(l => int.Parse(l.Substring(15).Trim())).FirstOrDefault();
                        var corpo = new byte[tamanho];
                        for (int lidos = 0, n; lidos < tamanho; lidos += n)
                            if ((n = tls.Read(corpo, lidos, tamanho - lidos)) == 0) return;
                        int status;
                        var resposta = Encoding.UTF8.GetBytes(servicos.Responder(Encoding.UTF8.GetString(corpo), out status));
                        Escrever(tls, "HTTP/1.1 " + status + (status == 200 ? " OK" : " Internal Server Error") +
                            "\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: " + resposta.Length + "\r\n\r\n");
                        tls.Write(resposta, 0, resposta.Length);
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("conexão encerrada: " + e.Message);
            }
        }
    }
}
