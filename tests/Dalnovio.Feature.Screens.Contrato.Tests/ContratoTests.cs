// Menu page Pedido, contract side: the Contrato route (browser, its reports and its edit view with
// the actions and tabs), run through the screens' own classes on the test data (Dados.sql).
using System;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.Relatorios;
using Dalnovio.Framework.Yoda;
using Microsoft.Reporting.WinForms;
using Xunit;
using static Dalnovio.Feature.Screens.Contrato.Tests.Tela;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalnovio.Feature.Screens.Contrato.Tests
{
    /// <summary>
    /// Every test works on the same contract, CT-T1, whose id is ContratoId, and on the rows the
    /// database holds for it. So most tests first delete the rows they will assert on, and the
    /// customer change puts the contract back in a finally block.
    /// </summary>
    public class ContratoTests
    {
        // The contract browser; the edit view it opens is kept for the test.
        class Contratos : ContratoViewBrowser
        {
            /// <summary>
            /// Set each time the browser opens an edit view, so after the Alterar click it holds
            /// the view that click created; the tests read it inside the modal callback.
            /// </summary>
            public ContratoViewEdit Edicao;
            /// <summary>
            /// Calls the base method and keeps its result cast to ContratoViewEdit. The cast throws
            /// if the base ever returns another edit view type.
            /// </summary>
            public override IYodaViewEdit GetViewEdit(YodaEntity a_entity) => Edicao = (ContratoViewEdit)base.GetViewEdit(a_entity);
            /// <summary>
            /// The browser's layout, cast so the tests can reach its buttons and menus
            /// (sb_alter_record, pm_action_extra).
            /// </summary>
            public YodaLayoutViewBaseBrowser Layout => (YodaLayoutViewBaseBrowser)GetLayoutView();
        }

        /// <summary>
        /// Logs in, opens the contract browser and moves it to CT-T1. Each test that uses it starts
        /// with a fresh browser on that record.
        /// </summary>
        static Contratos AbrirContrato()
        {
            Login();
            // The condition passed to Abrir asks for at least one row in the browser before the
            // search runs.
            var browser = Abrir(new Contratos(), b => b.Count() > 0);
            browser.DataControl.Search("CT-T1");
            // The null-conditional guards the moment when the search has not yet set a current
            // record; the condition only holds once CT-T1 is current.
            Ate(() => browser.DataControl.GetCurrent()?.codigo == "CT-T1");
            return browser;
        }

        [Fact]
        public void ContratoListsAndOpensWithItsTabs()
        {
            var browser = AbrirContrato();
            // Both values are the test data's customer name and business type for CT-T1.
            Assert.Equal("Construtora Teste Um Ltda", browser.DataControl.GetCurrent().Cliente.nome);
            Assert.Equal("Locação de andaimes (teste)", browser.DataControl.GetCurrent().tiponegocio);

            // Filled inside the modal callback and asserted after Modal returns.
            string[] abas = null; int itens = 0;
            // The form counts as ready only when the item grid shows as many rows as the item view
            // query (Itens) returns and the invoice grid has at least two rows.
            Modal(() => browser.Layout.sb_alter_record.PerformClick(), f => Linhas(f, "Em Finalização?") == Itens() && Linhas(f, "Número Fatura") >= 2, f =>
            {
                var edicao = browser.Edicao;
                // Tab captions of the first TabControl found on the edit form.
                abas = Controles(f).OfType<TabControl>().First().TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
                itens = Linhas(f, "Em Finalização?");
                Assert.Equal("CT-T1", edicao.GetCurrent().codigo);
            });
            // Captions are matched by their start only, since text follows it, as the "(" in the
            // invoice tab's prefix shows.
            Assert.Contains(abas, a => a.StartsWith("Item de Contrato"));
            Assert.Contains(abas, a => a.StartsWith("Fatura de Locação ("));
            Assert.True(itens > 0);
        }

        [Fact]
        public void ReportsOfAddendumPendingAndExceedingShipmentsShowTheirRows()
        {
            var browser = AbrirContrato();
            // Each report is opened from the browser's extra menu, and the table handed to the
            // report is read back by its data source name.
            DataTable(browser, "Relatório de Pendência de Aditivos", "PendenciaAditivo", out var pendencias);
            // Passes when at least one row belongs to CT-T1 with a product whose text starts with
            // "AND-T - 2".
            Assert.Contains(pendencias.Rows.Cast<System.Data.DataRow>(), r => (string)r["contrato"] == "CT-T1" && ((string)r["produto"]).StartsWith("AND-T - 2"));
            DataTable(browser, "Relatório de Envios Excedentes", "excedentes", out var excedentes);
            // qtd_enviada is compared as the string "12", so the column must hold text; a numeric
            // column would make the cast throw.
            Assert.Contains(excedentes.Rows.Cast<System.Data.DataRow>(), r => (string)r["contrato"] == "CT-T1" && (string)r["qtd_enviada"] == "12");
        }

        [Fact]
        public void FinalContractReportListsTheBalanceOfTheShippedProducts()
        {
            // Assigned inside the nested callbacks and checked once both Modal calls have
            // returned.
            System.Data.DataTable itens = null, contrato = null;
            // Runs the edit view's final contract report handler directly. The report window
            // counts as ready once its viewer has four data sources.
            NaEdicao((f, edicao) => Modal(() => edicao.EventImprimirRfcOnClick(null, null), g => Controles(g).OfType<ReportViewer>().Single().LocalReport.DataSources.Count == 4, g =>
            {
                var viewer = Controles(g).OfType<ReportViewer>().Single();
                Assert.EndsWith("RelatorioFinalContrato.rdlc", viewer.LocalReport.ReportPath);
                itens = (System.Data.DataTable)viewer.LocalReport.DataSources.Single(d => d.Name == "Itens").Value;
                contrato = (System.Data.DataTable)viewer.LocalReport.DataSources.Single(d => d.Name == "Contrato").Value;
            }));
            Assert.Equal("CT-T1 Obra do teste", contrato.Rows[0]["codigo"] + " " + contrato.Rows[0]["projeto"]);
            var linha = itens.Rows.Cast<System.Data.DataRow>().Single(r => (string)r["especificacao"] == "Andaime tubular teste");
            // The casts require saldo and valor_unitario to be double columns.
            Assert.True((double)linha["saldo"] > 0);
            Assert.Equal(350.0, (double)linha["valor_unitario"]);
        }

        // Opens the contract's edit view and runs acao in it once its items are there.
        static void NaEdicao(Action<Form, ContratoViewEdit> acao)
        {
            // Same readiness check as the listing test, without the invoice row count.
            var browser = AbrirContrato();
            // acao gets both the edit form and the edit view kept by the browser.
            Modal(() => browser.Layout.sb_alter_record.PerformClick(), f => Linhas(f, "Em Finalização?") == Itens(), f => acao(f, browser.Edicao));
        }

        // The contract's items as the item tab lists them.
        static int Itens() => (int)(long)Sql("select count(*) from financas.vw_itemcontrato_locacao where contrato = @c", ("c", Guid.Parse(ContratoId)));

        /// <summary>
        /// Clicks the item of the edit view's action menu whose caption matches. First throws if no
        /// caption matches.
        /// </summary>
        static void Menu(ContratoViewEdit edicao, string item) =>
            ((YodaLayoutViewBaseEdit)edicao.GetLayoutView()).pm_action.ItemLinks.First(l => l.Item.Caption == item).Item.PerformClick();

        [Fact]
        public void SuspensionAndReactivationOfBillingRecordTheirOccurrences()
        {
            // The item whose occurrences the assertions query. The form itself picks rows by the
            // code IT-T1 (see Aplicar).
            string item = "c0a70000-0000-0000-0000-000000000051";
            // Clears earlier occurrences, so the single-value queries below see only the rows this
            // test creates.
            Sql("delete from financas.ocorrenciascontratos where itemcontrato = @i", ("i", Guid.Parse(item)));
            NaEdicao((f, edicao) =>
            {
                // Suspension on 10/07/2025 of IT-T1 only: 21 days to the end of the month.
                Modal(() => Controle<DevExpress.XtraEditors.SimpleButton>(f, "Suspensão Cob.").PerformClick(), g => true, g => Aplicar(g, new DateTime(2025, 7, 10)));
                // Expected note, days and value. 630.00 over 21 days is 30 per day.
                Assert.Equal("SUSPENSAOLOCACAO 21 630.00", Sql("select observacao || ' ' || ndias || ' ' || valor::numeric(10, 2) from financas.ocorrenciascontratos where itemcontrato = @i", ("i", Guid.Parse(item))));
                Assert.Equal("Suspenso", Sql("select situacao from financas.vw_ocorrenciascontratos where itemcontrato = @i", ("i", Guid.Parse(item))));
                // Reactivation on 20/08/2025: a discount of the 19 days of August before it, tied to the suspension.
                Modal(() => Controle<DevExpress.XtraEditors.SimpleButton>(f, "Reativação Cob.").PerformClick(), g => true, g => Aplicar(g, new DateTime(2025, 8, 20)));
                // The reactivation row is the one tied to an origin occurrence. 19 days at the
                // same 30 per day gives 570.00.
                Assert.Equal("REATIVACAOLOCACAO 19 570.00", Sql("select observacao || ' ' || ndias || ' ' || valor::numeric(10, 2) from financas.ocorrenciascontratos where itemcontrato = @i and ocorrenciacontratoorigem is not null", ("i", Guid.Parse(item))));
                // After the reactivation, the suspension row's situation reads Ativo instead of
                // Suspenso.
                Assert.Equal("Ativo", Sql("select situacao from financas.vw_ocorrenciascontratos where itemcontrato = @i and observacao = 'SUSPENSAOLOCACAO'", ("i", Guid.Parse(item))));
            });
        }

        [Fact]
        public void ReactivationLeavesAnotherDiscountOfItsMonthAsItWas()
        {
            // Sets up its data through the controller instead of the suspension form, then only
            // drives the reactivation form.
            Login();
            var item = Guid.Parse("c0a70000-0000-0000-0000-000000000051");
            Sql("delete from financas.ocorrenciascontratos where itemcontrato = @i", ("i", item));
            var ocorrencias = new OcorrenciaContratoController();
            // A suspension discount like the one the form writes in the other test, dated
            // 10/07/2025 (21 days, 630).
            Assert.Equal("OK", ocorrencias.Insert(new OcorrenciaContratoEntity { ocorrenciacontrato = Guid.NewGuid(), itemcontrato = item,
                tipo = TipoOcorrenciaContrato.Desconto, ndias = 21, valor = 630, observacao = "SUSPENSAOLOCACAO", data = new DateTime(2025, 7, 10) }).Codigo);
            // A second discount in August with another note. It must come out of the reactivation
            // untouched.
            Assert.Equal("OK", ocorrencias.Insert(new OcorrenciaContratoEntity { ocorrenciacontrato = Guid.NewGuid(), itemcontrato = item,
                tipo = TipoOcorrenciaContrato.Desconto, ndias = 2, valor = 60, observacao = "Desconto comercial", data = new DateTime(2025, 8, 5) }).Codigo);
            NaEdicao((f, edicao) =>
                Modal(() => Controle<DevExpress.XtraEditors.SimpleButton>(f, "Reativação Cob.").PerformClick(), g => true, g => Aplicar(g, new DateTime(2025, 8, 20))));
            Assert.Equal("REATIVACAOLOCACAO 19 570.00", Sql("select observacao || ' ' || ndias || ' ' || valor::numeric(10, 2) from financas.ocorrenciascontratos where itemcontrato = @i and ocorrenciacontratoorigem is not null", ("i", item)));
            // 2 days and 60 as inserted, so the reactivation changed neither.
            Assert.Equal("2 60.00", Sql("select ndias || ' ' || valor::numeric(10, 2) from financas.ocorrenciascontratos where itemcontrato = @i and observacao = 'Desconto comercial'", ("i", item)));
        }

        // In the suspension/reactivation form: the date on IT-T1, the other items unchecked, Aplicar.
        static void Aplicar(Form g, DateTime data)
        {
            // The form holds one TreeList with a node per contract item. Single throws if there
            // are more.
            var arvore = Controles(g).OfType<DevExpress.XtraTreeList.TreeList>().Single();
            foreach (var no in arvore.Nodes)
            {
                // Only the node with code IT-T1 gets the date. Every other node is unselected, so
                // Aplicar acts on that item alone.
                if ((string)no.GetValue("itemcontrato") == "IT-T1") no.SetValue("data", data);
                else no.SetValue("selecionado", false);
            }
            Controle<DevExpress.XtraEditors.SimpleButton>(g, "Aplicar").PerformClick();
        }

        [Fact]
        public void ExemptionDaysExternalCodeAndProcessingAreSaved()
        {
            // With no exemption record, the first pass of the loop below creates one and the
            // second changes it.
            Sql("delete from locacoes.diasisencao where contrato_id = @c", ("c", Guid.Parse(ContratoId)));
            NaEdicao((f, edicao) =>
            {
                // Saves 3 and then 5, so the final assertion of "5 2" shows the second save
                // changed the record instead of adding one.
                foreach (var dias in new[] { 3, 5 }) // the first saves a new record, the second changes it
                    Modal(() => Menu(edicao, "Dias de Isenção"), g => true, g =>
                    {
                        var spins = Controles(g).OfType<DevExpress.XtraEditors.SpinEdit>().ToList();
                        // Per the assertion below, the first spin edit ends up in dias_envio and
                        // the second in dias_retorno.
                        spins[0].Value = dias; spins[1].Value = 2;
                        Controle<DevExpress.XtraEditors.SimpleButton>(g, "Salvar").PerformClick();
                    });
                Modal(() => Menu(edicao, "Código Externo"), g => true, g =>
                {
                    Controles(g).OfType<DevExpress.XtraEditors.TextEdit>().First().Text = "EXT-77";
                    Controle<DevExpress.XtraEditors.SimpleButton>(g, "Salvar").PerformClick();
                });
                // The condition passed to Ate holds once the edit view's current contract shows
                // the new external code.
                Ate(() => edicao.GetCurrent().numero_externo == "EXT-77");
            });
            Assert.Equal("5 2", Sql("select dias_envio || ' ' || dias_retorno from locacoes.diasisencao where contrato_id = @c", ("c", Guid.Parse(ContratoId))));
            Assert.Equal("EXT-77", Sql("select numero_externo from financas.contratos where contrato = @c", ("c", Guid.Parse(ContratoId))));

            // Moving processing to June 2025 reports "atualizado para 06/2025". The items' last
            // processing date then becomes 31/05/2025, the last day of the month before.
            var mensagens = Mensagens(() => new ContratoController().AtualizaProcessamento(6, 2025, Guid.Parse(ContratoId)));
            Assert.Contains(mensagens, m => m.Contains("atualizado para 06/2025"));
            Assert.Equal(new DateTime(2025, 5, 31), Sql("select max(ultimadataprocessamento) from financas.vw_itemcontrato_locacao where contrato = @c", ("c", Guid.Parse(ContratoId))));
            // A month before the contract's start month, 01/2024, is refused with a message
            // instead of being applied.
            Assert.Contains(Mensagens(() => new ContratoController().AtualizaProcessamento(1, 2024, Guid.Parse(ContratoId))), m => m.Contains("posterior ao mês de início"));
        }

        [Fact]
        public void CustomerChangeRefusesAMissingReasonAndKeepsTheHistory()
        {
            try
            {
                NaEdicao((f, edicao) =>
                {
                    // The dialog counts as ready once it shows a SearchLookUpEdit for the new
                    // customer.
                    var mensagens = Modal(() => Menu(edicao, "Trocar Cliente"), g => Controles(g).OfType<DevExpress.XtraEditors.SearchLookUpEdit>().Any(), g =>
                    {
                        Controles(g).OfType<DevExpress.XtraEditors.SearchLookUpEdit>().Single().EditValue = "CT2";
                        // The first Processar has no note yet and must give the refusal message.
                        // The second, with the note filled, makes the change.
                        Controle<DevExpress.XtraEditors.SimpleButton>(g, "Processar").PerformClick();
                        Controles(g).OfType<DevExpress.XtraEditors.MemoEdit>().Single().Text = "Cessão do contrato";
                        Controle<DevExpress.XtraEditors.SimpleButton>(g, "Processar").PerformClick();
                    });
                    Assert.Contains(mensagens, m => m.Contains("A observação da troca deve ser informada."));
                    // Both messages come back from one Modal call, so the refusal and the success
                    // are checked together.
                    Assert.Contains(mensagens, m => m.Contains("Cliente do contrato CT-T1 trocado para Obras Teste Dois SA."));
                });
                Assert.Equal("Construtora Teste Um Ltda > Obras Teste Dois SA: Cessão do contrato",
                    Sql("select cliente_anterior || ' > ' || cliente_atual || ': ' || observacao from locacoes.vw_historico_troca_cliente_contrato(@c)", ("c", Guid.Parse(ContratoId))));
            }
            finally
            {
                // Puts the original customer back and deletes the change history, even when an
                // assertion failed, so the other tests still see the first customer.
                Sql("update financas.contratos set participante = 'c0a70000-0000-0000-0000-000000000001' where contrato = @c; delete from locacoes.historicos_trocas_clientes where contrato = @c", ("c", Guid.Parse(ContratoId)));
            }
        }

        [Fact]
        public void AttachmentsAndTheCustomContractFileAreKeptAndRemoved()
        {
            Login();
            var contrato = Guid.Parse(ContratoId);
            var anexos = new AnexoContratoController();
            var controller = new ContratoController();
            Sql("delete from ns.anexosmodulos where id_modulodoanexo = @c", ("c", contrato));
            // With the attachments cleared, PodeEnviar is false; it turns true once the attachment
            // of type 91 is stored.
            Assert.False(controller.PodeEnviar(contrato));
            Assert.Equal("OK", anexos.Insert(new AnexoContratoEntity { arquivo = "contrato.pdf", descricao = "Assinado", tipo = 91, id_modulodoanexo = contrato, documento = new byte[] { 37, 80, 68, 70 } }).Codigo);
            var anexo = anexos.RetriveOne(a => a.id_modulodoanexo == contrato);
            // The attachment type's description comes back on the entity, matching type 91 in the
            // test data.
            Assert.Equal("Contrato assinado (teste)", anexo.tipo_anexo);
            Assert.True(controller.PodeEnviar(contrato));
            anexo.descricao = "Assinado pelas partes";
            anexos.Update(anexo);
            Assert.Equal("Assinado pelas partes", anexos.RetriveOne(a => a.id_modulodoanexo == contrato).descricao);
            anexos.Delete(anexo);
            Assert.Null(anexos.RetriveOne(a => a.id_modulodoanexo == contrato));

            // A custom contract file, which the edit view then shows and which its Remover button
            // deletes.
            Assert.Equal("OK", new ArquivoContratoController().Insert(new ArquivoContratoEntity { contrato_id = contrato, nome_arquivo = "modelo.docx", dados = new byte[] { 80, 75 } }).Codigo);
            NaEdicao((f, edicao) =>
            {
                Assert.Equal("modelo.docx", edicao.GetCurrent().ArquivoContrato.nome_arquivo);
                var removido = Mensagens(() => Controle<DevExpress.XtraEditors.SimpleButton>(f, "Remover").PerformClick());
                Assert.Contains(removido, m => m.Contains("Contrato personalizado removido."));
                // A second Remover finds nothing left and reports it instead of failing.
                Assert.Contains(Mensagens(() => Controle<DevExpress.XtraEditors.SimpleButton>(f, "Remover").PerformClick()), m => m.Contains("O contrato não possui contrato personalizado."));

                // The attachments tab's open button, with no attachment and on one whose stored document is gone.
                var abas = Controles(f).OfType<TabControl>().First();
                abas.SelectedTab = abas.TabPages.Cast<TabPage>().First(p => p.Text.StartsWith("Anexos"));
                // AnexoViewDetail is not public, so it is read by reflection; it throws if the
                // property is renamed.
                var detalhe = (AnexoContratoViewEditBrowserDetail)typeof(ContratoViewEdit).GetProperty("AnexoViewDetail", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(edicao);
                var abrir = ((YodaLayoutViewBaseBrowser)detalhe.GetLayoutView()).sb_extra;
                // With no attachment selected, the open button only asks for a record.
                Assert.Contains(Mensagens(() => abrir.PerformClick()), m => m.Contains("Selecione um registro!"));
                // The row points at a new random documentoged that no stored document has, which
                // the open button reports as not found.
                Sql("insert into ns.anexosmodulos (arquivo, modulodoanexo, id_modulodoanexo, documentoged, lastupdate) values ('perdido.pdf', 1, @c, gen_random_uuid(), now())", ("c", contrato));
                detalhe.Refresh();
                // Refreshed so the grid loads the inserted row; the button is clicked only once it
                // has a current record.
                Ate(() => detalhe.DataControl.DataSource.GetCurrent() != null);
                Assert.Contains(Mensagens(() => abrir.PerformClick()), m => m.Contains("Documento do anexo não encontrado."));
            });
            // Removes the row inserted above, which the test's first delete would otherwise only
            // clear on the next run.
            Sql("delete from ns.anexosmodulos where id_modulodoanexo = @c", ("c", contrato));
        }

        [Fact]
        public void ContractEmailIsAddedThroughItsTabAndAnInvalidOneIsRefused()
        {
            Sql("delete from financas.emailscontratos where contrato = @c", ("c", Guid.Parse(ContratoId)));
            NaEdicao((f, edicao) =>
            {
                var abas = Controles(f).OfType<TabControl>().First();
                abas.SelectedTab = abas.TabPages.Cast<TabPage>().First(p => p.Text.StartsWith("E-mails"));
                // Reached by reflection like the attachments detail, since the property is not
                // public.
                var emails = (IYodaViewBrowser)typeof(ContratoViewEdit).GetProperty("EmailsViewDetail", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(edicao);
                var mensagens = Modal(() => ((YodaLayoutViewBaseBrowser)emails.GetLayoutView()).sb_new_record.PerformClick(), g => true, g =>
                {
                    Campo<DevExpress.XtraEditors.TextEdit>(g, "Nome").Text = "Financeiro";
                    Campo<DevExpress.XtraEditors.TextEdit>(g, "E-mail").Text = "financeiro";
                    Controle<DevExpress.XtraEditors.SimpleButton>(g, "Salvar").PerformClick();
                    // The first save with an address that has no "@" must be refused with this
                    // hint on the E-mail field before the valid address is typed.
                    Assert.Equal("E-mail inválido", Dica(g, "E-mail"));
                    Campo<DevExpress.XtraEditors.TextEdit>(g, "E-mail").Text = "financeiro@um.com.br";
                    Controle<DevExpress.XtraEditors.SimpleButton>(g, "Salvar").PerformClick();
                });
            });
            // Only the valid address is stored; the refused save left no row.
            Assert.Equal("Financeiro <financeiro@um.com.br>", Sql("select nome || ' <' || email || '>' from financas.emailscontratos where contrato = @c", ("c", Guid.Parse(ContratoId))));
        }

        // Clicks a menu item of the browser's extra menu and reads the data source the report window
        // (Relatorios.Visualizador) was given.
        static void DataTable(Contratos browser, string item, string fonte, out System.Data.DataTable tabela)
        {
            // An out parameter cannot be used inside a lambda, so the callback writes this local,
            // which is copied to tabela after Modal returns.
            System.Data.DataTable lida = null;
            Modal(() => browser.Layout.pm_action_extra.ItemLinks.First(l => l.Item.Caption == item).Item.PerformClick(),
                f => Controles(f).OfType<ReportViewer>().Single().LocalReport.DataSources.Count > 0, f =>
            {
                var viewer = Controles(f).OfType<ReportViewer>().Single();
                // The expected report file follows from the menu item: the exceeding shipments
                // item maps to EnviosExcedentes.rdlc, and any other item to PendenciaAditivo.rdlc.
                Assert.EndsWith(item == "Relatório de Envios Excedentes" ? "EnviosExcedentes.rdlc" : "PendenciaAditivo.rdlc", viewer.LocalReport.ReportPath);
                lida = (System.Data.DataTable)viewer.LocalReport.DataSources.Single(d => d.Name == fonte).Value;
            });
            tabela = lida;
        }
    }
}
