// Gerar CTe of a service order: the CT-e data of its NF-e sent to the CT-e web API with the user's
// access (the stand-in in stubs/services/CTeWeb, reached as curl's https proxy, started here).
using System;
using System.Diagnostics;
using System.IO;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.CTeWeb;
using Dalnovio.Feature.Screens.Produto.Tests;
using Dalnovio.Feature.WebApi;
using Xunit;

namespace Dalnovio.Feature.Screens.Logistica.Tests
{
    /// <summary>
    /// Each test instance gets its own temporary folder and service process, started in the
    /// constructor and ended in Dispose.
    /// </summary>
    public sealed class CTeTests : IDisposable
    {
        /// <summary>
        /// A new Guid per instance, so the certificates of different runs do not mix.
        /// </summary>
        readonly string pasta = Path.Combine(Path.GetTempPath(), "cte-" + Guid.NewGuid().ToString("N"));
        readonly Process servico;

        public CTeTests()
        {
            Dados.Login();
            string raiz = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(raiz, "stubs"))) raiz = Path.GetDirectoryName(raiz.TrimEnd('/'));
            string stub = Path.Combine(raiz, "stubs/services/CTeWeb/bin/Debug/net48");
            Directory.CreateDirectory(pasta);
            // The script writes the certificates into the folder. The constructor waits for it,
            // because the service is started with servidor.pfx from there.
            Process.Start(new ProcessStartInfo("bash", $"\"{stub}/certificados.sh\" \"{pasta}\"") { UseShellExecute = false }).WaitForExit();
            servico = Process.Start(new ProcessStartInfo("mono", $"\"{stub}/CTeWeb.exe\" 0 \"{pasta}/servidor.pfx\" teste transportes:segredo")
            { UseShellExecute = false, RedirectStandardOutput = true });
            // The port is the second word of the first line the service writes.
            string porta = servico.StandardOutput.ReadLine().Split(' ')[1];
            // curl goes through this proxy and trusts the folder's ca.crt, so the program's
            // requests reach the service started here.
            Environment.SetEnvironmentVariable("https_proxy", "http://127.0.0.1:" + porta);
            Environment.SetEnvironmentVariable("CURL_CA_BUNDLE", Path.Combine(pasta, "ca.crt"));
            // curl, which the program runs from its own folder.
            File.Copy("/usr/bin/curl", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "curl.exe"), true);
        }

        public void Dispose()
        {
            // Killed instead of stopped, because the service runs until it is ended. The
            // https_proxy variable is cleared so later code goes out directly.
            servico.Kill();
            servico.Dispose();
            Environment.SetEnvironmentVariable("https_proxy", null);
            Directory.Delete(pasta, true);
        }

        [Fact]
        public void CTeOfTheOrderNFeIsSentWithTheUserAccessAndRefusedWithAWrongPassword()
        {
            var os = OrdemServicoTests.Os(Dados.Ordem(frete: 200).ordemservico_id);
            // Sets crianota on the operation of the order's business, so that GerarNFe creates an
            // NF-e for the order.
            Tela.Sql("update crm.negociosoperacoes set crianota = true where proposta_operacao = (select id_operacao from crm.negocios where documento = @p0)", os.negocio_id);
            OrdemServicoTests.GerarNFe(os);
            // The NF-e program issued the NF-e: it has its number and access key.
            string chave = "3526" + DateTime.Now.Ticks.ToString().PadLeft(40, '0').Substring(0, 40);
            var nfe = (Guid)Tela.Sql("update ns.df_docfis set numero = '123', chave = @p1 where id_documento_vinculado = @p0 and modelo = '55' returning id", os.ordemservico, chave);
            // Adds a series for document type 57 in the establishment. Then replaces the user's
            // API access with the login and password the service was started with, under tenant 7.
            Tela.Sql("insert into ns.series (numero, inicio, fim, proximo, padrao, estabelecimento, tipodocumento) values ('001', 1, 999999, 1, 1, @p0, 57) ;" +
                     "delete from ns.configuracaoacessoapi where idusuario = @p1; insert into ns.configuracaoacessoapi values (@p1, 'transportes', 'segredo', 7)",
                     Tela.Estabelecimento, SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id);

            var dados = new CTeWebController().ConsultarDadosCTePorDocFis(os.ordemservico, 0, nfe);
            string id = new ConfiguracaoAcessoApiService().GerarCTe(dados);
            // The service answers with one output line naming the id GerarCTe returned, the tenant
            // and the NF-e key, which shows the user's access and the order's NF-e were sent.
            Assert.Equal("cte " + id + " tenant 7 nfes " + chave, servico.StandardOutput.ReadLine());

            // A password the service does not accept must make GerarCTe throw.
            Tela.Sql("update ns.configuracaoacessoapi set password = 'errada' where idusuario = @p0", SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id);
            Assert.ThrowsAny<Exception>(() => new ConfiguracaoAcessoApiService().GerarCTe(new CTeWebController().ConsultarDadosCTePorDocFis(os.ordemservico, 0, nfe)));
        }
    }
}
