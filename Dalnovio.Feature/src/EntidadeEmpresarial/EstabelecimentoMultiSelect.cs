/*
 * Shows a dialog that lists the establishments the session user may pick, each with a checkbox,
 * and gathers the chosen ids into array_ids. The constructor builds and fills the tree straight
 * away, so sem_estabelecimento_valido can be read as soon as the form exists. Aplicar commits the
 * pending edit, appends the ids of the checked nodes and closes the form only when array_ids ends
 * up non-empty.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Dalnovio.Framework;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using System.Linq;


namespace Dalnovio.Feature.EntidadeEmpresarial
{
    public class EstabelecimentoMultiSelect : Form
    {
        /// <summary>
        /// These field names are shared by column creation, the values passed to Nodes.Add and the
        /// lookup in Selecionar, so renaming one means changing all three.
        /// </summary>
        const string columnSelecionado = "selecionado";
        const string columnestabelecimento_codigo = "estabelecimento_codigo";
        const string columnestabelecimento_descricao = "estabelecimento_descricao";
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        DateEdit de_conclusao { get; set; }
        TreeList tl_estabelecimento { get; set; }
        SimpleButton btn_aplicar { get; set; }
        public List<EstabelecimentoGrupoUsuarioEntity> Estabelecimentos { get; set; }
        /// <summary>
        /// A comma-separated list of ToQuotedStr ids. FillTreelist and Selecionar only append to
        /// it, so any earlier value is kept and counts toward a successful selection.
        /// </summary>
        public string array_ids { get; set; }
        /// <summary>
        /// FillTreelist sets this when its query returns nothing, and the tree is then left empty.
        /// </summary>
        public bool sem_estabelecimento_valido = false;
        YodaController<EstabelecimentoGrupoUsuarioEntity> EstabelecimentoController { get; set; }
        

        private Guid contrato { get; set; }

        private IContainer components = null;

        /// <summary>
        /// The order matters. GetLayout places btn_aplicar and tl_estabelecimento, so both must
        /// exist before it runs, and CreateTreeList already runs the database query.
        /// </summary>
        public EstabelecimentoMultiSelect()
        {
            this.StartPosition = FormStartPosition.CenterScreen;
            this.LayoutViewEdit = new TableLayoutControlDesigner();
            this.btn_aplicar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Aplicar", this.OnAplicarClick);
            this.CreateTreeList();
            this.GetLayout();
            InitializeComponent();
            this.Text = "Estabelecimento";
            this.Controls.Add(this.LayoutViewEdit.Layout);
        }

        private void CreateTreeList()
        {
            tl_estabelecimento = LayoutControlComponentDesigner.TreeList().Create();


            // Columns are created in the order selecionado, codigo, descricao, which is also the
            // order of the values Nodes.Add receives in FillTreelist.
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_estabelecimento, "Selecionar?", columnSelecionado, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_estabelecimento, "Estabelecimento", columnestabelecimento_codigo, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_estabelecimento, "Nome", columnestabelecimento_descricao, true);

            TreeListColumn columnChecked = tl_estabelecimento.Columns.Where(x => x.FieldName == columnSelecionado).First();
            columnChecked.ColumnEdit = LayoutControlComponentDesigner.Repository().NewCheckEdit_v2();
            columnChecked.OptionsColumn.AllowEdit = true;
            columnChecked.OptionsColumn.AllowFocus = true;
            columnChecked.OptionsColumn.AllowSize = true;
            columnChecked.ImageIndex = 0;
            columnChecked.ImageAlignment = StringAlignment.Center;
            columnChecked.MinWidth = 80;

            TreeListColumn column_codigo = tl_estabelecimento.Columns.Where(x => x.FieldName == columnestabelecimento_codigo).First();
            column_codigo.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit();
            column_codigo.OptionsColumn.AllowSize = true;
            column_codigo.Width = 80;

            TreeListColumn column_descricao = tl_estabelecimento.Columns.Where(x => x.FieldName == columnestabelecimento_descricao).First();
            column_descricao.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit();
            column_descricao.OptionsColumn.AllowSize = true;

            // The tree is filled before BestFitColumns so the widths follow the loaded text. The
            // checkbox column is then pinned to a fixed width.
            this.FillTreelist();

            this.tl_estabelecimento.BestFitColumns();
            TreeListColumn columnCheckedFixed = tl_estabelecimento.Columns.Where(x => x.FieldName == columnSelecionado).First();
            columnCheckedFixed.OptionsColumn.FixedWidth = true;

            new CheckUncheckAll(tl_estabelecimento, columnSelecionado);

        }

        private void FillTreelist()
        {
            this.EstabelecimentoController = new YodaController<EstabelecimentoGrupoUsuarioEntity>();
            // These are the ids of the establishments in the current session entity, and both
            // queries below are limited to them.
            List<Guid> estabelecimentos_id = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance()
                                                                                                .GetCurrent()
                                                                                                .estabelecimentos
                                                                                                .Select(est => est.estabelecimento).ToList();

            sem_estabelecimento_valido = false;

            List<EstabelecimentoGrupoUsuarioEntity> result;
            // The user with code MESTRE sees every row for the session establishments whatever
            // their group. Anyone else sees only their own group's rows, which requires
            // grupodeusuario to be set, since Value throws on null.
            if (SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Codigo == "MESTRE")
                result = EstabelecimentoController.GetRepository().RetriveAll(e => estabelecimentos_id.Contains(e.estabelecimento));
            else
            {
                Guid t_grupousuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.grupodeusuario.Value;
                result = EstabelecimentoController.GetRepository().RetriveAll(x => (x.grupodeusuario == t_grupousuario) && estabelecimentos_id.Contains(x.estabelecimento));
            }

            // A null or empty result sets the flag and leaves the tree with no nodes.
            if (result == null || result.Count == 0)
            {
                sem_estabelecimento_valido = true;
                return;
            }

            // When there is exactly one row, its id goes into array_ids up front, before the user
            // presses Aplicar.
            if (result.Count == 1)
            {
                var estab = result[0] as EstabelecimentoGrupoUsuarioEntity;
                array_ids = (string.IsNullOrEmpty(array_ids) ? estab.estabelecimento.ToQuotedStr() : string.Concat(array_ids, ",", estab.estabelecimento.ToQuotedStr()));
            }

            foreach (var e in result)
            {
                // A row is skipped when its codigo equals that of the last node added, so only
                // consecutive duplicates are dropped. For example, codigos A, A, B give two nodes,
                // but A, B, A give three.
                if(tl_estabelecimento.Nodes.Count > 0 && (tl_estabelecimento.Nodes.LastNode.Tag as EstabelecimentoGrupoUsuarioEntity).codigo == e.codigo)
                {
                    continue;
                }
                // The values follow column order, so every node starts checked. The Tag keeps the
                // entity for the duplicate check and for Selecionar.
                tl_estabelecimento.Nodes.Add(true, e.codigo, e.nomefantasia);
                tl_estabelecimento.Nodes[tl_estabelecimento.Nodes.Count - 1].Tag = e;
            }
        }

        private void OnAplicarClick(object sender, EventArgs e)
        {
            // This commits a checkbox still in edit mode, so its value is in the node before
            // Selecionar reads it.
            tl_estabelecimento.PostEditor();

            var finalizar = Selecionar();

            if (finalizar)
            {
                this.Close();
            }
            else
            {
                GUI.AlertMessage("Não foi possível selecionar o estabelecimento.");
            }
        }

        private bool Selecionar()
        {
            EstabelecimentoGrupoUsuarioEntity estabelecimento;
            // Only root-level nodes are read, and the cast needs a non-null bool in the selection
            // column.
            var nodes = tl_estabelecimento.Nodes.Where(x => (bool)x.GetValue(columnSelecionado));

            foreach (TreeListNode treeNode in nodes)
            {
                estabelecimento = (EstabelecimentoGrupoUsuarioEntity)treeNode.Tag;

                // For example, two checked rows with ids g1 and g2 on an empty array_ids give g1's
                // quoted form, then a comma, then g2's quoted form.
                this.array_ids = (string.IsNullOrEmpty(this.array_ids) ? estabelecimento.estabelecimento.ToQuotedStr() : string.Concat(this.array_ids, ",", estabelecimento.estabelecimento.ToQuotedStr()));
            }

            // This is true whenever array_ids holds anything, including ids added before this
            // call.
            var result = !string.IsNullOrEmpty(this.array_ids);
            return result;
        }

        public TableLayoutControlDesigner GetLayout()
        {
            // Three rows are added but only two are filled: the button goes in the first and the
            // tree in the second.
            this.LayoutViewEdit
                .AddRows(3)
                .GetRow()
                .NewItem(this.btn_aplicar, 1, 3, 1, true).BackToRow().BackToLayoutControl()
                .GetRow()
                .NewItem(this.tl_estabelecimento, 1, true).BackToRow().BackToLayoutControl()
                .Build();
            return this.LayoutViewEdit;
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
            // EstabelecimentoMultiSelect
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(908, 489);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "EstabelecimentoMultiSelect";
            this.ShowIcon = false;
            this.Text = "Estabelecimento";
            this.ResumeLayout(false);

        }

    }
}
