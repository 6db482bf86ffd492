// Cadastro page: Projeto (in its modal edit view, with its main address), Motivo Cancelamento and
// Tipo anexo contrato (edited beside their browsers).
using System;
using System.Linq;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.Projeto;
using Dalnovio.Feature.source.Negocio.mvc.view.browser.Proposta;
using Xunit;

namespace Dalnovio.Feature.Screens.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so the login runs before every test; the Projeto
    /// and Tipo anexo tests clear their rows in finally blocks even when an assertion fails.
    /// </summary>
    public class CadastroTests
    {
        public CadastroTests() { Tela.Entrar(); }

        [Fact]
        public void ProjetoIsCreatedWithItsAddressChangedAndDeletedAndNeedsACode()
        {
            // A Projeto needs a Responsável Financeiro. Tela.Cliente inserts one with this CNPJ,
            // its client-set membership and a Rio de Janeiro main address, and the same CNPJ is
            // typed into the Responsável Financeiro editor below.
            var cliente = Tela.Cliente("Obras Centro Ltda", "45997418000153");
            var browser = Tela.Abrir<ProjetoViewBrowser>();
            try
            {
                // Tela.Modal clicks new-record and waits until the edit window shows editors. It
                // then runs the body, closes the window and rethrows any assertion that failed
                // inside it.
                Tela.Modal(() => Tela.Botoes(browser).sb_new_record.PerformClick(), janela =>
                {
                    // Preencher takes caption/value pairs in order. Município gets the IBGE code
                    // 3304557, the same code whose city the query below expects as Rio de Janeiro.
                    Tela.Preencher(janela, "Nome", "Obra da Assembleia", "Responsável Financeiro", "45997418000153", "Estabelecimento", "0101",
                        "Tipo de Logradouro", "R", "Logradouro", "da Assembleia", "CEP", "20040002", "Número", "10", "Bairro", "Centro", "Município", "3304557");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"));
                    // The refused save leaves the message as the tooltip of the Código layout
                    // item, which Tela.Erro reads.
                    Assert.Equal("O código é obrigatório", Tela.Erro(janela, "Código"));
                    Tela.Preencher(janela, "Código", "OB-1");
                    // The longer 5000 ms wait lets the save finish before Modal closes the window.
                    Tela.Clicar(Tela.Botao(janela, "Salvar"), 5000);
                });
                // The join checks that the saved projeto points at its own address row through
                // endereco_id, and cliente_id ties it to the client made above.
                Assert.Equal("Obra da Assembleia|da Assembleia|Rio de Janeiro", Tela.Sql(
                    "select p.nome || '|' || e.logradouro || '|' || e.cidade from financas.projetos p join ns.enderecos e on e.endereco = p.endereco_id where p.codigo = 'OB-1' and p.cliente_id = @p0", cliente));

                // Refresh reloads the rows so that Selecionar can find the new projeto and focus
                // its grid or tree row.
                Tela.Clicar(Tela.Botoes(browser).sb_refresh);
                Tela.Selecionar(browser, p => p.codigo == "OB-1");
                Tela.Modal(() => Tela.Botoes(browser).sb_alter_record.PerformClick(), janela =>
                {
                    Tela.Preencher(janela, "Nome", "Obra Assembleia 10");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"), 5000);
                });
                Assert.Equal("Obra Assembleia 10", Tela.Sql("select nome from financas.projetos where codigo = 'OB-1'"));

                // Remove acts on the focused row, and Clicar answers yes to any question it asks.
                Tela.Clicar(Tela.Botoes(browser).sb_remove_record);
                Assert.Equal(0L, Tela.Sql("select count(*) from financas.projetos where codigo = 'OB-1'"));
            }
            finally
            {
                // Deletes every projeto and every address owned by neither a pessoa nor a pessoa
                // física (the projeto's address). ExcluirCliente then removes the client's own
                // address, membership and row.
                Tela.Sql("delete from financas.projetos; delete from ns.enderecos where id_pessoa is null and id_pessoafisica is null");
                Tela.ExcluirCliente(cliente);
            }
        }

        [Fact]
        public void MotivoCancelamentoIsCreatedChangedAndDeletedAndNeedsADescription()
        {
            // This edit view sits beside its browser, so Tela.Janela gives the form that holds
            // both, and the test works on it without a modal.
            var browser = Tela.Abrir<MotivoCancelamentoViewBrowser>();
            var janela = Tela.Janela(browser);
            Tela.Clicar(Tela.Botoes(browser).sb_new_record);
            Tela.Preencher(janela, "Código", "PR");
            Tela.Clicar(Tela.Botao(janela, "Salvar"));
            Assert.Equal("A descrição é obrigatória", Tela.Erro(janela, "Descrição"));

            Tela.Preencher(janela, "Descrição", "Preço acima do orçamento");
            Tela.Clicar(Tela.Botao(janela, "Salvar"));
            // The saved row is stamped with the session's grupo empresarial, Tela.Grupo.
            Assert.Equal(Guid.Parse(Tela.Grupo), Tela.Sql("select id_grupoempresarial from crm.motivoscancelamentonegocio where codigo = 'PR' and descricao = 'Preço acima do orçamento'"));

            // The record stays open, so this save changes the same row; the check finds it by
            // código.
            Tela.Preencher(janela, "Descrição", "Preço");
            Tela.Clicar(Tela.Botao(janela, "Salvar"));
            Assert.Equal("Preço", Tela.Sql("select descricao from crm.motivoscancelamentonegocio where codigo = 'PR'"));

            // Excluir finds the button that the edit header adds right after "Salvar".
            Tela.Clicar(Tela.Excluir(janela));
            Assert.Equal(0L, Tela.Sql("select count(*) from crm.motivoscancelamentonegocio where codigo = 'PR'"));
        }

        [Fact]
        public void TipoAnexoContratoIsNumberedChangedAndDeletedUnlessAnAttachmentUsesIt()
        {
            var browser = Tela.Abrir<TipoAnexoContratoViewBrowser>();
            var janela = Tela.Janela(browser);
            try
            {
                // No Código is typed. The first type is numbered 1, and the later queries rely on
                // codigo = 1.
                Tela.Clicar(Tela.Botoes(browser).sb_new_record);
                Tela.Preencher(janela, "Descrição:", "Foto da obra");
                Tela.Clicar(Tela.Botao(janela, "Salvar"));
                Assert.Equal(1, Tela.Sql("select codigo from financas.tiposanexoscontratos where descricao = 'Foto da obra'"));

                // The caption includes the colon and trailing space exactly as the form shows it.
                Tela.Preencher(janela, "Libera envio: ", "True");
                Tela.Clicar(Tela.Botao(janela, "Salvar"));
                Assert.Equal(true, Tela.Sql("select libera_envio from financas.tiposanexoscontratos where codigo = 1"));

                // The attachment row's tipo is 1, the type's código, so the next delete is refused
                // and the message shows among the edit's labels (Tela.Status).
                Tela.Sql("insert into ns.anexosmodulos (arquivo, modulodoanexo, id_modulodoanexo, tipo, lastupdate) values ('foto.jpg', 1, gen_random_uuid(), 1, now())");
                Tela.Clicar(Tela.Excluir(janela));
                Assert.Contains("O tipo de anexo está em uso e não pode ser excluído", Tela.Status(janela));

                Tela.Sql("delete from ns.anexosmodulos");
                // With the attachment gone the same button deletes. The count over the whole table
                // being 0 also needs no other types to exist.
                Tela.Clicar(Tela.Excluir(janela));
                Assert.Equal(0L, Tela.Sql("select count(*) from financas.tiposanexoscontratos"));
            }
            finally { Tela.Sql("delete from ns.anexosmodulos; delete from financas.tiposanexoscontratos"); }
        }
    }
}
