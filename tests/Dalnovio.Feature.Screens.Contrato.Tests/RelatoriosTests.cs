// The Pedido report routes of the contract side: Contratos para entregas parciais, Listagem de
// Suspensões, Devoluções Antecipadas (with the treatment of an early return) and Gestão de Avaria
// (a record made from its pickup order, its items, closing, billing and reports).
using System;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.GestaoAvaria;
using Dalnovio.Framework.Yoda;
using Microsoft.Reporting.WinForms;
using Xunit;
using static Dalnovio.Feature.Screens.Contrato.Tests.Tela;

namespace Dalnovio.Feature.Screens.Contrato.Tests
{
    /// <summary>
    /// Each test opens a report route's browser in the shared MDI window and works through its edit
    /// window. It then checks the listed rows, the messages, the report data and the stored values.
    /// </summary>
    public class RelatoriosTests
    {
        /// <summary>
        /// The test contract and a pickup service order from the test data. The early-return and
        /// damage tests clear the rows tied to this order before they start.
        /// </summary>
        static readonly Guid Contrato = Guid.Parse(ContratoId), OrdemServico = Guid.Parse("c0a70000-0000-0000-0000-000000000082");

        [Fact]
        public void PartialDeliveryContractsAndSuspensionsAreListed()
        {
            Login();
            // The wait holds until CT-T1 is among the loaded rows, not merely until any row has
            // loaded.
            var entregas = Abrir(new ContratoEntregaParcialViewBrowser(), b => b.DataControl.DataSource.Objects().Any(c => c.codigo == "CT-T1"));
            Assert.Equal("Locação de andaimes (teste)", entregas.DataControl.DataSource.Objects().First(c => c.codigo == "CT-T1").tiponegocio);

            // A contract of a business type that uses patients opens with its patient shown.
            var paciente = Guid.Parse("c0a70000-0000-0000-0000-000000000091");
            // Adds a patient (on conflict do nothing keeps a repeat run from failing), ties it to
            // the contract, and turns on patients for business type LOCT.
            Sql("insert into ns.pessoasfisicas (pessoafisica, codigo, nome, categoriapessoafisica, bloqueado) values (@p, 'PCT', 'Paciente do Teste', @p, false) on conflict do nothing; " +
                "update financas.contratos set pessoafisica = @p where contrato = @c; update crm.negociosoperacoes set utilizapaciente = true where codigo = 'LOCT'", ("p", paciente), ("c", Contrato));
            entregas.DataControl.Search("CT-T1");
            Ate(() => entregas.DataControl.GetCurrent()?.codigo == "CT-T1");
            string[] textos = null;
            // The patient flag of LOCT is turned back off in finally, even if the window fails.
            try
            {
                // The window is ready once its Número field shows CT-T1. The text of every visible
                // control is collected, so the patient's name only has to appear somewhere in it.
                Modal(() => ((YodaLayoutViewBaseBrowser)entregas.GetLayoutView()).sb_alter_record.PerformClick(), f => Campo<Control>(f, "Número").Text == "CT-T1",
                    f => textos = Controles(f).Where(c => c.Visible).Select(c => c.Text).ToArray());
            }
            finally { Sql("update crm.negociosoperacoes set utilizapaciente = false where codigo = 'LOCT'"); }
            Assert.Contains("Paciente do Teste", textos);

            var item = Guid.Parse("c0a70000-0000-0000-0000-000000000054");
            // Clears earlier occurrences of this item so the browser lists exactly one, as Single
            // requires.
            Sql("delete from financas.ocorrenciascontratos where itemcontrato = @i", ("i", item));
            // A Desconto of 20 days and 600, with observacao SUSPENSAOLOCACAO, is the occurrence
            // the browser is expected to list as a suspension.
            Assert.Equal("OK", new OcorrenciaContratoController().Insert(new OcorrenciaContratoEntity { ocorrenciacontrato = Guid.NewGuid(), itemcontrato = item,
                tipo = TipoOcorrenciaContrato.Desconto, ndias = 20, valor = 600, observacao = "SUSPENSAOLOCACAO", data = new DateTime(2025, 9, 10) }).Codigo);
            var suspensoes = Abrir(new OcorrenciaViewBrowserEditDetail(), b => b.DataControl.DataSource.Objects().Any(o => o.itemcontrato == item));
            var suspensao = suspensoes.DataControl.DataSource.Objects().Single(o => o.itemcontrato == item);
            // The listed row carries the contract code, the item code, the situation Suspenso and
            // the participant's name.
            Assert.Equal("CT-T1 IT-T4 Suspenso Construtora Teste Um Ltda", $"{suspensao.contrato_codigo} {suspensao.codigo} {suspensao.situacao} {suspensao.participante_nome}");
        }

        /// <summary>
        /// Browser whose alter click opens a DevolucaoAntecipadaViewEdit for any row.
        /// </summary>
        class Devolucoes : DevolucoesAntecipadasViewBrowser
        {
            public override IYodaViewEdit GetViewEdit(YodaEntity a_entity) => new DevolucaoAntecipadaViewEdit();
        }

        [Fact]
        public void EarlyReturnGetsItsFeeTreatmentAndARelaseNeedsAComment()
        {
            Login();
            // Clears the treatments stored for this order, so the zero count below shows that the
            // refused save stored nothing.
            Sql("delete from locacoes.devolucoes_antecipadas where id_ordemservico_retirada = @o", ("o", OrdemServico));
            var browser = Abrir(new Devolucoes(), b => b.DataControl.DataSource.Objects().Any(d => d.numero_os == "OST-1"));
            // OST-1 is listed exactly once, with contract CT-T1 and closing number ET-0001.
            Assert.Equal("CT-T1 ET-0001", browser.DataControl.DataSource.Objects().Where(d => d.numero_os == "OST-1").Select(d => d.codigo + " " + d.numero_encerramento).Single());
            browser.DataControl.Search("OST-1");
            Ate(() => browser.DataControl.GetCurrent()?.numero_os == "OST-1");

            string semComentario = null;
            bool aberta = false;
            // Releasing the fee with no comment leaves a validation message on the Comentário
            // field. The form is read in depois, before Tratar's Modal closes it.
            Tratar(browser, TipoTratamentoCobranca.TaxaLiberada, null, f => { semComentario = Dica(f, "Comentário"); aberta = f.Visible && f.DialogResult == DialogResult.None; });
            Assert.Equal("O comentário é obrigatório quando há liberação da taxa.", semComentario);
            Assert.True(aberta); // the form stays open with the user's edits
            Assert.Equal(0L, Sql("select count(*) from locacoes.devolucoes_antecipadas where id_ordemservico_retirada = @o", ("o", OrdemServico)));

            // A charged fee of 150 is saved as one row; tratamento and valor are joined as text
            // for the check.
            Tratar(browser, TipoTratamentoCobranca.TaxaCobrada, 150m, f => { });
            Assert.Equal("200 150", Sql("select tratamento || ' ' || valor from locacoes.devolucoes_antecipadas where id_ordemservico_retirada = @o", ("o", OrdemServico)));
        }

        /// <summary>
        /// Opens the selected early return in its edit window, which is ready once Pedido shows
        /// PT-0001. It sets the treatment and, when given, the value, then clicks Salvar. Finally
        /// it lets depois read the form before Modal closes it.
        /// </summary>
        static void Tratar(Devolucoes browser, TipoTratamentoCobranca tratamento, decimal? valor, Action<Form> depois)
        {
            Modal(() => ((YodaLayoutViewBaseBrowser)browser.GetLayoutView()).sb_alter_record.PerformClick(), f => Campo<Control>(f, "Pedido").Text == "PT-0001", f =>
            {
                Campo<DevExpress.XtraEditors.ImageComboBoxEdit>(f, "Tratamento").EditValue = tratamento;
                // A null valor leaves the Valor field as it was loaded.
                if (valor.HasValue) Campo<DevExpress.XtraEditors.CalcEdit>(f, "Valor").Value = valor.Value;
                Controle<DevExpress.XtraEditors.SimpleButton>(f, "Salvar").PerformClick();
                depois(f);
            });
        }

        /// <summary>
        /// Browser that keeps the damage edit view it creates, so the test can use that view's
        /// current record and action menu.
        /// </summary>
        class Avarias : GestaoAvariaViewBrowser
        {
            public GestaoAvariaViewEdit Edicao;
            public override IYodaViewEdit GetViewEdit(YodaEntity a_entity) => Edicao = (GestaoAvariaViewEdit)base.GetViewEdit(a_entity);
        }

        /// <summary>
        /// Clicks the action-menu item with this caption on the edit view's layout; First throws
        /// when no item has that caption.
        /// </summary>
        static void Menu(IYodaViewEdit edicao, string item) =>
            ((YodaLayoutViewBaseEdit)edicao.GetLayoutView()).pm_action.ItemLinks.First(l => l.Item.Caption == item).Item.PerformClick();

        [Fact]
        public void DamageRecordComesFromItsPickupOrderAndIsClosedBilledAndPrinted()
        {
            Login();
            // Deletes the items before their records, since the items are found through the
            // record's gestao_avaria. The count of records for this order then starts at zero.
            Sql("delete from locacoes.gestao_avarias_itens where gestao_avaria in (select gestao_avaria from locacoes.gestao_avarias where ordemservico_retirada = @o); delete from locacoes.gestao_avarias where ordemservico_retirada = @o", ("o", OrdemServico));
            // b.Count() >= 0 always holds, so only the browser being shown is awaited, not any
            // rows.
            var browser = Abrir(new Avarias(), b => b.Count() >= 0);
            System.Data.DataTable geral = null;
            var mensagens = Modal(() => ((YodaLayoutViewBaseBrowser)browser.GetLayoutView()).sb_new_record.PerformClick(),
                // Salvar shows once the window's Shown handler has put up the new record; its look-ups are filled before that.
                f => Controle<DevExpress.XtraEditors.SimpleButton>(f, "Salvar").Visible && Campo<DevExpress.XtraEditors.SearchLookUpEdit>(f, "Ordem Serviço").Properties.DataSource != null, f =>
            {
                var edicao = browser.Edicao;
                // A save with no service order must leave the required message on Ordem Serviço.
                // The click is repeated until that message appears.
                Ate(() => { Controle<DevExpress.XtraEditors.SimpleButton>(f, "Salvar").PerformClick(); return Dica(f, "Ordem Serviço") == "A OS de retirada é obrigatória."; });
                // Picking OST-1 fills the record's objetoservicobase and the contract field, which
                // are waited for and checked next.
                Campo<DevExpress.XtraEditors.SearchLookUpEdit>(f, "Ordem Serviço").EditValue = "OST-1";
                Ate(() => edicao.GetCurrent().objetoservicobase != Guid.Empty);
                Assert.Equal("CT-T1", Campo<Control>(f, "Contrato").Text);
                Campo<DevExpress.XtraEditors.ImageComboBoxEdit>(f, "Tratamento").EditValue = TipoTratamentoCobranca.TaxaCobrada;
                // With a charged fee set, the save is retried until exactly one record for this
                // order is stored.
                Ate(() => { Controle<DevExpress.XtraEditors.SimpleButton>(f, "Salvar").PerformClick(); return (long)Sql("select count(*) from locacoes.gestao_avarias where ordemservico_retirada = @o", ("o", OrdemServico)) == 1; });

                var avaria = edicao.GetCurrent().gestao_avaria;
                // Closing a record that has a charged fee but no items is refused with the first
                // message checked below.
                Menu(edicao, "Encerrar"); // no items yet
                // One billing item of 2 units at 15.5 gives 2 × 15.5 = 31. This is the total later
                // found in the report, the RPS and the invoice.
                new GestaoAvariaItemController().Insert(new GestaoAvariaItemEntity { gestao_avaria = avaria, itemfaturamento = Guid.Parse("c0a70000-0000-0000-0000-000000000042"), quantidade = 2, valor_unitario = 15.5m });
                Menu(edicao, "Encerrar");
                Menu(edicao, "Gerar Faturamento");
                Menu(edicao, "Gerar Fatura de Avaria");
                // Billing and invoicing have now run, so undoing the close is refused because a
                // billing is open.
                Menu(edicao, "Desfazer Encerramento");
                // The general report is read inside the edit window, before the window is closed.
                Modal(() => Menu(edicao, "Imprimir Relatório"), g => Controles(g).OfType<ReportViewer>().Single().LocalReport.DataSources.Count > 0,
                    g => geral = (System.Data.DataTable)Controles(g).OfType<ReportViewer>().Single().LocalReport.DataSources.Single(d => d.Name == "Geral").Value);
            });
            Assert.Contains(mensagens, m => m.Contains("Não é possível encerrar a Gestão de Avaria com Taxa Cobrada sem informar os itens"));
            Assert.Contains(mensagens, m => m.Contains("Encerramento realizado com sucesso"));
            Assert.Contains(mensagens, m => m.Contains("Geração de RPS/DPS realizada com sucesso."));
            Assert.Contains(mensagens, m => m.Contains("Geração da fatura realizada com sucesso."));
            Assert.Contains(mensagens, m => m.Contains("Não é possível desfazer o encerramento, pois existe um faturamento aberto."));
            // The total is formatted invariantly so it reads 31.00 in any culture; the serial
            // number comes from the test data.
            Assert.Equal("31.00 SN-T01", FormattableString.Invariant($"{geral.Rows[0]["valor_total_itens"]:F2} {geral.Rows[0]["ativo_numeroserie"]}"));
            // The record points to two fiscal documents, one of model RPS and one of model PRE,
            // each worth 31 after the cast to integer.
            Assert.Equal("RPS 31 PRE 31", Sql(@"select r.modelo || ' ' || r.valor::int || ' ' || f.modelo || ' ' || f.valor::int from locacoes.gestao_avarias g
                join ns.df_docfis r on r.id = g.id_rps join ns.df_docfis f on f.id = g.id_fatura where g.ordemservico_retirada = @o", ("o", OrdemServico)));

            System.Data.DataTable listagem = null;
            // The listing first opens a filter form, where Aplicar is clicked. The report window
            // that follows is passed to outros, which reads its Avarias table.
            Modal(() => ((YodaLayoutViewBaseBrowser)browser.GetLayoutView()).pm_action_extra.ItemLinks.First(l => l.Item.Caption == "Imprimir Listagem de Avarias").Item.PerformClick(),
                f => true, f => Controle<DevExpress.XtraEditors.SimpleButton>(f, "Aplicar").PerformClick(),
                g => listagem = (System.Data.DataTable)Controles(g).OfType<ReportViewer>().Single().LocalReport.DataSources.Single(d => d.Name == "Avarias").Value);
            // Contains is used because the listing may hold other records; this contract's row
            // shows the charged total of 31.
            Assert.Contains(listagem.Rows.Cast<System.Data.DataRow>(), r => (string)r["contrato_codigo"] == "CT-T1" && (decimal)r["valor_total_cobrado"] == 31m);
        }
    }
}
