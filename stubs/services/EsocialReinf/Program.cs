// Stand-in for the eSocial and EFD-Reinf web services (remote government services, not reachable
// here): the entry point. The program reaches it as its HTTP proxy; see Conexao.
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace EsocialReinf
{
    static class Program
    {
        // Args: port (0 = any free one), server certificate PFX, its password. Prints the port.
        static void Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("uso: EsocialReinf.exe <porta|0> <certificado-servidor.pfx> <senha>");
                Environment.Exit(2);
            }
            var certificado = new X509Certificate2(args[1], args[2]);
            var servicos = new Servicos();
            var escuta = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            escuta.Start();
            Console.WriteLine("porta " + ((IPEndPoint)escuta.LocalEndpoint).Port);
            while (true)
            {
                var cliente = escuta.AcceptTcpClient();
                new Thread(() => new Conexao(cliente, certificado, servicos).Atender()) { IsBackground = true }.Start();
            }
        }
    }
}
