/*
 * Runs obmeVo.exe under mono against a local HTTPS echo server, with the client certificate taken
 * from the Mono user store by serial number. ServidorEco, shared by all tests of the class through
 * IClassFixture, imports the certificate and trusts the CA, starts ClientCertEcho.exe on a free
 * port and kills it on dispose. Each test gets its own working folder, so the return files and
 * obmeVo_Log.txt of one test are never read by another.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace CertificateTools.Tests
{
    // The client certificate goes into the Mono store (CurrentUser\My) with certmgr and the test CA
    // into its trust with cert-sync, as the README tells a user; the HTTPS stand-in runs on a free
    // loopback port for the tests of this class.
    public class ServidorEco : IDisposable
    {
        /// <summary>
        /// Base address with a trailing slash; tests append a path such as consulta.
        /// </summary>
        public readonly string Url;
        /// <summary>
        /// Serial of cliente.crt, given to obmeVo to find the certificate and reported back by the
        /// echo.
        /// </summary>
        public readonly string Serial;
        readonly Process servidor;

        public ServidorEco()
        {
            string p = Certificados.Pasta;
            // -importKey stores cliente.pfx with its key and -add the certificate, both in
            // CurrentUser\My (-c) under the HOME that Iniciar points at Pasta.
            foreach (string args in new[] { $"-importKey -c -p {Certificados.Senha} My cliente.pfx", "-add -c My cliente.crt" })
                Assert.Equal(0, Certificados.Executar("certmgr", args, p).Codigo);
            Assert.Equal(0, Certificados.Executar("cert-sync", "--user ca.crt", p).Codigo);
            Serial = new X509Certificate2(Path.Combine(p, "cliente.crt")).SerialNumber;

            // Port 0 makes the system pick a free port; the listener stops at once so the echo
            // server can bind it.
            var livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            int porta = ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();
            servidor = Certificados.Iniciar("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ClientCertEcho.exe") + $" {porta} srv.pfx srv", p);
            // Blocks until the server prints its first line; any other first line fails the
            // fixture before a test runs.
            Assert.StartsWith("Ouvindo", servidor.StandardOutput.ReadLine());
            Url = $"https://localhost:{porta}/";
        }

        public void Dispose() => servidor.Kill();
    }

    public class obmeVoTests : IClassFixture<ServidorEco>
    {
        readonly ServidorEco eco;
        readonly string pasta;

        public obmeVoTests(ServidorEco eco)
        {
            this.eco = eco;
            // xUnit builds one instance per test, so each test writes into a fresh folder.
            pasta = Directory.CreateDirectory(Path.Combine(Certificados.Pasta, Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// Throws FileNotFoundException if obmeVo wrote no log in the folder.
        /// </summary>
        string Log => File.ReadAllText(Path.Combine(pasta, "obmeVo_Log.txt"));

        [Fact]
        public void GetAndPost_ReachTheServiceWithTheCertificate()
        {
            // Exit codes are not checked; the test relies on the files written.
            Certificados.Mono("obmeVo.exe", $"1 {eco.Serial} {eco.Url}consulta get.xml", pasta);
            string get = File.ReadAllText(Path.Combine(pasta, "get.xml"));
            Assert.Contains("<metodo>GET</metodo>", get);
            Assert.Contains("<serial>" + eco.Serial + "</serial>", get);

            File.WriteAllText(Path.Combine(pasta, "entrada.xml"), "<lote><cnpj>" + Certificados.Cnpj + "</cnpj></lote>");
            // Mode 2 posts entrada.xml, resolved against the working folder.
            Certificados.Mono("obmeVo.exe", $"2 {eco.Serial} {eco.Url}envio post.xml entrada.xml", pasta);
            string post = File.ReadAllText(Path.Combine(pasta, "post.xml"));
            Assert.Contains("<metodo>POST</metodo>", post);
            Assert.Contains("<serial>" + eco.Serial + "</serial>", post);
            // The posted body comes back escaped inside the echo's XML, hence the entity-encoded
            // tags.
            Assert.Contains("&lt;lote&gt;&lt;cnpj&gt;" + Certificados.Cnpj, post);
        }

        [Fact]
        public void NonSuccessReply_LeavesNoReturnFile()
        {
            // The status=500 query makes this reply a failure, as the log assertion shows.
            Certificados.Mono("obmeVo.exe", $"1 {eco.Serial} {eco.Url}consulta?status=500 retorno.xml", pasta);
            Assert.False(File.Exists(Path.Combine(pasta, "retorno.xml")));
            Assert.Contains("Resposta da API(Falha): <eco>", Log);
        }

        [Fact]
        public void MissingArgument_LogsTheUsage()
        {
            // Only mode and serial, with URL and file names missing.
            Certificados.Mono("obmeVo.exe", $"1 {eco.Serial}", pasta);
            Assert.Contains("Número incorreto de parâmetros", Log);
        }
    }
}
