// Stand-in for the CT-e web API and its sign-in (auth.dalnovio.example, api.dalnovio.example;
// remote, not reachable here): the entry point. curl, which the program runs for these calls,
// reaches it as its proxy (https_proxy); see Conexao.
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace CTeWeb
{
    static class Program
    {
        // Args: port (0 = any free one), certificate PFX of the two hosts, its password, then the
        // accounts that may sign in as user:password. Prints the port.
        static void Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("uso: CTeWeb.exe <porta|0> <servidor.pfx> <senha> <usuario:senha>...");
                Environment.Exit(2);
            }
            var certificado = new X509Certificate2(args[1], args[2]);
            var servico = new Servico();
            for (int i = 3; i < args.Length; i++)
            {
                var conta = args[i].Split(new[] { ':' }, 2);
                servico.Contas[conta[0]] = conta.Length > 1 ? conta[1] : "";
            }
            var escuta = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            escuta.Start();
            Console.WriteLine("porta " + ((IPEndPoint)escuta.LocalEndpoint).Port);
            while (true)
            {
                var cliente = escuta.AcceptTcpClient();
                new Thread(() => new Conexao(cliente, certificado, servico).Atender()) { IsBackground = true }.Start();
            }
        }
    }
}
