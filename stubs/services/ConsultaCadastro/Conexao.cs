// Stand-in for the CEP and CNPJ look-up services: one client connection. The caller's proxy
// setting points here. An https address arrives as a tunnel request (CONNECT host:443) and the
// TLS session inside it ends here, with a certificate for the service hosts; an http address
// arrives as a request for the full URL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using static StandIns.Comum.Http;

namespace ConsultaCadastro
{
    class Conexao
    {
        readonly TcpClient cliente;
        readonly X509Certificate2 certificado;
        readonly Cadastro cadastro;

        public Conexao(TcpClient cliente, X509Certificate2 certificado, Cadastro cadastro)
        {
            this.cliente = cliente;
            this.certificado = certificado;
            this.cadastro = cadastro;
        }

        public void Atender()
        {
            try
            {
                using (cliente)
                {
                    Stream fluxo = cliente.GetStream();
                    var pedido = LerCabecalho(fluxo);
                    if (pedido == null) return;
                    var partes = pedido[0].Split(' ');
                    string host = null;
                    if (partes[0] == "CONNECT")
                    {
                        // The port after the colon is dropped, so a tunnel to a served host is
                        // opened whatever port is asked for, where a real proxy would connect to
                        // that port.
                        host = partes[1].Split(':')[0];
                        if (!cadastro.Atende(host))
                        {
                            Escrever(fluxo, "HTTP/1.1 502 Bad Gateway\r\nContent-Length: 0\r\n\r\n");
                            return;
                        }
                        Escrever(fluxo, "HTTP/1.1 200 Connection established\r\n\r\n");
                        var tls = new SslStream(fluxo, false);
                        tls.AuthenticateAsServer(certificado, false, SslProtocols.Tls12, false);
                        fluxo = tls;
                        pedido = LerCabecalho(fluxo);
                    }
                    for (; pedido != null; pedido = LerCabecalho(fluxo))
                    {
                        var alvo = pedido[0].Split(' ')[1];
                        string caminho = alvo;
                        if (alvo.StartsWith("http://") && Uri.TryCreate(alvo, UriKind.Absolute, out var uri))
                        {
                            host = uri.Host;
                            caminho = uri.AbsolutePath;
                        }
                        int status;
                        var resposta = Encoding.UTF8.GetBytes(cadastro.Responder(host, caminho, out status));
                        // Every status other than 200 is sent with the reason phrase Not Found, so
                        // the 400 for a malformed CEP goes out as 400 Not Found.
                        Escrever(fluxo, "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") +
                            "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + resposta.Length + "\r\n\r\n");
                        fluxo.Write(resposta, 0, resposta.Length);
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
