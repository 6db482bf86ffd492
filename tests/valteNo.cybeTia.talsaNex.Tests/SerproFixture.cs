using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace SerproClients.Tests
{
    /// <summary>
    /// Certificates made with openssl (a test CA, the stand-in's server certificate for the SERPRO
    /// host names, a client PFX, also put in CurrentUser\My with certmgr for cybeTia), the CA trusted
    /// through Mono's cert-sync in a HOME of the run's own,
    /// the SERPRO stand-in on port 443 of a free loopback address and the two host names mapped to
    /// it in /etc/hosts (the programs name them in code).
    /// </summary>
    public sealed class SerproFixture : IDisposable
    {
        const string HostsMarker = "# valteNo.cybeTia.talsaNex.Tests";
        public const string Key = "chave-teste", Secret = "segredo-teste", Password = "senha-teste";
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "serpro-" + Guid.NewGuid().ToString("N"));
        public string ClientPfx => Path.Combine(Dir, "cliente.pfx");
        public readonly string ClientSerial;
        readonly SerproGateway.Gateway gateway;

        public SerproFixture()
        {
            Directory.CreateDirectory(Path.Combine(Dir, "home"));
            OpenSsl("req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.crt -days 2 -subj /CN=AC-Teste");
            File.WriteAllText(Path.Combine(Dir, "srv.ext"), "subjectAltName=DNS:autenticacao.sapi.serpro.gov.br,DNS:gateway.apiserpro.serpro.gov.br\n");
            // Mono's HttpClient presents only a client certificate without extensions.
            foreach (var name in new[] { "srv", "cliente" })
            {
                // The client key is drawn again until Mono's store keeps it (TestSupport/MonoStore.cs).
                do
                {
                    OpenSsl("req -newkey rsa:2048 -nodes -keyout " + name + ".key -out " + name + ".csr -subj /CN=" + name);
                    OpenSsl("x509 -req -in " + name + ".csr -CA ca.crt -CAkey ca.key -CAcreateserial -days 2 -out " + name + ".crt" + (name == "srv" ? " -extfile srv.ext" : ""));
                    OpenSsl("pkcs12 -export -in " + name + ".crt -inkey " + name + ".key -out " + name + ".pfx -passout pass:" + Password
                        + " -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
                } while (name == "cliente" && !TestSupport.MonoStore.KeepsKey(ClientPfx, Password));
            }
            Assert.Equal(0, Run("cert-sync", "--user", Path.Combine(Dir, "ca.crt")).ExitCode);
            // cybeTia takes the client certificate from CurrentUser\My by its serial, imported as a user does.
            Assert.Equal(0, Run("certmgr", "-importKey", "-c", "-p", Password, "My", ClientPfx).ExitCode);
            Assert.Equal(0, Run("certmgr", "-add", "-c", "My", Path.Combine(Dir, "cliente.crt")).ExitCode);
            ClientSerial = new X509Certificate2(Path.Combine(Dir, "cliente.crt")).SerialNumber;

            var random = new Random();
            for (var attempt = 0; gateway == null; attempt++)
            {
                var address = new IPAddress(new byte[] { 127, (byte)random.Next(1, 255), (byte)random.Next(0, 255), (byte)random.Next(1, 255) });
                var candidate = new SerproGateway.Gateway(new IPEndPoint(address, 443), new X509Certificate2(Path.Combine(Dir, "srv.pfx"), Password),
                    Path.Combine(Dir, "ca.crt"), new Dictionary<string, string> { [Key] = Secret });
                try { candidate.Start(); gateway = candidate; }
                catch (SocketException) when (attempt < 20) { }
            }
            var hosts = File.ReadAllLines("/etc/hosts").Where(l => !l.EndsWith(HostsMarker)).ToList();
            hosts.Add(gateway.EndPoint.Address + " autenticacao.sapi.serpro.gov.br gateway.apiserpro.serpro.gov.br " + HostsMarker);
            File.WriteAllLines("/etc/hosts", hosts);
        }

        public string Write(string name, string text)
        {
            var path = Path.Combine(Dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>An Integra Contador request for the service and contribuinte given.</summary>
        public string Request(string name, string idServico, string contribuinte) => Write(name,
            "{\"contratante\":{\"numero\":\"12345678000190\",\"tipo\":2},\"autorPedidoDados\":{\"numero\":\"12345678000190\",\"tipo\":2},"
            + "\"contribuinte\":{\"numero\":\"" + contribuinte + "\",\"tipo\":2},\"pedidoDados\":{\"idSistema\":\"DCTFWEB\",\"idServico\":\""
            + idServico + "\",\"versaoSistema\":\"1.0\",\"dados\":\"{\\\"categoria\\\":\\\"GERAL_MENSAL\\\",\\\"anoPA\\\":\\\"2024\\\",\\\"mesPA\\\":\\\"05\\\"}\"}}");

        /// <summary>Runs a program of the output folder as the README says: mono X.exe args.</summary>
        public (int ExitCode, string Out, string Err) Mono(string exe, params string[] args) =>
            Run("mono", new[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) }.Concat(args).ToArray());

        (int ExitCode, string Out, string Err) Run(string program, params string[] args)
        {
            var start = new ProcessStartInfo(program, string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Dir
            };
            start.EnvironmentVariables["HOME"] = Path.Combine(Dir, "home");
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Dir, "home", ".config");
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                var err = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output, err.Result);
            }
        }

        void OpenSsl(string arguments) => Assert.Equal(0, Run("openssl", arguments.Split(' ')).ExitCode);

        public void Dispose()
        {
            File.WriteAllLines("/etc/hosts", File.ReadAllLines("/etc/hosts").Where(l => !l.EndsWith(HostsMarker)));
            gateway?.Dispose();
            Directory.Delete(Dir, true);
        }
    }

    [CollectionDefinition("Serpro")]
    public class SerproCollection : ICollectionFixture<SerproFixture> { }
}
