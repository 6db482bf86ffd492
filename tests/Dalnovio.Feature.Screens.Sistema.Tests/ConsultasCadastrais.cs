// Test support: the CEP and CNPJ look-up stand-in (stubs/services/ConsultaCadastro) started as a
// user starts it, on a free loopback port, with certificates of its certificados.sh made in a
// folder of the tests' own; the program reaches it as its HTTP proxy (the setting defaultProxy
// sets: WebRequest.DefaultWebProxy) and trusts the stand-in's certificate only.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace Dalnovio.Feature.Screens.Tests
{
    public sealed class ConsultasCadastrais : IDisposable
    {
        readonly string pasta = Path.Combine(Path.GetTempPath(), "consultacadastro-" + Guid.NewGuid().ToString("N"));
        readonly Process servico;
        readonly IWebProxy proxyAnterior = WebRequest.DefaultWebProxy;

        public ConsultasCadastrais()
        {
            Directory.CreateDirectory(Path.Combine(pasta, "home"));
            Executar("bash", Local("certificados.sh") + " " + pasta).WaitForExit();
            servico = Executar("mono", Local("ConsultaCadastro.exe") + " 0 " + Path.Combine(pasta, "servidor.pfx") + " teste " + Local("dados.json"));
            var porta = servico.StandardOutput.ReadLine().Split(' ')[1];
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + porta);
            var certificado = new X509Certificate2(Path.Combine(pasta, "servidor.crt"));
            ServicePointManager.ServerCertificateValidationCallback = (origem, recebido, cadeia, erros) => recebido.GetCertHashString() == certificado.GetCertHashString();
        }

        static string Local(string nome) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, nome);

        Process Executar(string programa, string argumentos)
        {
            var info = new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["HOME"] = Path.Combine(pasta, "home");
            return Process.Start(info);
        }

        public void Dispose()
        {
            servico.Kill();
            servico.WaitForExit();
            WebRequest.DefaultWebProxy = proxyAnterior;
            ServicePointManager.ServerCertificateValidationCallback = null;
            Directory.Delete(pasta, true);
        }
    }
}
