/*
 * Adds a print action to the damage-record browser and produces the listing report behind it. The
 * action opens the pre-filter form. Only after a valid apply does it load every damage record and
 * filter them in memory by date, treatment and branch. It then sums item values per record and
 * builds one flat "Avarias" DataTable that carries per-row values, grand totals and filter labels.
 * That table feeds an RDLC local report shown in a viewer. The form's public properties are read
 * only after Aplicado is true, and any exception in the flow ends as an error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Contrato;
using Dalnovio.Framework.Yoda;
using System.Windows.Forms;
using Dalnovio.Framework.Yoda.Util;
using ClosedXML.Excel;
using Dalnovio.Feature.Relatorios;
using Dalnovio.Feature.EntidadeEmpresarial;
using Microsoft.Reporting.WinForms;
using System.Data;

namespace Dalnovio.Feature.GestaoAvaria
{
    /// <summary>
    /// Browser for damage records that adds an extra-menu action to print the filtered damage
    /// listing.
    /// </summary>
    public class GestaoAvariaViewBrowser : YodaViewBrowserEdit<GestaoAvariaEntity>
    {
        public override string GetCaption()
        {
            return "Gestão de Avaria";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new GestaoAvariaViewEdit();
        }

        public override void RegisterConstraints(GestaoAvariaEntity a_entity)
        {
            base.RegisterConstraints(a_entity);
            // Set after the base call, so this is the last value written to the new-record button
            // in this method.
            this.LayoutView.sb_new_record.Visible = true;
        }

        public override bool NeedViewEdit()
        {
            return false;
        }

        public override void Prepare()
        {
            // Layout mode is set before base.Prepare, and the button settings follow it, so those
            // values are the last ones assigned here.
            this.SetLayoutMode(YodaViewLayoutMode.Desktop);
            base.Prepare();
            this.LayoutView.sb_new_record.Visible = true;
            this.LayoutView.sb_alter_record.Visible = true;
            this.LayoutView.sb_extra.Visible = true;
            this.LayoutView.sb_extra.Image = SimpleSingleton<Common.Resource.ResourceImage>.GetInstance().ViewForm().Clear();
            // Each call to Prepare adds one more item to the extra popup menu; clicking it starts
            // the whole filter-and-print flow.
            this.LayoutView.pm_action_extra.ItemLinks.Add(YodaUtilPopupMenu.NewItem(
                "btn_imprimir_listagem_avarias",
                "Imprimir Listagem de Avarias",
                null,
                (sender, args) => { this.EventImprimirListagemAvarias(); }));
        }

        private void EventImprimirListagemAvarias()
        {
            // Errors from the filter form, the queries or the report setup are caught here and
            // shown with their message; nothing is rethrown.
            try
            {
                var filtro = new GestaoAvariaPreFiltroForm();
                filtro.CallForm(false, false);
                // Closing the filter form without a successful apply leaves Aplicado false, so no
                // query runs.
                if (!filtro.Aplicado)
                {
                    return;
                }

                this.GerarRelatorioListagem(filtro);
            }
            catch (Exception e)
            {
                Dalnovio.Common.Utils.GUI.ErrorMessage(e.Message);
            }
        }

        private void GerarRelatorioListagem(GestaoAvariaPreFiltroForm filtro)
        {
            var avarias = this.BuscarAvarias(filtro);
            // An empty result stops here with a warning, so the report is never built with zero
            // rows.
            if (avarias.Count == 0)
            {
                Dalnovio.Common.Utils.GUI.AlertMessage("Não foram encontrados registros para os filtros informados.");
                return;
            }

            // Per-record values are computed once and reused for the charged grand total and for
            // each row's value.
            var valorPorAvaria = this.BuscarValorTotalPorAvaria(avarias);
            var totalComTaxaCobrada = avarias.Count(x => x.tratamento == TipoTratamentoCobranca.TaxaCobrada);
            var totalLiberadoSemTaxa = avarias.Count(x => x.tratamento == TipoTratamentoCobranca.TaxaLiberada);
            // The total counts every record whatever its treatment, while the two counters above
            // count only their own treatment value.
            var quantidadeTotalAvarias = avarias.Count;
            // Only records with the fee charged add to the total; records with no items count as
            // 0.
            var totalValorCobrado = avarias
                .Where(x => x.tratamento == TipoTratamentoCobranca.TaxaCobrada)
                .Sum(x => valorPorAvaria.ContainsKey(x.gestao_avaria) ? valorPorAvaria[x.gestao_avaria] : 0M);

            // These labels describe what the user chose in the form, not what the records contain.
            var filtroDataOS = this.MontarFiltroDataOS(filtro);
            var filtroTratamento = this.MontarFiltroTratamento(filtro);
            var filtroEstabelecimento = this.MontarFiltroEstabelecimento(filtro);
            var dataTable = this.MontarDataTableAvarias(
                avarias,
                valorPorAvaria,
                totalValorCobrado,
                totalLiberadoSemTaxa,
                totalComTaxaCobrada,
                quantidadeTotalAvarias,
                filtroDataOS,
                filtroTratamento,
                filtroEstabelecimento);

            // The data source name "Avarias" must match the dataset name that the RDLC file uses,
            // or the report has no data.
            var report = new Microsoft.Reporting.WinForms.LocalReport();
            report.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("Avarias", dataTable));
            report.ReportPath = "GestaoAvariaListagem.rdlc";

            var visualizador = new Dalnovio.Feature.Relatorios.Visualizador(report);
            try
            {
                visualizador.ShowDialog();
            }
            catch (System.Threading.ThreadAbortException)
            {
                // ResetAbort cancels a pending thread abort raised while the viewer is open, so
                // the thread continues instead of ending; other failures are shown with the
                // original message appended.
                System.Threading.Thread.ResetAbort();
            }
            catch (Exception e)
            {
                Dalnovio.Common.Utils.GUI.ErrorMessage("Não foi possível abrir o relatório. Mensagem original: " + e.Message);
            }
        }

        private List<GestaoAvariaEntity> BuscarAvarias(GestaoAvariaPreFiltroForm filtro)
        {
            var controller = new GestaoAvariaController();
            // The form already keeps only the date part; .Date here still keeps the lower bound at
            // midnight.
            var dataInicial = filtro.DataOSInicial?.Date;
            // The upper bound is the day after the final date and compared with <, so every OS
            // time on the final day is included; 31/01 becomes < 01/02 00:00.
            var dataFinalExclusiva = filtro.DataOSFinal?.Date.AddDays(1);
            var tratamento = filtro.Tratamento;

            var avarias = controller.RetriveAll();
            if (dataInicial.HasValue)
            {
                // Filters run in memory over every record returned by RetriveAll, so each applied
                // filter narrows the list before the next.
                avarias = avarias.Where(x => x.os_data >= dataInicial.Value).ToList();
            }
            if (dataFinalExclusiva.HasValue)
            {
                avarias = avarias.Where(x => x.os_data < dataFinalExclusiva.Value).ToList();
            }
            if (tratamento.HasValue)
            {
                avarias = avarias.Where(x => x.tratamento == tratamento.Value).ToList();
            }

            // If the id string holds no parseable GUIDs, the branch filter is skipped and all
            // records remain.
            if (!string.IsNullOrWhiteSpace(filtro.EstabelecimentosIds))
            {
                var estabelecimentos = this.ParseEstabelecimentos(filtro.EstabelecimentosIds);
                if (estabelecimentos.Count > 0)
                {
                    // Branch ids are turned into trade names through user-group links and matched
                    // by name, so records without a trade name are dropped whenever a branch
                    // filter is active.
                    var vinculosController = new Framework.Yoda.YodaController<EstabelecimentoGrupoUsuarioEntity>();
                    // Link rows are matched on their estabelecimento GUID, and the trade names are
                    // deduplicated before the name match below.
                    var nomes = vinculosController.GetRepository().RetriveAll()
                        .Where(x => estabelecimentos.Contains(x.estabelecimento))
                        .Select(x => x.nomefantasia)
                        .Distinct()
                        .ToList();
                    avarias = avarias.Where(x => !string.IsNullOrWhiteSpace(x.estabelecimento_nomefantasia)
                        && nomes.Contains(x.estabelecimento_nomefantasia)).ToList();
                }
            }

            // Rows are ordered by OS date, then contract, then OS number.
            return avarias
                .OrderBy(x => x.os_data)
                .ThenBy(x => x.contrato_codigo)
                .ThenBy(x => x.os_numero)
                .ToList();
        }

        /// <summary>
        /// Returns a map from record id to the summed value of its items; the item table is loaded
        /// fully and filtered in memory by the record ids.
        /// </summary>
        private Dictionary<Guid, decimal> BuscarValorTotalPorAvaria(List<GestaoAvariaEntity> avarias)
        {
            var resultado = new Dictionary<Guid, decimal>();
            var ids = avarias.Select(x => x.gestao_avaria).Distinct().ToList();
            // GerarRelatorioListagem already stops on zero records, so in that flow this guard
            // does not return early.
            if (ids.Count == 0)
            {
                return resultado;
            }

            var itensController = new GestaoAvariaItemController();
            var itens = itensController.RetriveAll()
                .Where(x => ids.Contains(x.gestao_avaria))
                .ToList();

            // Per-record value is the sum of quantity times unit price over its items, e.g. 2 x
            // 15.00 + 1 x 10.00 = 40.00; records without items get no key.
            return itens
                .GroupBy(x => x.gestao_avaria)
                .ToDictionary(
                    x => x.Key,
                    x => x.Sum(i => (i.quantidade * i.valor_unitario))
                );
        }

        /// <summary>
        /// Builds one row per record in the order received, which is the sort applied by
        /// BuscarAvarias. Values are added by position, so the column order here must match the
        /// argument order in Rows.Add.
        /// </summary>
        private DataTable MontarDataTableAvarias(
            List<GestaoAvariaEntity> avarias,
            Dictionary<Guid, decimal> valorPorAvaria,
            decimal totalValorCobrado,
            int totalLiberadoSemTaxa,
            int totalComTaxaCobrada,
            int quantidadeTotalAvarias,
            string filtroDataOS,
            string filtroTratamento,
            string filtroEstabelecimento)
        {
            var table = new DataTable("Avarias");
            table.Columns.Add("contrato_codigo", typeof(string));
            table.Columns.Add("estabelecimento_nomefantasia", typeof(string));
            table.Columns.Add("os_numero", typeof(string));
            // The OS date is stored as text already formatted as dd/MM/yyyy, so the report
            // receives a string and not a date.
            table.Columns.Add("os_data", typeof(string));
            table.Columns.Add("ativo_numeroserie", typeof(string));
            table.Columns.Add("tratamento_descricao", typeof(string));
            // Per-row charged value; the next column holds the grand total repeated on every row.
            table.Columns.Add("valor_total_cobrado", typeof(decimal));
            table.Columns.Add("total_valor_cobrado", typeof(decimal));
            table.Columns.Add("total_liberado_sem_taxa", typeof(int));
            table.Columns.Add("total_com_taxa_cobrada", typeof(int));
            table.Columns.Add("total_quantidade_avarias", typeof(int));
            table.Columns.Add("filtro_data_os", typeof(string));
            table.Columns.Add("filtro_tratamento", typeof(string));
            table.Columns.Add("filtro_estabelecimento", typeof(string));

            foreach (var item in avarias)
            {
                var valorTotal = valorPorAvaria.ContainsKey(item.gestao_avaria) ? valorPorAvaria[item.gestao_avaria] : 0M;
                // Released records show 0 as the charged value even when their items have a total.
                var valorTotalCobrado = item.tratamento == TipoTratamentoCobranca.TaxaCobrada ? valorTotal : 0M;
                // Totals and filter labels repeat on every row because the report reads them from
                // the single "Avarias" data table.
                table.Rows.Add(
                    item.contrato_codigo,
                    item.estabelecimento_nomefantasia,
                    item.os_numero,
                    item.os_data.ToString("dd/MM/yyyy"),
                    item.ativo_numeroserie,
                    item.tratamento_descricao,
                    valorTotalCobrado,
                    totalValorCobrado,
                    totalLiberadoSemTaxa,
                    totalComTaxaCobrada,
                    quantidadeTotalAvarias,
                    filtroDataOS,
                    filtroTratamento,
                    filtroEstabelecimento);
            }

            return table;
        }

        private string MontarFiltroDataOS(GestaoAvariaPreFiltroForm filtro)
        {
            // Missing ends are shown as words; a filter with only a final date gives "Sem início
            // a" followed by that date.
            var inicio = filtro.DataOSInicial.HasValue ? filtro.DataOSInicial.Value.ToString("dd/MM/yyyy") : "Sem início";
            var fim = filtro.DataOSFinal.HasValue ? filtro.DataOSFinal.Value.ToString("dd/MM/yyyy") : "Sem fim";
            return string.Format("{0} a {1}", inicio, fim);
        }

        private string MontarFiltroTratamento(GestaoAvariaPreFiltroForm filtro)
        {
            if (!filtro.Tratamento.HasValue)
                return "Todos";
            // Any non-null treatment other than TaxaCobrada is labelled "Liberado Sem Taxa".
            return filtro.Tratamento.Value == TipoTratamentoCobranca.TaxaCobrada ? "Taxa Cobrada" : "Liberado Sem Taxa";
        }

        private string MontarFiltroEstabelecimento(GestaoAvariaPreFiltroForm filtro)
        {
            if (string.IsNullOrWhiteSpace(filtro.EstabelecimentosIds))
                return "Todos";

            var estabelecimentos = this.ParseEstabelecimentos(filtro.EstabelecimentosIds);
            if (estabelecimentos.Count == 0)
                return "Todos";

            // The label uses EstabelecimentoController records, while BuscarAvarias matches names
            // through the user-group link entities; the two lookups are separate.
            var estabelecimentoController = new Feature.EntidadeEmpresarial.EstabelecimentoController();
            // Distinct on the anonymous type compares code and trade name by value, so a branch
            // listed twice yields one line.
            var labels = estabelecimentoController.RetriveAll()
                .Where(x => estabelecimentos.Contains(x.estabelecimento))
                .Select(x => new { codigo = x.codigo, nomefantasia = x.nomefantasia })
                .Where(x => !string.IsNullOrWhiteSpace(x.nomefantasia))
                .Distinct()
                .OrderBy(x => x.codigo)
                .ToList();

            if (labels.Count == 0)
                return "Todos";

            // One "code - trade name" line per branch, ordered by code.
            return string.Join(Environment.NewLine, labels.Select(x => string.Format("{0} - {1}", x.codigo, x.nomefantasia)));
        }

        /// <summary>
        /// Shared by BuscarAvarias and MontarFiltroEstabelecimento, so the filter and its label
        /// read the id string the same way. For the string " 'x' ,y", the first entry becomes x
        /// after trimming and then goes to Guid.TryParse.
        /// </summary>
        private List<Guid> ParseEstabelecimentos(string estabelecimentosIds)
        {
            var ids = estabelecimentosIds.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            var resultado = new List<Guid>();
            foreach (var item in ids)
            {
                Guid valor;
                // Quotes and spaces around each id are stripped; entries that are not GUIDs are
                // skipped silently, and duplicates removed.
                if (Guid.TryParse(item.Trim().Trim('\'', '\"'), out valor))
                {
                    resultado.Add(valor);
                }
            }

            // Distinct keeps the first occurrence of each GUID in input order.
            return resultado.Distinct().ToList();
        }
    }
}
