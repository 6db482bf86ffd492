/*
 * A WinForms edit view for settling pending indemnity items tied to one return document. The items
 * are split across three tabbed grids (unusable items, part swaps and transformations), and a
 * fourth tab hosts a compensation detail browser. When the current entity changes, the view stores
 * its return-document id, builds the tab layouts and grid columns, then fills each grid from the
 * controller and computes suggested totals. Each tab's button either sends the edited rows to the
 * controller or asks it to undo that category. After the call the grid is reloaded, so button
 * state comes from stored data rather than from the click.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using static Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Repository;
using System.Data.Entity;
using Dalnovio.Common.Database;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Dalnovio.Framework.CoreApplication;
using DevExpress.Data;
using System.ComponentModel;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Properties;
using DevExpress.Utils;
using Dalnovio.Common.Utils.Properties;
using System.IO;

namespace Dalnovio.Feature.Contrato
{
    /// <summary>
    /// An edit view over IndenizacaoEntity that works on all the items sharing the current entity's
    /// return document, not only on the current entity.
    /// </summary>
    public class TratamentoPendenciaViewEdit : YodaViewEdit<IndenizacaoEntity>
    {
        /// <summary>
        /// Created in the constructor and created again on every current-entity change. All reads,
        /// applies and undos go through it.
        /// </summary>
        IndenizacaoController Controller;
        
        /// <summary>
        /// The filter key for all three grid queries and the document id passed to apply and undo.
        /// OnChangedCurrent sets it before any grid is filled.
        /// </summary>
        public Guid documento_retorno { get; set; }
        /// <summary>
        /// A tab control with one page per pending-item category plus one for compensation. Each
        /// page title is rewritten with its item count when its grid is filled.
        /// </summary>
        XtraTabControl tc_detalhe { get; set; }
        XtraTabPage tp_inutilizados { get; set; }
        XtraTabPage tp_troca_peca { get; set; }
        XtraTabPage tp_transformacao { get; set; }
        XtraTabPage tp_compensacao { get; set; }

        public List<Tuple<Control, IYodaViewBrowser>> Details { get; set; }
        /// <summary>
        /// Created in the constructor so that RegisterDetails and RegisterDetailsConstraints can
        /// both reach it.
        /// </summary>
        CompensacaoViewBowserEditDetail CompensacaoViewBowser { get; set; }


        /// <summary>
        /// One button per category tab. The fill methods set its caption ("Aplicar" or "Desfazer")
        /// and its enabled state.
        /// </summary>
        SimpleButton sb_desc_inut { get; set; }
        SimpleButton sb_desc_troca { get; set; }
        SimpleButton sb_desc_transf { get; set; }


        /// <summary>
        /// Each grid's DataSource is replaced with a freshly queried list on every fill, so rows
        /// edited but not applied are lost on reload.
        /// </summary>
        GridControl grid_inut { get; set; }
        GridView view_inut { get; set; }
        GridControl grid_troca { get; set; }
        GridView view_troca { get; set; }
        GridControl grid_transf { get; set; }
        GridView view_transf { get; set; }
        /// <summary>
        /// Bold, right-aligned labels showing each tab's sum of totals minus discounts.
        /// </summary>
        DevExpress.XtraEditors.LabelControl lc_total_inut { get; set; }
        DevExpress.XtraEditors.LabelControl lc_total_troca { get; set; }
        DevExpress.XtraEditors.LabelControl lc_total_transf { get; set; }

        /// <summary>
        /// One flag per tab: true once that tab's items are settled or the tab has none. It decides
        /// whether the tab's button applies or undoes. The Preenche methods set these from the loaded
        /// items, and the undo branch of each click handler also sets them back to false.
        /// </summary>
        bool inut_tratrado = false;
        bool troca_tratrado = false;
        bool transf_tratrado = false;

        /// <summary>
        /// The base caption is a placeholder; GetCaption supplies the visible title.
        /// </summary>
        public TratamentoPendenciaViewEdit()
            : base("No caption defined.")
        {
            Controller = new IndenizacaoController();
            CompensacaoViewBowser = new CompensacaoViewBowserEditDetail();
        }
        /// <summary>
        /// Only creates controls and wires events. Layouts and grid columns are built later, on
        /// each current-entity change.
        /// </summary>
        public override void CreateComponents()
        {
            // The zero passed here matches GetLayout, which adds the single row itself.
            LayoutViewEdit = new TableLayoutControlDesigner(0, true);

            tc_detalhe = TabControl().Create();
            tp_inutilizados = TabControl().CreateTab(tc_detalhe, "Inutilizados");
            tp_troca_peca = TabControl().CreateTab(tc_detalhe, "Troca de Peça");
            tp_transformacao = TabControl().CreateTab(tc_detalhe, "Transformação");
            tp_compensacao = TabControl().CreateTab(tc_detalhe, "Compensação");


            // The caption set here is provisional; the fill method overwrites it with "Aplicar" or
            // "Desfazer".
            sb_desc_inut = Button().CreateSimpleButton("Aplicar", null);
            lc_total_inut = LabelControl().Create(false);
            lc_total_inut.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            lc_total_inut.Font = new System.Drawing.Font(lc_total_inut.Font.FontFamily, 10.0f, System.Drawing.FontStyle.Bold);
            lc_total_inut.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            lc_total_inut.AutoSizeInLayoutControl = true;

            lc_total_troca = LabelControl().Create(false);
            lc_total_troca.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            lc_total_troca.Font = new System.Drawing.Font(lc_total_troca.Font.FontFamily, 10.0f, System.Drawing.FontStyle.Bold);
            lc_total_troca.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            lc_total_troca.AutoSizeInLayoutControl = true;

            lc_total_transf = LabelControl().Create(false);
            lc_total_transf.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            lc_total_transf.Font = new System.Drawing.Font(lc_total_transf.Font.FontFamily, 10.0f, System.Drawing.FontStyle.Bold);
            lc_total_transf.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            lc_total_transf.AutoSizeInLayoutControl = true;

            // The handler refers to view_inut, which is created further down. This is fine because
            // the lambda only runs on a click.
            sb_desc_inut.Click += (a, b) =>
                {
                    // PostEditor pushes the value in an open cell editor into the row, and
                    // UpdateCurrentRow commits that row. Without them, a total or discount still
                    // being typed would not reach the entity sent to the controller.
                    view_inut.PostEditor();
                    view_inut.UpdateCurrentRow();
                    // The flag set by the last fill picks the branch. If that fill found a stored
                    // return on the first item, the click undoes; otherwise it applies the grid's
                    // rows.
                    if(!inut_tratrado)
                        AplicaSulucao(view_inut);
                    else
                    {
                        DesfazerTratamento(TipoPendencia.INUT);
                        inut_tratrado = false;
                    }
                    // Reloads whether the call succeeded or failed, so the flag, caption and
                    // totals show what is now stored.
                    PreencheGridInut();
                };

            sb_desc_troca = Button().CreateSimpleButton("Aplicar", null);
            // Same apply-or-undo flow as the unusable-items tab, keyed on troca_tratrado and
            // TipoPendencia.TROCA.
            sb_desc_troca.Click += (a, b) =>
                {
                    view_troca.PostEditor();
                    view_troca.UpdateCurrentRow();
                    if(!troca_tratrado)
                        AplicaSulucao(view_troca);
                    else
                    {
                        DesfazerTratamento(TipoPendencia.TROCA);
                        troca_tratrado = false;
                    }
                    PreencheGridTroca();
                };

            sb_desc_transf = Button().CreateSimpleButton("Aplicar", null);
            // Same apply-or-undo flow, keyed on transf_tratrado and TipoPendencia.TRANSF.
            sb_desc_transf.Click += (a, b) =>
                {
                    view_transf.PostEditor();
                    view_transf.UpdateCurrentRow();
                    if(!transf_tratrado)
                        AplicaSulucao(view_transf);
                    else
                    {
                        DesfazerTratamento(TipoPendencia.TRANSF);
                        transf_tratrado = false;
                    }
                    PreencheGridTransf();
                };


            // Dock is set again after creation so the grid fills its layout cell.
            grid_inut = GridControl().Create("", DockStyle.Fill);
            view_inut = GridView().Create(grid_inut, "");
            grid_inut.Dock = DockStyle.Fill;

            grid_troca = GridControl().Create("", DockStyle.Fill);
            view_troca = GridView().Create(grid_troca, "");
            grid_troca.Dock = DockStyle.Fill;

            grid_transf = GridControl().Create("", DockStyle.Fill);
            view_transf = GridView().Create(grid_transf, "");
            grid_transf.Dock = DockStyle.Fill;


        }

        /// <summary>
        /// Attaches the compensation browser to its tab page after the base details are registered.
        /// </summary>
        public override void RegisterDetails(IndenizacaoEntity a_entity)
        {
            base.RegisterDetails(a_entity);
            RegisterDetail(tp_compensacao, CompensacaoViewBowser);
        }

        /// <summary>
        /// Builds a two-row panel: the apply/undo button and the total label in the first row, and
        /// the grid across the second. It then adds the panel to the unusable-items page.
        /// </summary>
        void GetLayoutInut()
        {
            TableLayoutControlDesigner panelPrincipal = new TableLayoutControlDesigner(2, true);
            panelPrincipal
                .GetRow()
                .NewItem(sb_desc_inut, 1, 2, 1)
                .SetItemText("", false, false)
                .BackToRow()
                .NewItem(lc_total_inut, 3, 10, 1)
                .SetItemText("", false, false)
                .BackToRow()
                .BackToLayoutControl()
                 .GetRow()
                .NewItem(grid_inut, 1, 12, 1)
                .SetItemText("", false, false)
                .BackToRow()
                .BackToLayoutControl()
                .Build();

            // Adds a new panel to the page each time it runs, and it runs on every current-entity
            // change.
            tp_inutilizados.Controls.Add(panelPrincipal.Layout);
        }

        public override string GetCaption()
        {
            return "Tratamento de pendências";
        }

        /// <summary>
        /// The order matters: the id must be stored before the fills query by it. Columns must be
        /// cleared before the Prepara methods, because those address columns by index 0, 1, 2 and
        /// so on. Leftover columns would make those indexes refer to the old columns.
        /// </summary>
        public override void OnChangedCurrent(IndenizacaoEntity entity)
        {
            base.OnChangedCurrent(entity);
            documento_retorno = entity.documentoretorno_id;

            // The three layouts are built here, not in CreateComponents.
            GetLayoutInut();
            GetLayoutTroca();
            GetLayoutTransf();

            // Replaces the controller so each entity change starts with a new instance.
            Controller = new IndenizacaoController();


            view_inut.Columns.Clear();
            view_troca.Columns.Clear();
            view_transf.Columns.Clear();
            PreparaGridInut();
            PreparaGridTroca();
            PreparaGridTransf();


            // Each fill also sets its tab's flag, button and total label, so nothing else is
            // needed after these three calls.
            PreencheGridInut();
            PreencheGridTroca();
            PreencheGridTransf();

            // Hides the base toolbar's save, refresh, action and job buttons. Changes here go only
            // through the per-tab buttons.
            LayoutView.sb_save.Visible = false;
            LayoutView.sb_refresh.Visible = false;
            LayoutView.sb_action.Visible = false;
            LayoutView.sb_job.Visible = false;
           
        }

        public override int GetHeight()
        {
            return 500;
        }

        /// <summary>
        /// Filters the compensation browser by the current entity's return document.
        /// </summary>
        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            var model = new CompensacaoEntity();

            // The value is a lambda, so it is read from GetCurrent() each time the constraint is
            // applied rather than fixed at registration.
            CompensacaoViewBowser
                .PushConstraint("documentoretorno_id", () => GetCurrent().documentoretorno_id, true);

        }

        /// <summary>
        /// Same two-row panel as GetLayoutInut, for the part-swap page.
        /// </summary>
        void GetLayoutTroca()
        {
            TableLayoutControlDesigner panelPrincipal = new TableLayoutControlDesigner(2, true);
            panelPrincipal.GetRow()
                   .NewItem(sb_desc_troca, 1, 2, 1)
                   .SetItemText("", false, false)
                .BackToRow()
                .NewItem(lc_total_troca, 3, 10, 1)
                .SetItemText("", false, false)
                .BackToRow()
                .BackToLayoutControl()
                     .GetRow()
                    .NewItem(grid_troca, 1, 12, 1)
                    .SetItemText("", false, false)
                    .BackToRow()
                    .BackToLayoutControl()
                    .Build();

            tp_troca_peca.Controls.Add(panelPrincipal.Layout);
        }

        /// <summary>
        /// Same two-row panel as GetLayoutInut, for the transformation page.
        /// </summary>
        void GetLayoutTransf()
        {
            TableLayoutControlDesigner panelPrincipal = new TableLayoutControlDesigner(2, true);
            panelPrincipal.GetRow()
                   .NewItem(sb_desc_transf, 1, 2, 1)
                   .SetItemText("", false, false)
                .BackToRow()
                .NewItem(lc_total_transf, 3, 10, 1)
                .SetItemText("", false, false)
                .BackToRow()
                .BackToLayoutControl()
                     .GetRow()
                    .NewItem(grid_transf, 1, 12, 1)
                    .SetItemText("", false, false)
                    .BackToRow()
                    .BackToLayoutControl()
                    .Build();

            tp_transformacao.Controls.Add(panelPrincipal.Layout);
        }

        /// <summary>
        /// The main layout has one 300-high row holding the tab control. All category content lives
        /// inside the tabs.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit
                .AddRows(1);
            LayoutViewEdit
                .GetRow()
                .NewItem(tc_detalhe, 1, 12, 1)
                .SetItemText("", false, false)
                .SetRowHeight(300)
                .BackToRow()
                .BackToLayoutControl()
                .Build();

            return LayoutViewEdit;
        }

        /// <summary>
        /// Loads the transformation items of the current return document and decides whether they
        /// are already settled. It then fills each item's total, either computed or as stored,
        /// updates the button and shows the net total and the item count.
        /// </summary>
        void PreencheGridTransf()
        {
            // Selects items with the current document id whose transformation flag is set.
            var itens = Controller.RetriveAll(x => x.documentoretorno_id == documento_retorno && x.transformacao == true);
            transf_tratrado = false;
            var tratado = false;
            // A null or empty result counts as settled, but tratado stays false, so the button is
            // disabled.
            if (itens == null)
                transf_tratrado = true;
            else if (itens.Count == 0)
                transf_tratrado = true;
            else
            {
                // Only the first item's indenizacaoretorno decides the state of the whole tab.
                if(itens[0].indenizacaoretorno.HasValue)
                    transf_tratrado = true;
                tratado = true;
            }
            // When not settled, the total is a loss percentage times the unit indemnity times the
            // quantity. For example, a percentage of 0.25 with valor_indenizacao 40 gives a unit
            // value of 10, and with quantidade 3 gives a total of 30.
            if (!transf_tratrado)
            {
                foreach (IndenizacaoEntity it in itens)
                {
                    var porcentagem = Controller.RetPorcentagemPerda(it.contrato_id, it.produto_id, it.qtd_perda);
                    var valor_unitario = porcentagem * it.valor_indenizacao;
                    it.total = valor_unitario * it.quantidade;
                }
            }
            else
            {
                // When settled, the grid shows the stored total_gravado instead of a recomputed
                // value.
                foreach (IndenizacaoEntity it in itens)
                {
                    it.total = (double)it.total_gravado.Value;
                }
            }
            //Se tiver tratado botão deve estar habilitado para desfazer.
            sb_desc_transf.Enabled = tratado;
            // "Desfazer" appears only when items exist and the first one has a stored return;
            // otherwise the caption is "Aplicar".
            if (transf_tratrado && tratado)
                sb_desc_transf.Text = "Desfazer"; 
            else
                sb_desc_transf.Text = "Aplicar";
            grid_transf.DataSource = itens;
            
            // The label shows the sum of totals minus the sum of discounts in the current
            // culture's currency. For example, totals of 30 and 120 with discounts of 20 show
            // 130.00 with the currency symbol.
            var tot = itens.Sum(x => x.total);
            var desc = itens.Sum(x => x.desconto);
            lc_total_transf.Text = "Total a cobrar: " + (tot - desc).ToString("C2");
            // The tab title carries the row count, e.g. "Transformação (2)".
            tp_transformacao.Text = "Transformação (" + itens.Count().ToString() + ")";
           

        }

        /// <summary>
        /// Same flow as PreencheGridTransf for the part-swap items, except that the total comes
        /// from the part's value.
        /// </summary>
        void PreencheGridTroca()
        {
            // Selects items with the current document id whose part-swap flag is set.
            var itens = Controller.RetriveAll(x => x.documentoretorno_id == documento_retorno && x.troca_peca == true);
            troca_tratrado = false;
            var tratado = false;
            if(itens == null)
                troca_tratrado = true;
            else if(itens.Count == 0)
                troca_tratrado = true;
            else
            {
                if(itens[0].indenizacaoretorno.HasValue)
                    troca_tratrado = true;
                tratado = true;
            }
            if(!troca_tratrado)
            {
                
                foreach(IndenizacaoEntity it in itens)
                {
                    // An item with a part value gets that value times the quantity, e.g. 12.5 × 4
                    // = 50. An item without one gets 0.
                    if(it.valor_peca.HasValue)
                        it.total = (double)it.valor_peca.Value * it.quantidade;
                    else
                        it.total = 0.0;

                }
            }
                
            else
            {
                foreach(IndenizacaoEntity it in itens)
                {
                    // For settled items, the stored total replaces the computed one.
                    it.total = (double)it.total_gravado.Value;
                }
            }
            //Se tiver tratado botão deve estar habilitado para desfazer.
            sb_desc_troca.Enabled = tratado;
            if(troca_tratrado && tratado)
                sb_desc_troca.Text = "Desfazer";
            else
                sb_desc_troca.Text = "Aplicar";
            grid_troca.DataSource = itens;
            
            var tot = itens.Sum(x => x.total);
            var desc = itens.Sum(x => x.desconto);
            lc_total_troca.Text = "Total a cobrar: " + (tot - desc).ToString("C2");
            tp_troca_peca.Text = "Troca de peça (" + itens.Count().ToString() + ")";
           
        }

        /// <summary>
        /// Same flow as PreencheGridTransf for the unusable items, with the simplest total rule.
        /// </summary>
        void PreencheGridInut()
        {
            // Selects items with the current document id whose unusable flag is set.
            var itens = Controller.RetriveAll(x => x.documentoretorno_id == documento_retorno && x.inutilizado == true);
            inut_tratrado = false;
            var tratado = false;
            if(itens == null)
                inut_tratrado = true;
            else if(itens.Count == 0)
                inut_tratrado = true;
            else
            {
                if(itens[0].indenizacaoretorno.HasValue)
                    inut_tratrado = true;
                tratado = true;
            }
            if(!inut_tratrado)
            {

                foreach(IndenizacaoEntity it in itens)
                {
                    // Full indemnity per unit times the quantity, e.g. 40 × 3 = 120, with no loss
                    // percentage.
                    it.total = it.valor_indenizacao * it.quantidade;

                }
            }

            else
            {
                foreach(IndenizacaoEntity it in itens)
                {
                    it.total = (double)it.total_gravado.Value;
                }
            }
            //Se tiver tratado botão deve estar habilitado para desfazer.
            sb_desc_inut.Enabled = tratado;
            if(inut_tratrado && tratado)
                sb_desc_inut.Text = "Desfazer";
            else
                sb_desc_inut.Text = "Aplicar";
            grid_inut.DataSource = itens;

            var tot = itens.Sum(x => x.total);
            var desc = itens.Sum(x => x.desconto);
            lc_total_inut.Text = "Total a cobrar: " + (tot - desc).ToString("C2");
            tp_inutilizados.Text = "Inutilizados (" + itens.Count().ToString() + ")";
        }

        /// <summary>
        /// Defines the transformation grid's five columns. Product, quantity and loss are
        /// read-only; total and discount are editable.
        /// </summary>
        void PreparaGridTransf()
        {
            view_transf.OptionsBehavior.Editable = true;
            view_transf.OptionsBehavior.AllowAddRows = DefaultBoolean.True;

            view_transf.Columns.Add(new GridColumn());
            view_transf.Columns[0].Caption = "Produto";
            view_transf.Columns[0].FieldName = "especificacao";
            view_transf.Columns[0].OptionsColumn.AllowEdit = false;
            view_transf.Columns[0].Visible = true;

            view_transf.Columns.Add(new GridColumn());
            view_transf.Columns[1].Caption = "Quantidade";
            view_transf.Columns[1].FieldName = "quantidade";
            view_transf.Columns[1].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            view_transf.Columns[1].DisplayFormat.FormatString = "F2";
            view_transf.Columns[1].OptionsColumn.AllowEdit = false;
            view_transf.Columns[1].Visible = true;

            view_transf.Columns.Add(new GridColumn());
            view_transf.Columns[2].Caption = "Perda";
            view_transf.Columns[2].FieldName = "qtd_perda";
            view_transf.Columns[2].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            view_transf.Columns[2].DisplayFormat.FormatString = "F2";
            view_transf.Columns[2].OptionsColumn.AllowEdit = false;
            view_transf.Columns[2].Visible = true;

            
            // One numeric-masked editor is shared by both editable columns, so a change to it
            // affects both.
            RepositoryItemTextEdit editor = new RepositoryItemTextEdit();
            editor.DisplayFormat.FormatType = FormatType.Numeric;
            editor.Mask.MaskType = MaskType.Numeric;


            view_transf.Columns.Add(new GridColumn());
            view_transf.Columns[3].Caption = "Valor Total";
            // Edits to this cell change the entity's total that is later sent to TrataPendencia. A
            // reload replaces it with a recomputed or stored value.
            view_transf.Columns[3].FieldName = "total";
            view_transf.Columns[3].ColumnEdit = editor;
            view_transf.Columns[3].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            view_transf.Columns[3].DisplayFormat.FormatString = "F2";
            view_transf.Columns[3].OptionsColumn.AllowEdit = true;
            view_transf.Columns[3].OptionsColumn.ReadOnly = false;
            view_transf.Columns[3].Visible = true;

            view_transf.Columns.Add(new GridColumn());
            view_transf.Columns[4].Caption = "Desconto";
            view_transf.Columns[4].FieldName = "desconto";
            view_transf.Columns[4].ColumnEdit = editor;
            view_transf.Columns[4].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            view_transf.Columns[4].DisplayFormat.FormatString = "F2";
            view_transf.Columns[4].OptionsColumn.ReadOnly = false;
            view_transf.Columns[4].OptionsColumn.AllowEdit = true;
            view_transf.Columns[4].Visible = true;
        }

        /// <summary>
        /// Defines the part-swap grid's six columns with fixed widths. Only total and discount can
        /// be edited.
        /// </summary>
        void PreparaGridTroca()
        {
            view_troca.OptionsBehavior.Editable = true;
            view_troca.OptionsBehavior.AllowAddRows = DefaultBoolean.True;

            view_troca.Columns.Add(new GridColumn());
            view_troca.Columns[0].Caption = "Produto";
            view_troca.Columns[0].FieldName = "especificacao";
            view_troca.Columns[0].OptionsColumn.AllowEdit = false;
            view_troca.Columns[0].Visible = true;
            view_troca.Columns[0].Width = 160;

            view_troca.Columns.Add(new GridColumn());
            view_troca.Columns[1].Caption = "Qtd";
            view_troca.Columns[1].FieldName = "quantidade";
            view_troca.Columns[1].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            view_troca.Columns[1].DisplayFormat.FormatString = "F2";
            view_troca.Columns[1].OptionsColumn.AllowEdit = false;
            view_troca.Columns[1].Visible = true;
            view_troca.Columns[1].Width = 50;

            view_troca.Columns.Add(new GridColumn());
            view_troca.Columns[2].Caption = "Peça";
            view_troca.Columns[2].FieldName = "desc_peca";
            view_troca.Columns[2].OptionsColumn.AllowEdit = false;
            view_troca.Columns[2].Visible = true;
            view_troca.Columns[2].Width = 160;

            view_troca.Columns.Add(new GridColumn());
            view_troca.Columns[3].Caption = "Qtd. Peça";
            view_troca.Columns[3].FieldName = "qtd_peca";
            view_troca.Columns[3].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            view_troca.Columns[3].DisplayFormat.FormatString = "F2";
            view_troca.Columns[3].OptionsColumn.AllowEdit = false;
            view_troca.Columns[3].Visible = true;
            view_troca.Columns[3].Width = 65;


            // A numeric-masked editor shared by the total and discount columns of this grid.
            RepositoryItemTextEdit editor = new RepositoryItemTextEdit();
            editor.DisplayFormat.FormatType = FormatType.Numeric;
            editor.Mask.MaskType = MaskType.Numeric;


            view_troca.Columns.Add(new GridColumn());
            view_troca.Columns[4].Caption = "Valor Total";
            view_troca.Columns[4].FieldName = "total";
            view_troca.Columns[4].ColumnEdit = editor;
            view_troca.Columns[4].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            view_troca.Columns[4].DisplayFormat.FormatString = "F2";
            view_troca.Columns[4].OptionsColumn.AllowEdit = true;
            view_troca.Columns[4].OptionsColumn.ReadOnly = false;
            view_troca.Columns[4].Visible = true;
            view_troca.Columns[4].Width = 65;

            view_troca.Columns.Add(new GridColumn());
            view_troca.Columns[5].Caption = "Desconto";
            view_troca.Columns[5].FieldName = "desconto";
            view_troca.Columns[5].ColumnEdit = editor;
            view_troca.Columns[5].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            view_troca.Columns[5].DisplayFormat.FormatString = "F2";
            view_troca.Columns[5].OptionsColumn.ReadOnly = false;
            view_troca.Columns[5].OptionsColumn.AllowEdit = true;
            view_troca.Columns[5].Visible = true;
        }

        /// <summary>
        /// Defines the unusable-items grid's four columns. Only total and discount can be edited.
        /// </summary>
        void PreparaGridInut()
        {
            view_inut.OptionsBehavior.Editable = true;
            view_inut.OptionsBehavior.AllowAddRows = DefaultBoolean.True;

            view_inut.Columns.Add(new GridColumn());
            view_inut.Columns[0].Caption = "Produto";
            view_inut.Columns[0].FieldName = "especificacao";
            view_inut.Columns[0].OptionsColumn.AllowEdit = false;
            view_inut.Columns[0].Visible = true;

            view_inut.Columns.Add(new GridColumn());
            view_inut.Columns[1].Caption = "Quantidade";
            view_inut.Columns[1].FieldName = "quantidade";
            view_inut.Columns[1].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            view_inut.Columns[1].DisplayFormat.FormatString = "F2";
            view_inut.Columns[1].OptionsColumn.AllowEdit = false;
            view_inut.Columns[1].Visible = true;


            // A numeric-masked editor shared by the total and discount columns of this grid.
            RepositoryItemTextEdit editor = new RepositoryItemTextEdit();
            editor.DisplayFormat.FormatType = FormatType.Numeric;
            editor.Mask.MaskType = MaskType.Numeric;


            view_inut.Columns.Add(new GridColumn());
            view_inut.Columns[2].Caption = "Valor Total";
            view_inut.Columns[2].FieldName = "total";
            view_inut.Columns[2].ColumnEdit = editor;
            view_inut.Columns[2].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            view_inut.Columns[2].DisplayFormat.FormatString = "F2";
            view_inut.Columns[2].OptionsColumn.AllowEdit = true;
            view_inut.Columns[2].OptionsColumn.ReadOnly = false;
            view_inut.Columns[2].Visible = true;


            view_inut.Columns.Add(new GridColumn());
            view_inut.Columns[3].Caption = "Desconto";
            view_inut.Columns[3].FieldName = "desconto";
            view_inut.Columns[3].ColumnEdit = editor;
            view_inut.Columns[3].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            view_inut.Columns[3].DisplayFormat.FormatString = "F2";
            view_inut.Columns[3].OptionsColumn.ReadOnly = false;
            view_inut.Columns[3].OptionsColumn.AllowEdit = true;
            view_inut.Columns[3].Visible = true;
        }


        /// <summary>
        /// Sends every row of the given grid, with any edited totals and discounts, to the
        /// controller for the current document. It reports success or the exception message; it
        /// does not set any flag or reload anything itself.
        /// </summary>
        void AplicaSulucao(GridView view)
        {
            view.UpdateCurrentRow();
            // The cast expects the view's source to be the list assigned by the matching fill
            // method.
            var items = (List<IndenizacaoEntity>)view.DataSource;
            try
            {
                // If this throws, the success message is skipped and the error message shows the
                // exception text instead.
                Controller.TrataPendencia(items,documento_retorno);
                GUI.InfoMessage("Pendências tratadas com sucesso!");
            }
            catch(Exception Ex)
            {
                GUI.ErrorMessage("Ocorreu um erro ao tratar as pendências!" + Environment.NewLine + Ex.Message);
            }

        }
        /// <summary>
        /// Asks the controller to undo the settlement of one category for the current document,
        /// then reports the outcome in a message box.
        /// </summary>
        void DesfazerTratamento(TipoPendencia tipo)
        {
            try
            {
                // The reload after this call re-derives the tab's flag, so the result of the undo
                // decides the button's next caption.
                Controller.DesfazerTratamento(documento_retorno,tipo);
                GUI.InfoMessage("Tratamento desfeito com sucesso!");
            }
            catch(Exception Ex)
            {
                // The error text is the same one used when applying.
                GUI.ErrorMessage("Ocorreu um erro ao tratar as pendências!" + Environment.NewLine + Ex.Message);
            }
        }
    }
}
