// Parceiros page, the look-ups of remote services (through their stand-in, ConsultasCadastrais):
// "Consultar" CNPJ on the Responsável Financeiro's edit and the CEP button of the address on the
// Pessoa Física's edit (EnderecoViewEdit).
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnovio.Feature.Participante;
using Xunit;

namespace Dalnovio.Feature.Screens.Tests
{
    public class ConsultasTests : IClassFixture<ConsultasCadastrais>
    {
        public ConsultasTests() { Tela.Entrar(); }

        /// <summary>
        /// Joins the text of each captioned editor with "|" in the order given, so one assertion
        /// covers a whole address.
        /// </summary>
        static string Valores(System.Windows.Forms.Control janela, params string[] rotulos) => string.Join("|", rotulos.Select(r => Tela.Editor(janela, r).Text));

        [Fact]
        public void ConsultarCnpjFillsTheClienteWithItsAddressAndRefusesAnInvalidCnpj()
        {
            // The web look-up is the routine the setting UtilizaNovaRotina (204, any application) chooses.
            Tela.Sql("select ns.set_configuracao2(0::smallint, 204, 'True', @p0)", Guid.Parse(Tela.Grupo));
            // ClienteViewBrowser has its edit in a modal, so the form is worked inside Tela.Modal.
            var browser = Tela.Abrir<ClienteViewBrowser>();
            try
            {
                var mensagens = new List<string>();
                mensagens.AddRange(Tela.Modal(() => Tela.Botoes(browser).sb_new_record.PerformClick(), janela =>
                {
                    // This first CNPJ is refused as invalid. The inner Clicar answers the message
                    // box and collects its text.
                    Tela.Preencher(janela, "Qualificação", Qualificacao.PessoaJuridicaGeral, "CNPJ", "11222333000100");
                    mensagens.AddRange(Tela.Clicar(Tela.Botao(janela, "Consultar")));
                    Tela.Preencher(janela, "CNPJ", "11222333000181");
                    // The valid CNPJ is looked up through the proxy, and the 3000 ms wait lets the
                    // reply fill the editors before they are read.
                    Tela.Clicar(Tela.Botao(janela, "Consultar"), 3000);
                    Assert.Equal("Andaimes Paulista Ltda|contato@andaimespaulista.example|Paulista|01.310-100|1000|Conjunto 12|Bela Vista|São Paulo|SP",
                        Valores(janela, "Nome", "E-mail", "Logradouro", "CEP", "Número", "Complemento", "Bairro", "Cidade", "UF"));
                }));
                // The message box is closed by the innermost watcher that sees it first.
                Assert.Single(mensagens, m => m.EndsWith("CNPJ inválido."));
            }
            finally
            {
                // Removes only the setting this test added.
                Tela.Sql("delete from ns.configuracoes where campo = 204");
            }
        }

        [Fact]
        public void CepFillsThePessoaFisicaAddressAndAnUnknownOneIsReported()
        {
            var browser = Tela.Abrir<Dalnovio.Feature.PessoaFisica.PessoaFisicaViewBrowser>();
            var mensagens = new List<string>();
            mensagens.AddRange(Tela.Modal(() => Tela.Botoes(browser).sb_new_record.PerformClick(), janela =>
            {
                // The CEP look-up button is the "..." SimpleButton found under the CEP editor's
                // parent.
                var consultar = Tela.Todos(Tela.Editor(janela, "CEP").Parent).OfType<DevExpress.XtraEditors.SimpleButton>().First(b => b.Text == "...");
                // This CEP's look-up ends in the message checked after the window closes. Clicar
                // collects the text.
                Tela.Preencher(janela, "CEP", "99999999");
                mensagens.AddRange(Tela.Clicar(consultar));
                Tela.Preencher(janela, "CEP", "01310100");
                Tela.Clicar(consultar);
                // Tipo de Logradouro comes back as the code AV, not its description.
                Assert.Equal("AV|Paulista|Bela Vista|São Paulo|SP", Valores(janela, "Tipo de Logradouro", "Logradouro", "Bairro", "Cidade", "UF"));
            }));
            // Single also fails if the message was seen twice, which would mean two watchers
            // handled the same box.
            Assert.Single(mensagens, m => m.EndsWith("Não foi possível identificar o Município"));
        }
    }
}
