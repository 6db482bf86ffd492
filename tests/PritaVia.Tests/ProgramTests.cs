/*
 * Each test gets its own server process: xUnit builds a new ProgramTests per test, while the
 * Certificados fixture is shared by all of them. The constructor starts EsocialReinf.exe on port 0
 * and reads the chosen port from its first output line. Rodar runs PritaVia.exe with positional
 * arguments and waits for it, then loads the reply XML and the exceptions text from uniquely named
 * files. Pedido writes request files from the examples, and Valor reads elements by local name, so
 * namespaces do not matter.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace PritaVia.Tests
{
    // Each job runs PritaVia.exe through Main, as the README starts it, against a stand-in of its
    // own on a free loopback port, which the program reaches as its proxy.
    public sealed class ProgramTests : IClassFixture<Certificados>, IDisposable
    {
        readonly Certificados certificados;
        readonly Process esocialReinf;
        readonly string porta;

        public ProgramTests(Certificados certificados)
        {
            this.certificados = certificados;
            esocialReinf = certificados.Executar("mono", Certificados.Local("EsocialReinf.exe") + " 0 " + Path.Combine(certificados.Pasta, "servidor.pfx") + " teste");
            // ReadLine blocks until the server prints its first line. The port is that line's
            // second space-separated word.
            porta = esocialReinf.StandardOutput.ReadLine().Split(' ')[1];
        }

        public void Dispose()
        {
            // The server is stopped after every test, so no state left on it carries over into
            // another test.
            esocialReinf.Kill();
            esocialReinf.WaitForExit();
        }

        // tipo 0 eSocial / 1 Reinf, the action, the request file; the reply, or null with the
        // exceptions file's text in excecoes.
        XElement Rodar(int tipo, int acao, string pedido, out string excecoes)
        {
            // Guid file names keep runs apart inside the shared folder. The exceptions file is
            // named after the reply, with ".txt" added.
            string resposta = Path.Combine(certificados.Pasta, Guid.NewGuid() + ".xml"), arquivoExcecoes = resposta + ".txt";
            certificados.Executar("mono", string.Join(" ", Certificados.Local("PritaVia.exe"), tipo, "True", acao, "1",
                Path.Combine(certificados.Pasta, "cliente.pfx"), "teste", pedido, resposta, arquivoExcecoes,
                "True", "127.0.0.1", porta, "usuario", "senha")).WaitForExit();
            // A missing file is read as null, which lets callers tell "no reply" apart from an
            // empty one.
            excecoes = File.Exists(arquivoExcecoes) ? File.ReadAllText(arquivoExcecoes) : null;
            return File.Exists(resposta) ? XElement.Load(resposta) : null;
        }

        XElement Rodar(int tipo, int acao, string pedido)
        {
            string excecoes;
            var resposta = Rodar(tipo, acao, pedido, out excecoes);
            // When there is no reply, the exceptions text becomes the assertion message.
            Assert.True(resposta != null, excecoes);
            return resposta;
        }

        // A request file: an example with its placeholder filled in.
        string Pedido(string exemplo, string valor = null)
        {
            var texto = File.ReadAllText(Certificados.Local(Path.Combine("exemplos", exemplo)));
            var arquivo = Path.Combine(certificados.Pasta, Guid.NewGuid() + ".xml");
            // When valor is null, String.Replace removes "PROTOCOLO" instead of filling it.
            File.WriteAllText(arquivo, texto.Replace("PROTOCOLO", valor));
            return arquivo;
        }

        static string Valor(XElement e, string nome)
        {
            // This takes the first match in document order at any depth, and null when no element
            // has that name.
            return e.Descendants().Where(d => d.Name.LocalName == nome).Select(d => d.Value).FirstOrDefault();
        }

        [Fact]
        public void EsocialLoteEnviadoEConsultado()
        {
            var envio = Rodar(0, 0, Pedido("esocial-lote.xml"));
            Assert.Equal("201", Valor(envio, "cdResposta"));

            // The protocol returned by the send becomes the placeholder value of the query
            // request.
            var processamento = Rodar(0, 1, Pedido("esocial-consulta.xml", Valor(envio, "protocoloEnvio")));
            var evento = processamento.Descendants().Single(d => d.Name.LocalName == "evento");
            Assert.Equal("ID1123456780000002025020310000000001", (string)evento.Attribute("Id"));
            Assert.Equal("201", Valor(evento, "cdResposta"));
            Assert.StartsWith("1.2.", Valor(evento, "nrRecibo"));
        }

        [Fact]
        public void EsocialIdentificadorEDownloadDoEvento()
        {
            // A batch is sent first so that this test's own server has an event to list and to
            // download.
            Rodar(0, 0, Pedido("esocial-lote.xml"));

            var identificadores = Rodar(0, 2, Pedido("esocial-identificadores.xml"));
            Assert.Equal("1", Valor(identificadores, "qtdeTotEvtsConsulta"));
            Assert.Equal("ID1123456780000002025020310000000001", Valor(identificadores, "id"));

            var download = Rodar(0, 5, Pedido("esocial-download.xml"));
            Assert.Equal(Valor(identificadores, "nrRec"), Valor(download, "nrRec"));
            Assert.Equal("12345678909", Valor(download, "cpfTrab"));
        }

        [Fact]
        public void ReinfEnviadoEConsultaConsolidada()
        {
            var envio = Rodar(1, 0, Pedido("reinf-lote.xml"));
            Assert.All(envio.Descendants().Where(d => d.Name.LocalName == "cdRetorno"), c => Assert.Equal("0", c.Value));
            // The last infoRecEv in document order is taken, and its nrProtEntr feeds the
            // consolidated query.
            var fechamento = envio.Descendants().Last(d => d.Name.LocalName == "infoRecEv");

            var consolidado = Rodar(1, 1, Pedido("reinf-consulta.xml", Valor(fechamento, "nrProtEntr")));
            Assert.Equal("0", Valor(consolidado, "cdRetorno"));
            Assert.Equal("1000,00", Valor(consolidado, "vlrTotalBaseRet"));
        }

        [Fact]
        public void EnganosInofensivos()
        {
            // Too few arguments: Main stops with the list of the expected ones.
            var curta = certificados.Executar("mono", Certificados.Local("PritaVia.exe") + " 0 True 0");
            // Standard error is read to its end before WaitForExit; with redirected output, a full
            // pipe could otherwise keep the process from exiting.
            string erro = curta.StandardError.ReadToEnd();
            curta.WaitForExit();
            Assert.NotEqual(0, curta.ExitCode);
            Assert.Contains("Falha ao tentar identificar os parametros", erro);

            // A request file that cannot be read: the exceptions file says so, and no reply is written.
            string excecoes;
            // A path that does not exist inside the test folder, so no reply file should appear.
            Assert.Null(Rodar(0, 0, Path.Combine(certificados.Pasta, "nao-existe.xml"), out excecoes));
            Assert.Contains("nao-existe.xml", excecoes);
        }
    }
}
