// Stand-in for the CEP and CNPJ look-up services (viacep.com.br, api.dalnovio.example,
// receitaws.com.br; remote, not reachable here): the entry point. The program reaches it as its
// HTTP proxy (the defaultProxy setting, or http_proxy under Mono); see Conexao.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace ConsultaCadastro
{
    static class Program
    {
        // Args: port (0 = any free one), server certificate PFX of the service hosts, its password,
        // the data file (addresses by CEP, companies by CNPJ). Prints the port.
        static void Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("uso: ConsultaCadastro.exe <porta|0> <servidor.pfx> <senha> <dados.json>");
                Environment.Exit(2);
            }
            var certificado = new X509Certificate2(args[1], args[2]);
            var cadastro = new Cadastro(File.ReadAllText(args[3]));
            var escuta = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            escuta.Start();
            Console.WriteLine("porta " + ((IPEndPoint)escuta.LocalEndpoint).Port);
            while (true)
            {
                var cliente = escuta.AcceptTcpClient();
                new Thread(() => new Conexao(cliente, certificado, cadastro).Atender()) { IsBackground = true }.Start();
            }
        }
    }
}
