// Starts the stand-in of the SERPRO token endpoint and Integra Contador gateway (see Gateway.cs):
// SerproGateway.exe listen:127.0.0.1:8443 cert:server.pfx password:PWD clientca:ca.crt consumer:KEY:SECRET
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace SerproGateway
{
    static class Program
    {
        static int Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            var consumers = new Dictionary<string, string>();
            foreach (var arg in args)
            {
                var parts = arg.Split(new[] { ':' }, 2);
                if (parts.Length < 2) continue;
                if (parts[0] == "consumer")
                {
                    var consumer = parts[1].Split(new[] { ':' }, 2);
                    consumers[consumer[0]] = consumer.Length > 1 ? consumer[1] : "";
                }
                else options[parts[0]] = parts[1];
            }
            if (!options.ContainsKey("listen") || !options.ContainsKey("cert") || !options.ContainsKey("clientca"))
            {
                Console.Error.WriteLine("uso: SerproGateway.exe listen:IP:PORTA cert:servidor.pfx [password:SENHA] clientca:ac.crt consumer:CHAVE:SEGREDO ...");
                return 2;
            }
            var listen = options["listen"];
            var colon = listen.LastIndexOf(':');
            string password;
            options.TryGetValue("password", out password);
            using (var gateway = new Gateway(new IPEndPoint(IPAddress.Parse(listen.Substring(0, colon)), int.Parse(listen.Substring(colon + 1))),
                new X509Certificate2(options["cert"], password), options["clientca"], consumers))
            {
                gateway.Start();
                Console.WriteLine("SerproGateway em https://" + gateway.EndPoint + " (Ctrl+C encerra)");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
