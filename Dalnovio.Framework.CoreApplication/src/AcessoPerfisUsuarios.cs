/*
 * Form that lets a user switch on or off every access row of one profile, in a grid grouped by
 * module. On construction it loads the profile's rows, inserting missing module/operation pairs
 * first, fills the display names from enum descriptions, and binds the list to the grid, so grid
 * edits land directly in ListagemAcessoPerfilUsuario. A right-click menu sets every flag at once,
 * and Gravar copies each flag onto the context's tracked entity, saves through the controller's
 * repository and closes the form.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Common.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dalnovio.Common.Utils;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace Dalnovio.Framework.CoreApplication
{
    public class AcessoPerfisUsuarios : Form
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Field names that bind grid columns to entity properties; they must match the property
        /// names on AcessoPerfilUsuarioEntity.
        /// </summary>
        private const String columnPermissao = "ativado";
        private const String columnAcesso = "modulo_descricao";
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private DevExpress.XtraGrid.GridControl ViewGridControl { get; set; }
        private DevExpress.XtraGrid.Views.Grid.GridView ViewGridView { get; set; }        
        private DevExpress.XtraEditors.SimpleButton btn_gravar { get; set; }
        private AcessoPerfilUsuarioController AcessoPerfisUsuariosController { get; set; }
        private Guid perfilusuario { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn modulo_descricao { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn ativado { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn acesso_descricao { get; set; }
        public List<AcessoPerfilUsuarioEntity> ListagemAcessoPerfilUsuario { get; private set; }

        /// <summary>
        /// Order matters: controls are created before PreencheGrid binds data to them, and
        /// GetLayout places them before the layout panel is added to Controls.
        /// </summary>
        public AcessoPerfisUsuarios(Guid a_perfilAcesso)
        {
            this.perfilusuario = a_perfilAcesso;
            this.AcessoPerfisUsuariosController = new AcessoPerfilUsuarioController();
            this.StartPosition = FormStartPosition.CenterScreen;
            this.LayoutViewEdit = new TableLayoutControlDesigner(0, true);
            this.CriaComponentes();           
            this.PreencheGrid();
            this.GetLayout();
            this.InitializeComponent();
            this.Text = "Acessos do Perfil de Usuário";

            this.Controls.Add(LayoutViewEdit.Layout);
           
        }

        private void CriaComponentes()
        {
            btn_gravar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Gravar", new EventHandler(OnAplicarClick));
            CreateGrid();
        }


        private void CreateGrid()
        {
            ViewGridControl = LayoutControlComponentDesigner.GridControl().Create("", DockStyle.Fill);

            ViewGridView = LayoutControlComponentDesigner.GridView().Create(ViewGridControl, "");
            ViewGridView.OptionsView.ShowGroupExpandCollapseButtons = true;
            //Coloca o botão direito do mouse em evidência.
            ViewGridView.MouseDown += new MouseEventHandler(EventNavBarControlMouseDown);
           
            modulo_descricao = LayoutControlComponentDesigner.GridView().CreateColumn(ViewGridView, "Módulo", columnAcesso);
            // GroupIndex 0 groups the rows by module description, so each module shows as a group
            // header with its operations beneath it.
            modulo_descricao.GroupIndex = 0;//Para agrupar as colunas por módulo
            modulo_descricao.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
            

            acesso_descricao = LayoutControlComponentDesigner.GridView().CreateColumn(ViewGridView, "Acesso", "acesso_descricao");
            acesso_descricao.Visible = true;
            
            
            ativado = LayoutControlComponentDesigner.GridView().CreateColumn(ViewGridView, "Permissão", columnPermissao);
            ativado.Visible = true;
            // Only the Permissão column is made editable and focusable.
            ativado.OptionsColumn.AllowEdit = true;
            ativado.OptionsColumn.AllowFocus = true;
            // The check box editor shows the boolean ativado and writes false when unchecked.
            DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit itemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            ((DevExpress.XtraEditors.Repository.RepositoryItem)itemCheckEdit).AutoHeight = false;
            itemCheckEdit.ValueUnchecked = false;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)itemCheckEdit).Caption = ativado.FieldName;
            ativado.ColumnEdit = (DevExpress.XtraEditors.Repository.RepositoryItem)itemCheckEdit;
            ViewGridView.BestFitColumns();
            // Set after BestFitColumns, so this narrow width replaces the fitted one.
            ativado.Width = 10;

        }



        private void ValidacaoData(object sender, EventArgs e)
        {

        }


        private void PreencheGrid()
        {
            // Loads every row for sistema 29 and the profile passed to the constructor.
            ListagemAcessoPerfilUsuario = AcessoPerfisUsuariosController.RetriveAll(x => x.sistema == 29 && x.perfilusuario == perfilusuario, a_desc: false);
            // When the count differs from the matrix total, missing rows are inserted and the list
            // reloaded, so new pairs appear here already enabled.
            ListagemAcessoPerfilUsuario = AcessoPerfisUsuariosController.VerificaSePrecisaAtualizar(ListagemAcessoPerfilUsuario, perfilusuario); //Apenas se for diferente da quantidade existente nos módulos>operações da classe Modulos_Operacoes.
            ListagemAcessoPerfilUsuario.ForEach(x =>
            {
                // Casts the stored ints back to the enums to fetch their descriptions; these
                // values are only shown, never saved.
                x.modulo_descricao = Dalnovio.Common.Utils.Enumerations.GetEnumDescription((ModuloAcessoPerfilUsuario)x.modulo);
                x.acesso_descricao = Dalnovio.Common.Utils.Enumerations.GetEnumDescription((OperacaoAcessoPerfilUsuario)x.acesso); //Pegar descrição do enum de operações do PerfilAcesso.
            });

            // The grid binds the same entity instances, so a toggled check box changes ativado in
            // the list itself.
            ViewGridControl.DataSource = ListagemAcessoPerfilUsuario;
            ViewGridControl.Refresh();
        }

        private void OnAplicarClick(Object sender, EventArgs e)
        {
            // Commits a check box value still being edited, so the last click is included in the
            // save below.
            ViewGridView.PostEditor();
            YodaRepository<AcessoPerfilUsuarioEntity> repository = AcessoPerfisUsuariosController.GetRepository();
            var set = repository.Set<AcessoPerfilUsuarioEntity>();

            foreach (AcessoPerfilUsuarioEntity editado in ListagemAcessoPerfilUsuario)
            {
                // Each row's flag is copied onto the entity the repository's set returns for that
                // key; SaveChanges then writes what the context detects as changed.
                AcessoPerfilUsuarioEntity current = set.Find(editado.acessoperfilusuario);
                set.Attach(current);
                current.ativado = editado.ativado;
            }
            repository.SaveChanges();
            // The form closes right after saving; an exception from SaveChanges leaves this method
            // before Close.
            this.Close();
        }

        

        #region CriarLayout
        public TableLayoutControlDesigner GetLayout()
        {          
            // Three rows are allocated: the first holds the Gravar button, the second the grid.
            this.LayoutViewEdit.AddRows(3);

            this.LayoutViewEdit
            .GetRow()
                .NewItem(this.btn_gravar, 1, 3, 1, true)
            .BackToRow()
            .BackToLayoutControl()
            .GetRow()
                .NewItem(this.ViewGridControl, 1, true)
            .BackToRow()
            .BackToLayoutControl()

            .Build();

            return LayoutViewEdit;
        }
        #endregion

        private void ParserTo()
        {
        }

        //Evento que faz voltar ou completar o check
        private void EventNavBarControlMouseDown(Object sender, MouseEventArgs e)
        {
            // A new menu is built on each right click; each item's Tag holds the value the shared
            // handler applies.
            if (e.Button == MouseButtons.Right)
            {
                ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
                contextMenuStrip.Items.Add("Marcar Todos");
                contextMenuStrip.Items.Add("Desmarcar Todos");
                contextMenuStrip.Show(ViewGridControl.PointToScreen(new Point(e.X, e.Y)));

                // The handlers are attached after Show, which is fine because clicks only arrive
                // later.
                contextMenuStrip.Items[0].Click += MarcarDesmarcarTodos;
                contextMenuStrip.Items[0].Tag = true;

                contextMenuStrip.Items[1].Click += MarcarDesmarcarTodos;
                contextMenuStrip.Items[1].Tag = false;
            }
           
        }

        private void MarcarDesmarcarTodos(Object sender, EventArgs e)
        {
            bool MarcarTodos = (Boolean)((ToolStripItem)sender).Tag;
            // BeginUpdate and EndUpdate hold back repaints while every entity's flag changes, and
            // Refresh redraws from the list; nothing reaches the database until Gravar.
            this.ViewGridControl.BeginUpdate();
            this.ListagemAcessoPerfilUsuario.ForEach(x =>
            {
                x.ativado = MarcarTodos;
            });
            this.ViewGridControl.Refresh();
            this.ViewGridControl.EndUpdate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AcessoPerfisUsuarios
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 516);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "AcessoPerfisUsuarios";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            }

        #endregion
    }
}
