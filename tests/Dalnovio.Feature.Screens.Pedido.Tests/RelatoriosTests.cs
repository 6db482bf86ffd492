// Relatórios: Montagem (assembly items of the orders, their RPS/DPS), the change of a title of
// an order (Financeiro TituloViewEdit) and the export of the invoice report (Relatório de Faturamento).
using System;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Financeiro;
using Dalnovio.Feature.Negocio;
using DevExpress.XtraEditors;
using TestSupport;
using Xunit;

namespace Dalnovio.Feature.Screens.Pedido.Tests
{
    /// <summary>
    /// Montagem, titles and the invoice export each use their own data. Only Montagem needs an
    /// order from NovoPedido.
    /// </summary>
    public class RelatoriosTests
    {
        [Fact]
        public void MontagemListsTheOrdersItemsAndBillsThemByRps()
        {
            var negocio = NegocioTests.NovoPedido(out _);
            // Any billing item will do. The first by servico is taken.
            var servico = (Guid)Pedido.Sql("SELECT id FROM servicos.servicos ORDER BY servico LIMIT 1");
            var controller = new PedidoItemMontagemController();
            var item = new PedidoItemMontagemEntity { item_montagem = Guid.NewGuid(), documento = negocio.documento, itemfaturamento = servico, descricao = "Montagem do andaime", quantidade = 2, valor_unitario = 150 };
            Pedido.Ok(controller.Insert(item));
            item.valor_unitario = 175;
            Pedido.Ok(controller.Update(item));
            // The browser row for the item shows the order's number next to the item's
            // description.
            Assert.Contains(Pedido.Rows(Pedido.Open<PedidoItemMontagemViewBrowser>()), r => r.Contains("Montagem do andaime") && r.Contains(negocio.numero));

            // The items to bill travel on the entity in itensmontagemfaturar. Here it is the item
            // itself.
            item.itensmontagemfaturar = new System.Collections.Generic.List<Guid> { item.item_montagem };
            var rps = controller.GerarRPS(item);
            Pedido.Ok(rps);
            // The RPS number comes back in Mensagem. Its value is quantity × the updated unit
            // price: 2 × 175 = 350, not 2 × 150.
            Assert.Equal(350m, Pedido.Sql("SELECT valor FROM ns.df_docfis WHERE modelo = 'RPS' AND numero = @p0 AND id_documento_vinculado = @p1", rps.Mensagem, negocio.documento));
            // The same selection cannot be billed twice, and once billed the item cannot be
            // deleted.
            Assert.Equal("Há itens de montagem já faturados ou de outro pedido na seleção", controller.GerarRPS(item).Mensagem);
            Assert.Equal("O item de montagem já foi faturado e não pode ser excluído", controller.Delete(item).Mensagem);
        }

        [Fact]
        public void TituloChangesItsDueDateAndPaymentMethodWhileOpen()
        {
            Pedido.Login();
            Guid titulo = Guid.NewGuid(), forma = Guid.NewGuid();
            Pedido.Sql("INSERT INTO ns.formaspagamentos (formapagamento, codigo, descricao, tipo, padrao) VALUES (@p0, @p1, 'Pix', 0, false)", forma, Pedido.Codigo());
            // The title starts with situacao 0, the open state that lets the first Update through.
            Pedido.Sql("INSERT INTO financas.titulos (id, numero, vencimento, valor, situacao, id_pessoa) VALUES (@p0, @p1, now(), 100, 0, @p2)", titulo, Pedido.Codigo(), Pedido.Cliente());
            var controller = new TituloController();
            var entity = controller.RetriveOne(x => x.id == titulo);
            entity.vencimento = DateTime.Today.AddDays(10);
            entity.id_formapagamento = forma;
            Pedido.Ok(controller.Update(entity));
            // The query matches both the id and the new due date, so one read proves both fields
            // were saved.
            Assert.Equal(forma, Pedido.Sql("SELECT id_formapagamento FROM financas.titulos WHERE id = @p0 AND vencimento = @p1", titulo, DateTime.Today.AddDays(10)));
            // Setting situacao to 1 makes the title no longer open, so the same update is then
            // refused.
            Pedido.Sql("UPDATE financas.titulos SET situacao = 1 WHERE id = @p0", titulo);
            Assert.Equal("Somente títulos em aberto podem ser alterados", controller.Update(entity).Mensagem);
        }

        [Fact]
        public void FaturamentoExportsTheInvoicesToTheFileChosen()
        {
            var arquivo = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            var fatura = new RelatorioDeFaturaEntity { numero = 7, emissao = DateTime.Today, valor = 150, nomecliente = "Cliente Fatura" };
            Dialogs.Run(() => MiscelaniaExportador.ToCell(new System.Collections.Generic.List<RelatorioDeFaturaEntity> { fatura }), form =>
            {
                // The file path is typed into the dialog's first ButtonEdit before Confirmar is
                // clicked.
                Screens.Of<ButtonEdit>(form).First().EditValue = arquivo;
                Screens.Of<SimpleButton>(form).First(b => b.Text == "Confirmar").PerformClick();
                return false;
            });
            using (var planilha = new XLWorkbook(arquivo))
                Assert.Equal("Cliente Fatura", planilha.Worksheet(1).Cell(2, 5).GetString());
        }
    }
}
