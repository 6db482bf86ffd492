/*
 * Shows and edits the phone numbers of one person in an editable grid. Init wires the refresh, new
 * and remove buttons and builds the view with type, DDD and number columns. It then loads the
 * person's TelefoneEntity rows from the repository and binds them. The person id and flag passed
 * to Init or RefreshGrid are kept, so the refresh button repeats the same query. The flag chooses
 * whether rows match on id_pessoafisica or on id_pessoa.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.CoreApplication;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalnovio.Common.Database;

namespace Dalnovio.Feature.InformacaoAdicional
{
    public class TelefoneEditingBrowser : YodaLayoutViewBaseBrowser
    {
        private Guid id_pessoa = new Guid();
        private bool EhPessoaFisica = false;
        public TableLayoutControlDesigner LayoutViewEdit { get; set; }
        /// <summary>
        /// This stays null until Init creates it. The new and remove handlers use it, and Init is
        /// also where those handlers are subscribed.
        /// </summary>
        public GridView view_resumo { get; set; }
        
        private GridColumn ddd { get; set; }
        private GridColumn telefone { get; set; }
        private GridColumn tptelefone { get; set; }
        private delegate void AtualizaGrid();
        private AtualizaGrid myDelegate;
        /// <summary>
        /// Holds the rows currently bound to the grid. RefreshGrid and Init replace it, and
        /// AtualizaGridMethod binds it again.
        /// </summary>
        private List<TelefoneEntity> list;

        YodaRepository<TelefoneEntity> telefone_repository;


        public TelefoneEditingBrowser(IYodaControlWrapper a_wrapper)
            : base(a_wrapper) {
            telefone_repository = new YodaRepository<TelefoneEntity>(true);
        }

        /// <summary>
        /// RefreshGrid and Init read telefone_repository, and each constructor creates it.
        /// </summary>
        public TelefoneEditingBrowser(GridControl grid) : base(grid) {
            telefone_repository = new YodaRepository<TelefoneEntity>(true);
        }

        /// <summary>
        /// Removes the focused row from the view only after the user confirms the question.
        /// </summary>
        void EventRemoveRecord(object sender, EventArgs e)
        {
            if (GUI.QuestionMessage("Deseja realmente excluir este registro?"))
            {
                this.view_resumo.DeleteRow(this.view_resumo.FocusedRowHandle);
            }
        }

        void EventNewRecord(object sender, EventArgs e)
        {
            this.view_resumo.AddNewRow();
            // A new phone starts as Residencial and is appended straight to the bound list.
            // RefreshData then makes the grid show it, and the column widths are refit afterwards.
            TelefoneEntity telefone = new TelefoneEntity();
            telefone.tptelefone = TipoTelefone.Residencial;
            (this.view_resumo.DataSource as List<TelefoneEntity>).Add(telefone);
            this.view_resumo.RefreshData();
            this.view_resumo.GridControl.UpdateUI(() =>
            {
                this.view_resumo.BestFitColumns();
            });
        }

        /// <summary>
        /// Reloads using the id and flag saved by the last Init or RefreshGrid call.
        /// </summary>
        void EventRefresh(object sender, EventArgs e)
        {
            RefreshGrid(this.id_pessoa, this.EhPessoaFisica);
        }


        void EventGerarOnClick(object Sender, EventArgs e)
        {
            ParserTo();
        }

        private bool Validacao()
        {
            return true;
        }


        public void AtualizaGridMethod()
        {
            // Clearing DataSource first makes the grid drop its binding before it takes list
            // again, even when list is the same object.
            this.gridcontrol.DataSource = null;
            this.gridcontrol.DataSource = list;
            this.gridcontrol.Refresh();
        }

        public void RefreshGrid(Guid pessoa, bool EhPessoafisica = false)
        {

            this.gridcontrol.UpdateUI(() =>
            {

                this.gridcontrol.DataSource = null;

                // Example: RefreshGrid(g, true) loads the phones whose id_pessoafisica equals g;
                // with false it matches id_pessoa instead.
                if (EhPessoafisica)
                {
                    list = telefone_repository.RetriveAll(x => x.id_pessoafisica == pessoa);
                }
                else
                {
                    list = telefone_repository.RetriveAll(x => x.id_pessoa == pessoa);
                }
                this.gridcontrol.DataSource = list;
                this.gridcontrol.Refresh();

            });

            // Saved for EventRefresh, which runs this method again with the same values.
            this.id_pessoa = pessoa;
            this.EhPessoaFisica = EhPessoafisica;

        }

        public GridControl getGridTelefone()
        {
            return this.gridcontrol;
        }

        /// <summary>
        /// Each call subscribes the button handlers again, so a second call on one instance makes
        /// every click run them twice.
        /// </summary>
        public TelefoneEditingBrowser Init(Guid pessoa, bool EhPessoafisica = false)
        {
            this.gridcontrol.UseEmbeddedNavigator = true;
            gridcontrol.Enabled = true;
            sb_refresh.Click += new EventHandler(EventRefresh);
            sb_new_record.Click += new EventHandler(EventNewRecord);
            sb_remove_record.Click += new EventHandler(EventRemoveRecord);

            view_resumo = LayoutControlComponentDesigner.GridView().Create(gridcontrol, "");
            view_resumo.PopupMenuShowing -= (sender, e) => { e.Allow = false; };
            view_resumo.PopupMenuShowing += (sender, e) => { e.Allow = true; };
            view_resumo.ActiveFilterEnabled = true;
            // The grid's own new-row line is turned off, so new rows come only from the new-record
            // button handler.
            view_resumo.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            view_resumo.OptionsBehavior.Editable = true;

            //*************************************************** tp telefone
            tptelefone = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Tipo", "tptelefone");
            tptelefone.Visible = true;
            tptelefone.OptionsColumn.AllowEdit = true;
            tptelefone.OptionsColumn.AllowFocus = true;
            // The combo box is filled from the TipoTelefone enum, so the cell edits the entity's
            // enum value directly.
            tptelefone.ColumnEdit = new RepositoryItemImageComboBox();
            (tptelefone.ColumnEdit as RepositoryItemImageComboBox).Items.AddEnum(typeof(TipoTelefone), false);


            //*************************************************** Ddd
            ddd = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "DDD", "ddd");
            ddd.Visible = true;
            ddd.OptionsColumn.AllowEdit = true;
            ddd.OptionsColumn.AllowFocus = true;
            // DDD cells accept at most 2 characters, and OnlyNumber is applied to the same editor.
            ddd.ColumnEdit = new RepositoryItemTextEdit();
            (ddd.ColumnEdit as RepositoryItemTextEdit).MaxLength = 2;
            LayoutControlComponentDesigner.TextEdit().OnlyNumber(ddd.ColumnEdit as RepositoryItemTextEdit);

            //*************************************************** Telefone
            telefone = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Telefone", "telefone");
            telefone.Visible = true;
            telefone.OptionsColumn.AllowEdit = true;
            telefone.OptionsColumn.AllowFocus = true;
            // Number cells accept up to 9 characters, and OnlyNumber is applied to this editor
            // too.
            telefone.ColumnEdit = new RepositoryItemTextEdit();
            (telefone.ColumnEdit as RepositoryItemTextEdit).MaxLength = 9;
            LayoutControlComponentDesigner.TextEdit().OnlyNumber(telefone.ColumnEdit as RepositoryItemTextEdit);


            this.view_resumo.ShowEditor();
            if (EhPessoafisica)
            {
                list = telefone_repository.RetriveAll(x => x.id_pessoafisica == pessoa);
            }
            else
            {
                list = telefone_repository.RetriveAll(x => x.id_pessoa == pessoa);
            }
            myDelegate = new AtualizaGrid(AtualizaGridMethod);
            // Off the UI thread, Control.Invoke runs AtualizaGridMethod on the thread that owns
            // the grid and waits for it to finish. On the UI thread, the same three steps run
            // inline.
            if (this.gridcontrol.InvokeRequired)
            {
                this.gridcontrol.Invoke(myDelegate);
            }
            else
            {
                this.gridcontrol.DataSource = null;
                this.gridcontrol.DataSource = list;
                this.gridcontrol.Refresh();
            }

            this.id_pessoa = pessoa;
            this.EhPessoaFisica = EhPessoafisica;

            // Returning this lets a caller write new TelefoneEditingBrowser(grid).Init(id) in one
            // expression.
            return this;
        }


        private void ParserTo()
        {

        }



    }
}
