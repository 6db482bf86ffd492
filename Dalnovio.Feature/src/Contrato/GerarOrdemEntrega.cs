/*
 * Shows a contract's items awaiting delivery in a checkable tree and processes the checked rows in
 * one of two modes set at construction. In release mode the contract is fixed, each checked row
 * needs a forecast date no earlier than the contract start, and the rows go to the item controller
 * for release. In logistics mode the user picks a contract, loads its items, and the checked rows
 * become an extra delivery service order linked to the given trip. Each row keeps its
 * ItemContratoEntity in Tag, so date edits and processing act on those same objects.
 */
using Dalnovio.Feature.Negocio;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Viagem;
using Dalnovio.API;

namespace Dalnovio.Feature.Contrato
{
    public class GerarOrdemEntrega : Form
    {
        /// <summary>
        /// Passed to the item controller when listing items; in logistics mode it is replaced by
        /// the business area's non-recurring flag each time a contract is loaded.
        /// </summary>
        private bool naorecorrente;

        /// <summary>
        /// Chooses the mode: true gives the contract lookup layout and service order generation,
        /// false gives the date layout and item release. It also decides whether an empty item list
        /// throws and whether forecast dates are checked against the contract start.
        /// </summary>
        private bool visao_logistica;

        /// <summary>
        /// Trip that the generated service order is linked to; only read in GerarOS.
        /// </summary>
        private Guid? viagem;

        /// <summary>
        /// Lower bound for forecast dates, taken from the contract's start date; if the constructor
        /// finds no contract it stays DateTime.MinValue and no date is rejected.
        /// </summary>
        private DateTime datacontrato;

        private System.ComponentModel.IContainer components = null;

        #region Constantes

        /// <summary>
        /// Field names used both to create the columns and in every GetValue/SetValue on the nodes;
        /// FillTreelist adds its values in the same order these columns are created.
        /// </summary>
        private const String columnSelecionado = "selecionado";
        private const String columnItemContrato = "itemcontrato";
        private const String columvalor = "valor";
        private const String columnPrevisao = "data_previsao_locacao";
        private const String columnNumeroSerie = "numero_serie";
        private const String columnEquipamento = "codigo_equipamento";

        #endregion

        #region CLayouteComponents

        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        #endregion

        #region Controles do layout

        DateEdit de_previsao { get; set; }
        TreeList tl_itemcontrato { get; set; }

        SimpleButton btn_aplicar { get; set; }
        SimpleButton btn_aplicar_data { get; set; }
        SimpleButton btn_carregar_itens { get; set; }

        SearchLookUpEdit le_contrato { get; set; }
        /// <summary>
        /// Set by the constructor and overwritten from the lookup selection in
        /// OnCarregarItensClick, so item listing and GerarOS use the last loaded contract and
        /// order.
        /// </summary>
        Guid contrato { get; set; }
        ContratoViewLookupExtended ContratoLookup { get; set; }
        Guid pedido { get; set; }

        #endregion        

        public GerarOrdemEntrega(Guid a_contrato, Guid a_pedido, bool a_naorecorrente = false, bool a_visao_logistica = false, Guid? a_viagem = null)
        {
            this.pedido = a_pedido;
            this.contrato = a_contrato;
            this.naorecorrente = a_naorecorrente;
            this.visao_logistica = a_visao_logistica;
            this.viagem = a_viagem;

            var contratoE = new ContratoController().RetriveAll(x => x.contrato == contrato).FirstOrDefault();
            if (contratoE != null)
            {
                this.datacontrato = contratoE.datainicial;
            }

            this.StartPosition = FormStartPosition.CenterScreen;
            LayoutViewEdit = new TableLayoutControlDesigner();

            btn_aplicar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Processar", OnAplicarClick);
            btn_aplicar_data = LayoutControlComponentDesigner.Button().CreateSimpleButton("Aplicar Data", OnAplicarDataClick);
            btn_carregar_itens = LayoutControlComponentDesigner.Button().CreateSimpleButton("Carregar Itens", OnCarregarItensClick);

            de_previsao = LayoutControlComponentDesigner.DateEdit().Create();
            le_contrato = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();

            ContratoLookup = new ContratoViewLookupExtended(new YodaViewEdit<ContratoEntity>(), le_contrato, null);
            // Restricts the lookup with an IN condition to contracts that still have items
            // available for delivery in the current mode, before Init loads it.
            ContratoLookup.PushCondition(new YodaExpConditionIn<ContratoEntity>("contrato", ContratosDisponiveisParaEntrega(a_naorecorrente, a_visao_logistica)));
            ContratoLookup.Init();

            le_contrato.UpdateUI(() => {
                ContratoLookup.Refresh();
            });
            // The tree must exist before either layout method runs, since both place
            // tl_itemcontrato; in release mode an empty item list throws here and construction
            // fails.
            CreateTreeList();

            if (visao_logistica)
            {
                GetLayoutViagem(); 
            }
            else
            {
                GetLayout();
            }

            // InitializeComponent sets Text to empty, so the title is assigned after it.
            InitializeComponent();

            this.Text = visao_logistica ? "Gerar Ordem de Entrega Parcial" : "Liberar Entrega Parcial";
            this.Controls.Add(LayoutViewEdit.Layout);
        }

        /// <summary>
        /// Loads the contract picked in the lookup: the contract and its order replace the current
        /// fields, the non-recurring flag comes from the business area of the order's business
        /// record, and the tree is refilled. In logistics mode FillTreelist returns 0 instead of
        /// throwing, which leads to the alert below.
        /// </summary>
        private void OnCarregarItensClick(object sender, EventArgs e)
        {
            var contratoLookUp = ContratoLookup.GetCurrent();
            if(contratoLookUp != null)
            {
                var contrato = (ContratoEntity)contratoLookUp;
                this.contrato = contrato.contrato;
                this.pedido = contrato.pedido_id;
                
                NegocioController negocioController = new NegocioController();
                var negocios = negocioController.RetriveAll(x => x.documento == this.pedido).FirstOrDefault();
                this.naorecorrente = negocios.AreaNegocio.gerar_itens_nao_recorrentes.Value;

                var encontrouItens = this.FillTreelist();
                if (encontrouItens == 0)
                {
                    GUI.AlertMessage("Não foram encontrados itens de contratos disponíveis para entrega.");
                }
            }
            else
            {
                GUI.AlertMessage("Selecione um contrato para carregar os dados.");
            }
        }

        private void OnAplicarDataClick(object sender, EventArgs e)
        {
            // Commits any cell still being edited and moves focus off the tree, so the checked and
            // date values read below are current.
            tl_itemcontrato.PostEditor();

            btn_aplicar_data.Focus();

            // An empty date shows an alert and falls out of the if chain, leaving every row
            // unchanged.
            if (de_previsao.EditValue == null || de_previsao.EditValue.ToString() == String.Empty)
            {
                GUI.AlertMessage("Selecione uma data válida.");
            }
            else if ((DateTime)de_previsao.EditValue < this.datacontrato)
            {
                GUI.AlertMessage("A previsão de entrega não pode ser inferior a data do contrato.");
                return;
            }
            else
            {
                // Only checked rows without a date receive it; e.g. with rows A (checked, no
                // date), B (checked, 01/05) and C (unchecked, no date), only A gets the chosen
                // date. Both the entity in Tag and the cell are updated.
                foreach (TreeListNode node in tl_itemcontrato.Nodes.Where(x => x.GetValue(columnPrevisao) == null && (Boolean)x.GetValue(columnSelecionado)))
                {
                    var item = ((ItemContratoEntity)node.Tag);
                    item.data_previsao_locacao = (DateTime?)de_previsao.EditValue;
                    node.SetValue(columnPrevisao, de_previsao.EditValue);
                }
            }
        }

        /// <summary>
        /// Builds the six columns, gives each an editor, fills the rows and sizes the columns. The
        /// check column is made editable in both modes, while the forecast column is made editable
        /// only in release mode, where the user may type per-row dates.
        /// </summary>
        private void CreateTreeList()
        {
            tl_itemcontrato = LayoutControlComponentDesigner.TreeList().Create();
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_itemcontrato, " ", columnSelecionado);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_itemcontrato, "Item Contrato", columnItemContrato);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_itemcontrato, "Equipamento", columnEquipamento);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_itemcontrato, "Número de Série", columnNumeroSerie);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_itemcontrato, "Valor", columvalor);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_itemcontrato, "Previsão Entrega", columnPrevisao);        

            var colCheck = tl_itemcontrato.Columns.Where(x => x.FieldName == columnSelecionado).First();
            colCheck.ColumnEdit = LayoutControlComponentDesigner.Repository().NewCheckEdit_v2();
            colCheck.OptionsColumn.AllowEdit = true;
            colCheck.OptionsColumn.AllowFocus = true;
            colCheck.OptionsColumn.AllowSize = true;
                                  
            var colItemContrato = tl_itemcontrato.Columns.Where(x => x.FieldName == columnItemContrato).First();
            colItemContrato.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit("");
            colItemContrato.OptionsColumn.AllowSize = true;
            
            var colValor = tl_itemcontrato.Columns.Where(x => x.FieldName == columvalor).First();
            colValor.ColumnEdit = LayoutControlComponentDesigner.Repository().NewCalcEdit();
            colValor.OptionsColumn.AllowSize = true;

            var colPrevisao = tl_itemcontrato.Columns.Where(x => x.FieldName == columnPrevisao).First();
            colPrevisao.ColumnEdit = LayoutControlComponentDesigner.Repository().NewDateEdit("dd/MM/yyyy");
            colPrevisao.OptionsColumn.AllowSize = true;

            tl_itemcontrato.Columns.Where(col => new List<string> { columnNumeroSerie, columnEquipamento }.Contains(col.FieldName))
                .ToList()
                .ForEach(col => {
                    col.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit("");
                    col.OptionsColumn.AllowSize = true;
                });

            if (!visao_logistica)
            {
                colPrevisao.OptionsColumn.AllowEdit = true;
                colPrevisao.OptionsColumn.AllowFocus = true;
            }

            // Rows are loaded before BestFitColumns so the widths fit the data, and the check
            // column is set to a fixed width after that fit.
            FillTreelist();

            tl_itemcontrato.BestFitColumns();

            var colSelecionado = tl_itemcontrato.Columns.Where(x => x.FieldName == columnSelecionado).First();
            colSelecionado.OptionsColumn.FixedWidth = true;
        }

        /// <summary>
        /// Replaces all rows with the items returned by the controller and returns how many were
        /// loaded. Each row starts checked, and its entity is stored in Tag for later edits. In
        /// release mode an empty result throws before the tree is cleared.
        /// </summary>
        private int FillTreelist()
        {
            List<ItemContratoEntity> itensContratos = new List<ItemContratoEntity>();
            recuperaItensContratos(itensContratos);

            if (itensContratos.Count == 0 && !visao_logistica)
            {
                throw new Exception("Não foram encontrados itens de contratos com pendência de entrega.");
            }
            tl_itemcontrato.ClearNodes();
            foreach (var itemContrato in itensContratos)
            {
                tl_itemcontrato.Nodes.Add(new Object[]
                {
                    true,
                    itemContrato.codigo,
                    itemContrato.ativocodigo,
                    itemContrato.numero_serie,
                    itemContrato.valor,
                    itemContrato.data_previsao_locacao
                });
                tl_itemcontrato.Nodes[tl_itemcontrato.Nodes.Count - 1].Tag = itemContrato;
            }
            return itensContratos.Count;
        }

        /// <summary>
        /// The controller fills the passed list in place using the current contract, non-recurring
        /// flag and mode, and is disposed after the call.
        /// </summary>
        private void recuperaItensContratos(List<ItemContratoEntity> itensContratos)
        {
            using (var controller = new ItemContratoController())
            {
                controller.recuperaItensContratosEntregaParcial(itensContratos, this.naorecorrente, this.contrato, this.visao_logistica);       
            }
        }                

        /// <summary>
        /// Disables the button while processing and re-enables it in finally, also when validation
        /// fails and returns early. In release mode an exception from the selection or release is
        /// shown as an alert and the form still closes; in logistics mode exceptions from GerarOS
        /// leave this method before Close.
        /// </summary>
        private void OnAplicarClick(object sender, EventArgs e)
        {
            this.btn_aplicar.Enabled = false;
            try
            {
                tl_itemcontrato.PostEditor();

                if (!ValidacaoAplicacao())
                {
                    return;
                }

                if (visao_logistica)
                {
                    GerarOS();
                }
                else
                {
                    using (var controller = new ItemContratoController())
                    {
                        try
                        {
                            var selecionados = ItensSelecionados();

                            controller.atualizaLiberacaoItensContratosEntregaParcial(selecionados);

                        }
                        catch (Exception ex)
                        {
                            GUI.AlertMessage(ex.Message);
                        }
                    }                    
                }

                this.Close();
            }
            finally
            {
                this.btn_aplicar.Enabled = true;
            }
        }

        /// <summary>
        /// Creates an extra delivery service order for the checked items and, if one is returned,
        /// links it to the trip through the API with a new link id; API errors are shown by
        /// ShowMessageIfHasError.
        /// </summary>
        private void GerarOS()
        {
            var selecionados = ItensSelecionados();
            ItemContratoController itemContratoController = new ItemContratoController();
            
            var pedidoOrigem = itemContratoController.PedidoOrigemItem(selecionados);
            // Uses the items' origin order, falling back to the loaded order when the controller
            // returns Guid.Empty.
            Guid pedidoId = pedidoOrigem == Guid.Empty ? this.pedido : pedidoOrigem;

            OrdemServicoController controller = new OrdemServicoController();
            Guid? ordemServicoId = controller.Entrega_Extra(pedidoId, selecionados);

            if (ordemServicoId != null)
            {
                ViagemOrdemServicoNovoAPI api = new ViagemOrdemServicoNovoAPI() {
                    ordemservico_id = ordemServicoId.Value,
                    viagemordemservico = Guid.NewGuid(),
                    viagem_id = viagem.Value
                };
                APIResultSet result;
                using (APIController apiController = new APIController())
                {
                    result = apiController.ExecuteAPI(api);
                }
                result.ShowMessageIfHasError();
            }
        }

        /// <summary>
        /// Collects the entities of checked rows, copying each row's date into its entity. In
        /// release mode a date earlier than the contract start throws; e.g. with a contract
        /// starting 10/03, a row dated 05/03 aborts the whole selection. In logistics mode dates
        /// are copied without that check.
        /// </summary>
        private List<ItemContratoEntity> ItensSelecionados()
        {
            List<ItemContratoEntity> itens = new List<ItemContratoEntity>();           

            foreach (TreeListNode node in tl_itemcontrato.Nodes.Where(x => (Boolean)x.GetValue(columnSelecionado)))
            {
                var item = ((ItemContratoEntity)node.Tag);                

                if (!visao_logistica)
                {                    
                    if ((DateTime)node.GetValue(columnPrevisao) < this.datacontrato)
                    {
                        throw new Exception("A previsão de entrega não pode ser inferior a data do contrato.");
                    }
                }

                item.data_previsao_locacao = (DateTime?)node.GetValue(columnPrevisao);
                itens.Add(item);
            }
            return itens;
        }

        /// <summary>
        /// Requires at least one checked row and a date on every checked row in both modes, showing
        /// an error and returning false otherwise.
        /// </summary>
        private bool ValidacaoAplicacao()
        {
            var totalSelecionado = tl_itemcontrato.Nodes.Where(x => (Boolean)x.GetValue(columnSelecionado)).Count();
            if (totalSelecionado == 0)
            {
                GUI.ErrorMessage("Nenhum item selecionado!");
                return false;
            }

            var semPrevisao = tl_itemcontrato.Nodes.Where(x => x.GetValue(columnPrevisao) == null && (Boolean)x.GetValue(columnSelecionado)).Count();
            if (semPrevisao > 0)
            {
                GUI.ErrorMessage("Existem itens sem data selecionada!");
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Builds a parenthesised, comma-separated list of quoted ids for the lookup's IN
        /// condition, e.g. two ids give (id1, id2) with each quoted. With no contracts it puts
        /// Guid.Empty in so the list is never empty.
        /// </summary>
        private string ContratosDisponiveisParaEntrega(bool a_naorecorrente, bool a_visao_logistica)
        {
            var contratosId = new ItemContratoController().ContratosComItensDisponiveisParaEntrega(a_naorecorrente, a_visao_logistica).Select(c => c.ToQuotedStr()).ToList();
            if (contratosId.Count == 0) return "(" + Guid.Empty.ToQuotedStr() + ")";
            return "(" + String.Join(", ", contratosId) + ")";
        }

        /// <summary>
        /// Release layout: Processar, the forecast date and Aplicar Data on the first row, and the
        /// tree on the next.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(3);

            LayoutViewEdit.GetRow()
            .NewItem(btn_aplicar, 1, 3)
            .BackToRow()
            .NewItem(de_previsao, 7, 3)
            .SetItemText("Data previsão")
            .BackToRow()
            .NewItem(btn_aplicar_data, 10, 3)
            .BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(tl_itemcontrato)
            .BackToRow()
            .BackToLayoutControl().Build();

            // Passes the mode flag, which is false when the constructor picks this layout.
            LayoutViewEdit.ShowHideControl(this.de_previsao, this.visao_logistica);
            LayoutViewEdit.ShowHideControl(this.btn_aplicar_data, this.visao_logistica);           

            return LayoutViewEdit;
        }

        /// <summary>
        /// Logistics layout: Processar on the first row, the contract lookup with Carregar Itens on
        /// the second and the tree on the third, with no date editor.
        /// </summary>
        public TableLayoutControlDesigner GetLayoutViagem()
        {
            LayoutViewEdit.AddRows(3);

            LayoutViewEdit.GetRow()
            .NewItem(btn_aplicar, 1, 3)
            .BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(le_contrato, 1, 3)
            .SetItemText("Contrato")
            .BackToRow()
            .NewItem(btn_carregar_itens, 4, 3)
            .BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(tl_itemcontrato)
            .BackToRow()
            .BackToLayoutControl().Build();

            return LayoutViewEdit;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(908, 401);
            this.Margin = new Padding(3, 2, 3, 2);
            this.Name = "GerarOrdemEntrega";
            this.ShowIcon = false;
            this.Text = "";
            this.ResumeLayout(false);
        }
    }
}
