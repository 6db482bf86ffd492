/*
 * Dialog that gathers filter criteria: an order-date range, a fee-treatment choice and a set of
 * establishment ids. It exposes them through read-only properties once the user presses Aplicar.
 * The constructor creates the editors, fills the treatment combo and arranges everything in a
 * row-based layout. Establishment selection is delegated to a separate multi-select form, whose
 * ids are kept as a comma-separated string. Aplicado becomes true only on a valid apply, so it
 * tells whoever reads the form afterwards whether the criteria were confirmed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.Relatorios;
using ClosedXML.Excel;
using Microsoft.Reporting.WinForms;
using System.IO;

namespace Dalnovio.Feature.GestaoAvaria
{
    public class GestaoAvariaPreFiltroForm : Form
    {
        private TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private DateEdit de_data_os_inicial { get; set; }
        private DateEdit de_data_os_final { get; set; }
        private ImageComboBoxEdit cb_tratamento { get; set; }
        private TextEdit te_estabelecimento { get; set; }
        private SimpleButton bt_selecionar_estabelecimento { get; set; }
        private SimpleButton bt_aplicar { get; set; }

        public bool Aplicado { get; private set; }
        public DateTime? DataOSInicial { get; private set; }
        public DateTime? DataOSFinal { get; private set; }
        /// <summary>
        /// Always set to the same value as DataOSInicial when applying.
        /// </summary>
        public DateTime? DataOS { get; private set; }
        public TipoTratamentoCobranca? Tratamento { get; private set; }
        public string EstabelecimentosIds { get; private set; }
        /// <summary>
        /// Only ever assigned null, at apply time.
        /// </summary>
        public string EstabelecimentoNomeFantasia { get; private set; }

        public GestaoAvariaPreFiltroForm()
        {
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Pré-filtro - Gestão de Avaria";
            this.Width = MiscelaniaExtensionForm.Width_Large / 3;
            this.Height = 290;

            LayoutViewEdit = new TableLayoutControlDesigner();
            Aplicado = false;
            EstabelecimentosIds = null;

            de_data_os_inicial = LayoutControlComponentDesigner.DateEdit().Create();
            // The default range covers the last 30 days up to today.
            de_data_os_inicial.EditValue = DateTime.Today.AddDays(-30);

            de_data_os_final = LayoutControlComponentDesigner.DateEdit().Create();
            de_data_os_final.EditValue = DateTime.Today;

            cb_tratamento = LayoutControlComponentDesigner.ComboBox().Create();
            cb_tratamento.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            cb_tratamento.Enabled = true;

            te_estabelecimento = LayoutControlComponentDesigner.TextEdit().Create();
            te_estabelecimento.EditValue = "Todos";

            bt_selecionar_estabelecimento = LayoutControlComponentDesigner.Button().CreateSimpleButton("Selecionar",
                OnSelecionarEstabelecimentoClick);

            bt_aplicar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Aplicar", OnAplicarClick);

            this.CarregarTratamentos();

            this.GetLayout();

            Controls.Add(this.LayoutViewEdit.Layout);
        }

        private void CarregarTratamentos()
        {
            cb_tratamento.Properties.Items.Clear();
            // The item values are what OnAplicarClick compares against: the empty string means no
            // treatment filter, and "LIBERADO" and "COBRADA" map to enum values there, so both
            // places must change together.
            cb_tratamento.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Todos", string.Empty));
            cb_tratamento.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Liberado Sem Taxa", "LIBERADO"));
            cb_tratamento.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Taxa Cobrada", "COBRADA"));
            cb_tratamento.EditValue = string.Empty;
        }

        private void OnSelecionarEstabelecimentoClick(object sender, EventArgs e)
        {
            var est_select = new Feature.EntidadeEmpresarial.EstabelecimentoMultiSelect();
            est_select.CallForm(false, false);

            // When there is nothing valid to choose, it warns and keeps any earlier selection.
            if (est_select.sem_estabelecimento_valido)
            {
                GUI.AlertMessage("Não há estabelecimentos válidos para seleção.");
                return;
            }

            // An empty result leaves the previous ids and text unchanged rather than resetting to
            // all.
            if (string.IsNullOrEmpty(est_select.array_ids))
            {
                return;
            }

            this.EstabelecimentosIds = est_select.array_ids;
            // RemoveEmptyEntries keeps stray commas from counting. For example, "3,7,12" gives 3
            // and "3,7," gives 2, shown as "3 selecionado(s)".
            var quantidade = est_select.array_ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length;
            this.te_estabelecimento.EditValue = quantidade.ToString() + " selecionado(s)";
        }

        private void OnAplicarClick(object sender, EventArgs e)
        {
            TipoTratamentoCobranca? tratamento = null;
            // A null EditValue converts to an empty string, which matches neither code, so the
            // treatment stays null.
            var tratamentoTexto = Convert.ToString(cb_tratamento.EditValue);
            if (tratamentoTexto == "LIBERADO")
            {
                tratamento = TipoTratamentoCobranca.TaxaLiberada;
            }
            else if (tratamentoTexto == "COBRADA")
            {
                tratamento = TipoTratamentoCobranca.TaxaCobrada;
            }

            // Date drops any time part, so the range compares whole days.
            this.DataOSInicial = de_data_os_inicial.EditValue == null ? (DateTime?)null : Convert.ToDateTime(de_data_os_inicial.EditValue).Date;
            this.DataOSFinal = de_data_os_final.EditValue == null ? (DateTime?)null : Convert.ToDateTime(de_data_os_final.EditValue).Date;
            this.DataOS = this.DataOSInicial;
            this.Tratamento = tratamento;
            this.EstabelecimentoNomeFantasia = null;

            // The properties are already assigned before this check, so a rejected range still
            // updates them; only Aplicado and closing are withheld. If either date is empty, the
            // check is skipped.
            if (DataOSInicial.HasValue && DataOSFinal.HasValue && DataOSInicial.Value > DataOSFinal.Value)
            {
                GUI.AlertMessage("A Data OS inicial não pode ser maior que a Data OS final.");
                return;
            }

            this.Aplicado = true;
            this.Close();
        }

        private TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(5);
            // Within each row, an item's first number continues where the previous one ends. The
            // dates sit at 1 and 7 with 6 each, and the text sits at 1 with 9 followed by the
            // button at 10 with 3, so each row fills 12.
            this.LayoutViewEdit.GetRow()
                .NewItem(de_data_os_inicial, 1, 6, 1, true).SetItemText("Data OS Inicial")
                    .BackToRow()
                .NewItem(de_data_os_final, 7, 6, 1, true).SetItemText("Data OS Final")
                    .BackToRow()
                .BackToLayoutControl()
            .GetRow()
                .NewItem(cb_tratamento, 1, 12, 1, true).SetItemText("Tratamento")
                    .BackToRow()
                .BackToLayoutControl()
            .GetRow()
                .NewItem(te_estabelecimento, 1, 9, 1, true).SetItemText("Estabelecimento")
                    .BackToRow()
                .NewItem(bt_selecionar_estabelecimento, 10, 3, 1, true).SetItemText(" ")
                    .BackToRow()
                .BackToLayoutControl()
            .GetRow()
                .NewItem(bt_aplicar, 10, 3, 1, true).SetItemText(string.Empty, false, false)
                    .BackToRow()
                .BackToLayoutControl()
            .Build();
            // Returns the same designer the constructor already holds; the constructor ignores the
            // value.
            return this.LayoutViewEdit;
        }
    }
}
