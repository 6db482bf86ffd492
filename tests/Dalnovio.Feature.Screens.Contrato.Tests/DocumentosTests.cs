// Shipping and return documents of a contract (the Docs. de Envio / Docs. de Retorno tabs): a
// document saved through its edit view, its products, making it effective and undoing it, its
// printed document, and the treatment of the pendings of a return.
using System;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Feature.Contrato;
using Dalnovio.Framework.Yoda;
using Microsoft.Reporting.WinForms;
using Xunit;
using static Dalnovio.Feature.Screens.Contrato.Tests.Tela;

namespace Dalnovio.Feature.Screens.Contrato.Tests
{
    /// <summary>
    /// Each test logs in first and then drives the contract's document screens. It checks both the
    /// messages the screens show and the rows they leave in the database.
    /// </summary>
    public class DocumentosTests
    {
        /// <summary>
        /// These are fixed ids that the tests pass as keys: the test contract, a product, a stock
        /// location and a document line. The tests rely on rows with these ids being present in the
        /// loaded test data.
        /// </summary>
        static readonly Guid Contrato = Guid.Parse(ContratoId), Produto = Guid.Parse("c0a70000-0000-0000-0000-000000000041"),
            Local = Guid.Parse("c0a70000-0000-0000-0000-000000000043"), Linha = Guid.Parse("c0a70000-0000-0000-0000-000000000044");

        /// <summary>
        /// Clicks the item with this caption on the action menu of the edit view's layout. First
        /// throws when no item has that caption, so a renamed action fails the test at once instead
        /// of being skipped.
        /// </summary>
        static void Menu(IYodaViewEdit edicao, string item) =>
            ((YodaLayoutViewBaseEdit)edicao.GetLayoutView()).pm_action.ItemLinks.First(l => l.Item.Caption == item).Item.PerformClick();

        // A new document of the contract in its edit view, as its tab's browser opens it; saved.
        static System.Collections.Generic.List<string> NovoDocumento<E>(YodaViewEdit<E> edicao, E documento, Func<E, bool> salvo, Action<Form> dentro) where E : YodaEntity, new()
        {
            // Ready once each of its detail tabs has loaded (shows its search box; their captions show a count)
            // and its Shown handler has put up the record (Salvar shows).
            return Modal(() => YodaLayoutViewDesigner.ConfigureLayoutViewEdit(edicao, YodaViewLayoutMode.Desktop, documento).ShowModal(false, 0, 0),
                f => Controle<DevExpress.XtraEditors.SimpleButton>(f, "Salvar").Visible && Controles(f).OfType<TabPage>().Any(p => p.Text.Contains("(")) && Controles(f).OfType<TabPage>().All(p => Controles(p).Any(c => c.Text == "Buscar...")), f =>
            {
                // The Motorista field is filled before the save. The return test sets the same
                // value on its entity, so both documents are saved with it.
                Campo<DevExpress.XtraEditors.TextEdit>(f, "Motorista").Text = "Carlos";
                // The view finishes binding a moment after its tabs load: saved once it takes the click.
                Ate(() => { Controle<DevExpress.XtraEditors.SimpleButton>(f, "Salvar").PerformClick(); return salvo(edicao.GetCurrent()); });
                // The caller's steps run only after the current entity's codigo has turned
                // positive. So the document read through GetCurrent is the stored one.
                dentro(f);
            });
        }

        /// <summary>
        /// Opens a report window through imprimir and returns the DataTable bound to the data
        /// source with this name. The table is read inside the window, once the viewer has a
        /// source, and before Modal closes the window. Single throws when no source, or more than
        /// one, has that name.
        /// </summary>
        static System.Data.DataTable Relatorio(Action imprimir, string fonte)
        {
            System.Data.DataTable tabela = null;
            Modal(imprimir, f => Controles(f).OfType<ReportViewer>().Single().LocalReport.DataSources.Count > 0,
                f => tabela = (System.Data.DataTable)Controles(f).OfType<ReportViewer>().Single().LocalReport.DataSources.Single(d => d.Name == fonte).Value);
            return tabela;
        }

        // The shipped products listed as a browser lists them, by their default ordering (newest first).
        class ProdutosEnviados : YodaViewBrowserReadOnly<ProdutosEnviadosEntity> { }

        [Fact]
        public void ShippedProductsListInTheirDefaultOrder()
        {
            Login();
            ProdutosEnviados enviados = null;
            // Mensagens closes any message box the browser raises while it loads, so the wait for
            // its rows is not blocked.
            Mensagens(() => enviados = Abrir(new ProdutosEnviados(), b => b.Count() > 0));
            // The current row right after loading is the first in the browser's ordering. Its code
            // and quantity are joined with a space, so code AND-T with quantity 12 reads as "AND-T
            // 12".
            Assert.Equal("AND-T 12", enviados.DataControl.DataSource.GetCurrent().codigo + " " + enviados.DataControl.DataSource.GetCurrent().quantidade);
        }

        [Fact]
        public void ShippingIsEffectiveOnlyWithAReleasingAttachmentAndCreatesTheContractItems()
        {
            Login();
            // Removes every attachment of the contract. The first Efetivar Envios then finds none
            // and refuses with the "é necessário que o contrato tenha" message checked below.
            Sql("delete from ns.anexosmodulos where id_modulodoanexo = @c", ("c", Contrato));
            var edicao = new DocumentoEnvioViewEdit();
            System.Data.DataTable saida = null;
            // The steps below run inside the document's edit window, and mensagens gathers the
            // text of every message box they raise.
            var mensagens = NovoDocumento(edicao, new DocumentoEnvioEntity { contrato_id = Contrato }, d => d.codigo > 0, f =>
            {
                var envio = edicao.GetCurrent().documentoenvio;
                // The product line is inserted directly through its controller rather than through
                // the detail tab; OK is the success code. Its three units are the quantity checked
                // in the printed document at the end.
                Assert.Equal("OK", new EnvioProdutoController().Insert(new EnvioProdutoEntity { documentoenvio_id = envio, produto_id = Produto, quantidade = 3,
                    estoque_origem_id = Local, documentoitem_id = Linha }).Codigo);
                // This first attempt runs with no attachment on the contract, so it is refused.
                Menu(edicao, "Efetivar Envios");
                // An attachment of this type on the contract is what lets the second Efetivar
                // Envios go through. A one-byte content is enough for the insert.
                new AnexoContratoController().Insert(new AnexoContratoEntity { arquivo = "contrato.pdf", tipo = 91, id_modulodoanexo = Contrato, documento = new byte[] { 1 } });
                Menu(edicao, "Efetivar Envios");
                // Making the shipment effective creates one contract item for each shipped line,
                // linked through envioproduto. One line was inserted, so the count is 1.
                Assert.Equal(1L, Sql("select count(*) from financas.itenscontratos ic join locacoes.enviosprodutos ep on ep.envioproduto = ic.envioproduto where ep.documentoenvio_id = @d", ("d", envio)));
                // The exit document is read while the shipment is still effective, before it is
                // undone.
                saida = Relatorio(() => Menu(edicao, "Documento de Saída"), "Envios");
                Menu(edicao, "Desfazer Envios");
                // Undoing removes the contract items that the shipment created, so the same join
                // now counts zero.
                Assert.Equal(0L, Sql("select count(*) from financas.itenscontratos ic join locacoes.enviosprodutos ep on ep.envioproduto = ic.envioproduto where ep.documentoenvio_id = @d", ("d", envio)));
            });
            // The three checks only confirm each message is present; they do not check the order
            // in which the refusal, the success and the undo appeared.
            Assert.Contains(mensagens, m => m.Contains("é necessário que o contrato tenha"));
            Assert.Contains(mensagens, m => m.Contains("Envio efetuado com sucesso!"));
            Assert.Contains(mensagens, m => m.Contains("Envio desfeito com sucesso!"));
            // The first report row is the inserted line: code AND-T, with its quantity 3 held as
            // text.
            Assert.Equal("AND-T", saida.Rows[0]["codigo"]);
            Assert.Equal("3", saida.Rows[0]["quantidade"]);
        }

        [Fact]
        public void ReturnWithAUselessProductStaysPendingUntilTreated()
        {
            Login();
            var edicao = new DocumentoRetornoViewEdit();
            Guid retorno = Guid.Empty;
            System.Data.DataTable entrada = null;
            // The document is saved through the controller the view's save calls, then opened in the view.
            var documento = new DocumentoRetornoEntity { contrato_id = Contrato, motorista = "Carlos" };
            // Insert returns the new key as text in Mensagem. It is parsed into the entity so the
            // edit view opens the record under its stored key.
            documento.documentoretorno = Guid.Parse(new DocumentoRetornoController().Insert(documento).Mensagem);
            var mensagens = NovoDocumento(edicao, documento, d => d.codigo > 0, f =>
            {
                retorno = edicao.GetCurrent().documentoretorno;
                var produtos = new RetornoProdutoController();
                // Adds two lines of two units each for the same product, one usable and one marked
                // inutilizado. The useless line is what leaves the return pending.
                foreach (var inutilizado in new[] { false, true })
                    Assert.Equal("OK", produtos.Insert(new RetornoProdutoEntity { documentoretorno_id = retorno, produto_id = Produto, quantidade = 2, inutilizado = inutilizado,
                        documentoitem_id = Linha, estoque_destino_id = Local }).Codigo);
                Menu(edicao, "Efetivar Retornos");
                entrada = Relatorio(() => Menu(edicao, "Imprimir documento de entrada"), "Entradas");
            });
            Assert.Contains(mensagens, m => m.Contains("Retorno efetuado com sucesso!"));
            // Making a return effective while it holds a useless line leaves pendencia true on the
            // document.
            Assert.Equal(true, Sql("select pendencia from locacoes.documentosretorno where documentoretorno = @r", ("r", retorno)));
            // The entry document totals both lines, 2 + 2 = 4 returned, of which 2 are useless.
            // Both values come back as text.
            Assert.Equal("4", entrada.Rows[0]["qtd_total"]);
            Assert.Equal("2", entrada.Rows[0]["qtd_inut"]);

            // The treatment of the useless product: its indemnity (350 each), then undone.
            var tratamento = Modal(() => YodaLayoutViewDesigner.ConfigureLayoutViewEdit(new TratamentoPendenciaViewEdit(), YodaViewLayoutMode.Web,
                new IndenizacaoEntity { documentoretorno_id = retorno }).ShowModal(),
                f => Controles(f).OfType<DevExpress.XtraEditors.SimpleButton>().Any(b => b.Text == "Aplicar" && b.Enabled), f =>
            {
                // The window counts as ready only once an enabled Aplicar is shown. First picks
                // that enabled button if there are several with the same text.
                Controles(f).OfType<DevExpress.XtraEditors.SimpleButton>().First(b => b.Text == "Aplicar" && b.Enabled).PerformClick();
                // Applying the treatment clears pendencia on the document.
                Assert.Equal(false, Sql("select pendencia from locacoes.documentosretorno where documentoretorno = @r", ("r", retorno)));
                // The indemnity for the useless line is 2 units at 350 each, so 2 × 350 = 700,
                // read from the recorded total in the view.
                Assert.Equal(700.0, Sql("select total_gravado from locacoes.vw_indenizacao_retorno where documentoretorno_id = @r and inutilizado", ("r", retorno)));
                // The treatment is undone while the same window is still open; its success message
                // is checked below.
                Controles(f).OfType<DevExpress.XtraEditors.SimpleButton>().First(b => b.Text == "Desfazer").PerformClick();
            });
            Assert.Contains(tratamento, m => m.Contains("Pendências tratadas com sucesso!"));
            Assert.Contains(tratamento, m => m.Contains("Tratamento desfeito com sucesso!"));

            // A lost piece compensated by a similar one, and the compensation removed.
            var indenizacao = new IndenizacaoController();
            // The compensation gets its own new key and takes one unit of the returned product
            // against this return.
            var compensacao = new CompensacaoEntity { compensacaopeca = Guid.NewGuid(), produtocompensado = Produto, produtocompensador = Produto, documentoretorno_id = retorno, quantidade = 1 };
            // Using the same product as both the compensated and the compensating one is refused
            // with this message.
            Assert.Equal("O produto compensador deve ser outro produto.", indenizacao.InsertCompensacao(compensacao).Mensagem);
            // Another product from the test data, used as the compensator, lets the insert pass.
            compensacao.produtocompensador = Guid.Parse("c0a70000-0000-0000-0000-000000000047");
            Assert.Equal("OK", indenizacao.InsertCompensacao(compensacao).Codigo);
            Assert.Equal("OK", indenizacao.DeletCompensacao(compensacao).Codigo);
            // With the treatment undone and the compensation removed, the return is pending again.
            Assert.Equal(true, Sql("select pendencia from locacoes.documentosretorno where documentoretorno = @r", ("r", retorno)));
        }
    }
}
