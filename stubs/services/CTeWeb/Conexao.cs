// Stand-in for the CT-e web API and its sign-in: one client connection. The caller's proxy setting
// points here; an https address arrives as a tunnel request (CONNECT host:443) and the TLS session
// inside it ends here, with a certificate for the service hosts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using static StandIns.Comum.Http;

namespace CTeWeb
{
    class Conexao
    {
        readonly TcpClient cliente;
        readonly X509Certificate2 certificado;
        readonly Servico servico;

        public Conexao(TcpClient cliente, X509Certificate2 certificado, Servico servico)
        {
            this.cliente = cliente;
            this.certificado = certificado;
            this.servico = servico;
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
                    if (partes[0] != "CONNECT" || !Servico.Atende(partes[1].Split(':')[0]))
                    {
                        Responder(fluxo, 502, "{\"erro\":\"destino não atendido\"}");
                        return;
                    }
                    string host = partes[1].Split(':')[0];
                    Escrever(fluxo, "HTTP/1.1 200 Connection established\r\n\r\n");
                    var tls = new SslStream(fluxo, false);
                    tls.AuthenticateAsServer(certificado, false, SslProtocols.Tls12, false);
                    for (pedido = LerCabecalho(tls); pedido != null; pedido = LerCabecalho(tls))
                    {
                        var cabecalhos = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        foreach (var linha in pedido.GetRange(1, pedido.Count - 1))
                        {
                            int i = linha.IndexOf(':');
                            if (i > 0) cabecalhos[linha.Substring(0, i).Trim()] = linha.Substring(i + 1).Trim();
                        }
                        if (cabecalhos.TryGetValue("Expect", out var expect) && expect.StartsWith("100"))
                            Escrever(tls, "HTTP/1.1 100 Continue\r\n\r\n");
                        // The body is read only by Content-Length, so a chunked request counts as
                        // having an empty body. HTTP/1.1 requires every recipient to parse the
                        // chunked transfer coding.
                        var corpo = new byte[cabecalhos.TryGetValue("Content-Length", out var tamanho) ? int.Parse(tamanho) : 0];
                        for (int lido = 0; lido < corpo.Length; )
                        {
                            int n = tls.Read(corpo, lido, corpo.Length - lido);
                            if (n <= 0) return;
                            lido += n;
                        }
                        var metodo = pedido[0].Split(' ');
                        int status = servico.Responder(metodo[0], host, metodo[1], cabecalhos, Encoding.UTF8.GetString(corpo), out var resposta);
                        Responder(tls, status, resposta);
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("conexão encerrada: " + e.Message);
            }
        }

        static void Responder(Stream fluxo, int status, string json)
        {
            var bytes = Encoding.UTF8.GetBytes(json);
            Escrever(fluxo, "HTTP/1.1 " + status + " " + (status < 300 ? "OK" : "Erro") +
                "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\n\r\n");
            fluxo.Write(bytes, 0, bytes.Length);
            fluxo.Flush();
        }
    }
}
