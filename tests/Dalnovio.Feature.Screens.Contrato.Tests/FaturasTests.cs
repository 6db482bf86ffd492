// Rental invoices of a contract: the batch issue screen (Emissão de Fatura Locação Manual em Lote)
// lists the invoices not issued whose bill is paid and issues them; the invoice tab's edit view
// refuses an invoice of an open bill and cancels an issued one.
using System;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Contrato;
using Dalnovio.Framework.Yoda;
using Xunit;
using static Dalnovio.Feature.Screens.Contrato.Tests.Tela;

namespace Dalnovio.Feature.Screens.Contrato.Tests
{
    public class FaturasTests
    {
        static readonly Guid Paga = Guid.Parse("c0a70000-0000-0000-0000-000000000072"), Aberta = Guid.Parse("c0a70000-0000-0000-0000-000000000073");

        class Faturas : FaturaLocacaoViewBrowserEditDetail
        {
            public FaturaLocacaoViewEdit Edicao;
            public override IYodaViewEdit GetViewEdit(YodaEntity a_entity) => Edicao = (FaturaLocacaoViewEdit)base.GetViewEdit(a_entity);
        }

        [Fact]
        public void InvoicesAreIssuedInBatchRefusedWithAnOpenBillAndCancelled()
        {
            Login();
            Sql("update ns.df_docfis set numero = '-', situacao = 0 where id in (@a, @b)", ("a", Paga), ("b", Aberta));
            string[] listadas = null;
            var lote = Modal(() => MiscelaniaExtensionForm.CallForm<EmitirFaturasLocacaoManualLote>(new EmitirFaturasLocacaoManualLote(), false, allowMoreInstances: true),
                f => Controles(f).OfType<DevExpress.XtraEditors.SearchLookUpEdit>().Single().Properties.DataSource != null, f =>
            {
                Controles(f).OfType<DevExpress.XtraEditors.SearchLookUpEdit>().Single().EditValue = "0101";
                Controle<DevExpress.XtraEditors.SimpleButton>(f, "Carregar Faturas").PerformClick();
                var arvore = Controles(f).OfType<DevExpress.XtraTreeList.TreeList>().Single();
                listadas = arvore.Nodes.Select(n => (string)n.GetValue("numero_serie")).ToArray();
                foreach (var no in arvore.Nodes) no.SetValue("selecionado", (string)no.GetValue("numero_serie") == "TT-1");
                Controle<DevExpress.XtraEditors.SimpleButton>(f, "Emitir").PerformClick();
            });
            Assert.Contains("TT-1", listadas);
            Assert.DoesNotContain("TT-2", listadas);
            Assert.Contains(lote, m => m.Contains("Emissão foi realizada com sucesso."));
            Assert.NotEqual("-", Sql("select numero from ns.df_docfis where id = @f", ("f", Paga)));

            var faturas = new Faturas();
            faturas.PushParameter("param_contrato", new YodaViewGetCurrentValue(() => ContratoId.ToQuotedStr()));
            Abrir(faturas, b => b.Count() >= 2);
            Assert.Equal(new[] { "Emitido", "Não Emitido" }, faturas.DataControl.DataSource.Objects().Where(x => x.id == Paga || x.id == Aberta).OrderBy(x => x.numero_titulo).Select(x => x.situacao));
            var mensagens = Editar(faturas, "TT-2", "Emitir");
            Assert.Contains(mensagens, m => m.Contains("A fatura só pode ser emitida quando o título estiver quitado"));
            mensagens = Editar(faturas, "TT-1", "Cancelar");
            Assert.Contains(mensagens, m => m.Contains("Fatura foi cancelada com sucesso"));
            Assert.Equal((short)13, Sql("select situacao from ns.df_docfis where id = @f", ("f", Paga)));
        }

        // Opens the invoice of the bill in the tab's edit view and clicks one of its buttons.
        static System.Collections.Generic.List<string> Editar(Faturas faturas, string titulo, string botao)
        {
            faturas.DataControl.Search(titulo);
            Ate(() => faturas.DataControl.GetCurrent()?.numero_titulo == titulo);
            return Modal(() => ((YodaLayoutViewBaseBrowser)faturas.GetLayoutView()).sb_alter_record.PerformClick(),
                f => faturas.Edicao?.GetCurrent()?.numero_titulo == titulo && Controle<DevExpress.XtraEditors.SimpleButton>(f, botao).Enabled,
                f => Controle<DevExpress.XtraEditors.SimpleButton>(f, botao).PerformClick());
        }
    }
}
