/*
 * Builds the edit screen for a price-table adjustment version, with a start date, a percentage, an
 * "adjust existing contracts" flag and a tree of the table's items. Each item row has a checkbox,
 * a description and an editable value. Items are loaded once when the current entity gets a table
 * id, and each row keeps its item entity in the node's Tag. Changing the percentage recalculates
 * the value of the checked rows from each item's stored price. On insert the shown values are
 * copied into the items, which are attached to the version and sent to the controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraTab;

namespace Dalnovio.Feature.TabelaDePreco
{
    class TabelaDePrecoVersaoViewEdit : YodaViewEdit<TabelaDePrecoVersaoEntity>
    {
        #region Controller

        private TabelaDePrecoVersaoController Controller { get; set; }
        /// <summary>
        /// Field names of the three tree columns; CreateTreeList registers them, and node
        /// GetValue/SetValue calls read and write cells through them.
        /// </summary>
        private const string columnSelecionado  = "selecionado";
        private const string columnProduto      = "descricao";
        private const string columnValor        = "valor_locacao";
        /// <summary>
        /// Last percentage applied to the rows, so a repeated change event with the same value does
        /// no work; it starts at 0.
        /// </summary>
        private decimal m_valor_anterior;
        /// <summary>
        /// Items of the current price table, loaded in OnChangedCurrent; the node Tags point to
        /// these same objects, so values written through the Tags end up in this list.
        /// </summary>
        private List<TabelaDePrecoItemEntity> m_itens;

        #endregion

        #region ViewEdit

        public TabelaDePrecoVersaoViewEdit()
            : base()
        {
            this.Controller = new TabelaDePrecoVersaoController();
            m_valor_anterior = 0;
        }

        public override YodaController<TabelaDePrecoVersaoEntity> GetController()
        {
            return this.Controller;
        }

        public override string GetCaption()
        {
            return "Cadastro de Reajuste da Tabela de Preço";
        }

        #endregion

        #region ViewEditComponents

        private DateEdit de_vigencia { get; set; }
        private CalcEdit ce_aumento { get; set; }
        private CheckEdit ck_existentes { get; set; }
        private TreeList tl_itens { get; set; }
        private XtraTabControl tc_geral{ get; set; }
        private XtraTabPage tp_itens { get; set; }

        public override void CreateComponents()
        {
            base.CreateComponents();

            this.tc_geral = LayoutControlComponentDesigner.TabControl().Create();

            this.tp_itens = LayoutControlComponentDesigner.TabControl().CreateTab(tc_geral, "Itens");

            this.de_vigencia = LayoutControlComponentDesigner.DateEdit().Create(true);
            this.ce_aumento = LayoutControlComponentDesigner.CalcEdit().Create();

            // Each change of the percentage recalculates the checked rows through
            // AtualizaValoresItens.
            this.ce_aumento.EditValueChanged += new EventHandler(AtualizaValoresItens);

            this.ck_existentes = LayoutControlComponentDesigner.CheckEdit().Create(@"");

            this.CreateTreeList();

            // The form closes after a successful insert.
            this.SetCloseAfterInsert();
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(3);

            this.LayoutViewEdit.GetRow()
                        .NewItem(this.de_vigencia, 1, 2, 1, true)
                            .SetItemText("Início da Vigência", true, false)
                            .BackToRow()
                        .NewItem(this.ce_aumento, 3, 2, 1, true)
                            .SetItemText("Percentual", true, false)
                            .BackToRow()
                        .BackToLayoutControl()
                    .GetRow()
                        .NewItem(this.ck_existentes, 1, 4, 1, true)
                            .SetItemText("Reajustar contratos existentes", true, false)
                            .BackToRow()
                        .BackToLayoutControl()
                    .GetRow()
                        .NewItem(this.tc_geral, 1, true)
                            .BackToRow()
                        .BackToLayoutControl()
                      .Build();

            // The tree is placed inside the "Itens" tab page rather than as its own layout item.
            this.tp_itens.Controls.Add(this.tl_itens);

            return base.GetLayout();
        }

        #endregion

        #region --- Bind ---

        public override void Bind(TabelaDePrecoVersaoEntity a_entity)
        {
            base.Bind(a_entity);

            this.BindTo(this.de_vigencia, "vigencia");
            this.BindTo(this.ce_aumento, "aumentoPercentual");
            this.BindTo(this.ck_existentes, "reajustar_existentes");
        }

        #endregion

        #region --EventHandler--
        /// <summary>
        /// Recomputes the Valor cell of every checked row from the item's stored valor_locacao, not
        /// from the value already shown, so successive changes do not compound. Unchecked rows are
        /// left as they are.
        /// </summary>
        private void AtualizaValoresItens(object sender, EventArgs e)
        {
            bool zerado = (decimal)this.ce_aumento.EditValue == decimal.Zero;

            // Returns early when the value is unchanged; because m_valor_anterior starts at 0, a
            // first change to 0 does nothing.
            if ((decimal)this.ce_aumento.EditValue == m_valor_anterior)
                return;

            m_valor_anterior = (decimal)this.ce_aumento.EditValue;

            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in this.tl_itens.Nodes)
            {
                if ((bool)node.GetValue(columnSelecionado))
                {

                    TabelaDePrecoItemEntity obj = (TabelaDePrecoItemEntity)node.Tag;
                    if (!zerado)
                    {
                        // The percent becomes a fraction rounded to 4 places, for example 12.5
                        // gives 0.125 and a factor of 1.125, so a stored price of 80 shows 90.
                        decimal porcetagem = decimal.Round((decimal)this.ce_aumento.EditValue/100M, 4);
                        decimal aumentoPorcentagem = decimal.One + porcetagem;
                        node.SetValue(columnValor, obj.valor_locacao * aumentoPorcentagem);
                    }
                    else
                    {
                        // A zero percentage puts the stored price back into the cell.
                        node.SetValue(columnValor, obj.valor_locacao);
                    }
                }
            }
        }

        #endregion

        #region --- RequestActions ---

        public override void RegisterRequestsActions()
        {
            // Before insert, PostEditor commits any value still being typed in a tree cell, so the
            // Insert handler reads it from the node.
            this.RegisterRequestEvent(a_sender =>
            {
                YodaExtensionControl.UpdateUI(this.tl_itens, () =>
                {
                    tl_itens.PostEditor();
                });

                return new APIResultSet() { 
                    Codigo = "OK", 
                    Mensagem = "OK"
                };
            }, YodaViewAutoSaveRule.BeforeInsert);

            this.RegisterRequestEvent(a_sender =>
            {
                // Tracks whether at least one row is checked, because an insert with none is
                // refused.
                bool achouItemSelecionado = false;

                // Selected rows copy their shown value to valor_locacao_novo; unselected rows keep
                // their stored price.
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in this.tl_itens.Nodes)
                {
                    if ((bool)node.GetValue(columnSelecionado))
                    {
                        achouItemSelecionado = true;
                    }

                    TabelaDePrecoItemEntity obj = (TabelaDePrecoItemEntity)node.Tag;
                    obj.valor_locacao_novo = (bool)node.GetValue(columnSelecionado) ? (decimal)node.GetValue(columnValor) : obj.valor_locacao;
                }
                // The list attached to the version holds every loaded item, checked or not.
                // Unchecked items carry their old price as the new one.
                TabelaDePrecoVersaoEntity v = a_sender as TabelaDePrecoVersaoEntity;
                v.TabelaDePrecoVersaoItens = m_itens;
                if (!achouItemSelecionado)
                {
                    return new APIResultSet() { Codigo = "ERRO", Mensagem = "É necessário selecionar um item."};
                }
                else
                    return this.Controller.Insert(v);
            }, YodaViewAutoSaveRule.Insert);

            this.RegisterRequestEvent(a_sender => this.Controller.Delete(a_sender as TabelaDePrecoVersaoEntity)
                                        , YodaViewAutoSaveRule.Delete);
        }

        #endregion

        #region --- Validation ---

        /// <summary>
        /// Adds percentage checks for insert and update, and none for delete.
        /// </summary>
        public override YodaValidator<TabelaDePrecoVersaoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<TabelaDePrecoVersaoEntity> validator = base.GetValidator(a_autoSaveAction);

            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // The predicate is true for percentages at or below -100, at or above 1000, or
                // equal to 0, which are the values the message rejects.
                validator.Push(this.ce_aumento
                            , x => (x.aumentoPercentual <= -100 || x.aumentoPercentual >= 1000 || x.aumentoPercentual == 0)
                            , "O reajuste deve ser maior que -100%, menor que 1000% e diferente de 0%");

                validator.Push(this.ce_aumento
                            , x => (x.aumentoPercentual <= -100 || x.aumentoPercentual >= 1000 || x.aumentoPercentual == 0)
                            , "O reajuste deve ser maior que -100%, menor que 1000% e diferente de 0%");
            }

            return validator;
        }

        #endregion

        #region --- Privates ---

        /// <summary>
        /// Creates the item tree with checkbox, description and value columns bound to the
        /// column-name constants. It also hooks the right-click menu and the editor that blocks
        /// negative values.
        /// </summary>
        private void CreateTreeList()
        {
            this.tl_itens = LayoutControlComponentDesigner.TreeList().Create();
            this.tl_itens.MouseDown += new MouseEventHandler(EventNavBarControlMouseDown);

            LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_itens, " ", columnSelecionado, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_itens, "Produto", columnProduto, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_itens, "Valor", columnValor, true);
            TreeListColumn col;

            // First() throws if no column has this field name, so the constants and the
            // CreateColumnTree calls must stay in step.
            col = this.tl_itens.Columns.Where(x => x.FieldName == columnSelecionado).First();
            col.ColumnEdit = LayoutControlComponentDesigner.Repository().NewCheckEdit_v2();
            col.OptionsColumn.AllowEdit = true;
            col.OptionsColumn.AllowFocus = true;
            col.OptionsColumn.AllowSize = true;

            // The description column gets a text editor and focus, but AllowEdit is not set here.
            col = this.tl_itens.Columns.Where(x => x.FieldName == columnProduto).First();
            col.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit();
            col.OptionsColumn.AllowFocus = true;
            col.OptionsColumn.AllowSize = true;

            col = this.tl_itens.Columns.Where(x => x.FieldName == columnValor).First();
            col.ColumnEdit = LayoutControlComponentDesigner.Repository().NewCalcEdit();
            col.OptionsColumn.AllowSize = true;
            col.OptionsColumn.AllowFocus = true;
            col.OptionsColumn.AllowEdit = true;

            ((RepositoryItemCalcEdit)col.ColumnEdit).EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(EditValueChanging);

            // The checkbox and value columns keep a fixed width.
            col = this.tl_itens.Columns.Where(x => x.FieldName == columnSelecionado).First();
            col.OptionsColumn.FixedWidth = true;

            col = this.tl_itens.Columns.Where(x => x.FieldName == columnValor).First();
            col.OptionsColumn.FixedWidth = true;
        }

        /// <summary>
        /// Loads the table's items only when the entity has a table id and nothing has been loaded
        /// yet, so later changes of the current entity reuse the first list.
        /// </summary>
        public override void OnChangedCurrent(TabelaDePrecoVersaoEntity a_entity)
        {
            base.OnChangedCurrent(a_entity);
            if (a_entity.id_tabela_de_preco != Guid.Empty && this.m_itens == null)
            {
                using (TabelaDePrecoItemController controller = new TabelaDePrecoItemController())
                {
                    // Items come back ordered by their offer description, and the rows are added
                    // in that order.
                    this.m_itens = controller.RetriveAll(x => x.id_tabela_de_preco == a_entity.id_tabela_de_preco, y => y.Oferta.descricao, false);
                    YodaExtensionControl.UpdateUI(this.tl_itens, () =>
                    {
                        foreach (TabelaDePrecoItemEntity item in this.m_itens)
                        {
                            // Every row starts checked with the stored price. The cell order
                            // matches the column order: selected, description, value.
                            this.tl_itens.Nodes.Add(new object[] { true, item.Oferta.descricao, item.valor_locacao });
                            // The new node is the last one, and its Tag holds the item that the
                            // percentage and insert handlers cast back from.
                            this.tl_itens.Nodes[this.tl_itens.Nodes.Count - 1].Tag = item;
                        }
                        tl_itens.BestFitColumns();
                    });

                }
            }
        }

        private void EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            // Cancels any new value whose text contains a minus sign, so a negative price cannot
            // be typed into a Valor cell.
            e.Cancel = e.NewValue.ToString().Contains("-");
        }

        /// <summary>
        /// A right click opens a two-item menu at the cursor. The Tag of each menu item, true or
        /// false, tells MarcarDesmarcarTodos whether to check or uncheck all rows.
        /// </summary>
        private void EventNavBarControlMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ContextMenuStrip menuStrip = new ContextMenuStrip();
                menuStrip.Items.Add("Marcar Todos");
                menuStrip.Items.Add("Desmarcar Todos");

                menuStrip.Show(this.tl_itens.PointToScreen(new System.Drawing.Point(e.X, e.Y)));

                menuStrip.Items[0].Click += new EventHandler(MarcarDesmarcarTodos);
                menuStrip.Items[0].Tag = true;
                menuStrip.Items[1].Click += new EventHandler(MarcarDesmarcarTodos);
                menuStrip.Items[1].Tag = false;
            }
        }

        /// <summary>
        /// Sets the checkbox of every top-level row to the clicked item's Tag. BeginUpdate and
        /// EndUpdate group the changes into one redraw. The Valor cells are not recalculated here.
        /// </summary>
        private void MarcarDesmarcarTodos(object sender, EventArgs e)
        {
            bool MarcarTodos = (bool)((ToolStripItem)sender).Tag;

            YodaExtensionControl.UpdateUI(this.tl_itens, () =>
            {
                this.tl_itens.BeginUpdate();
                
                foreach (TreeListNode node in this.tl_itens.Nodes)
                {
                    node.SetValue(columnSelecionado, MarcarTodos);
                }

                this.tl_itens.PostEditor();
                this.tl_itens.Refresh();
                this.tl_itens.EndUpdate();
            });
        }
    }
        #endregion
}
