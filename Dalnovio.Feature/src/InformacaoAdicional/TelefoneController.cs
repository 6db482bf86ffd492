/*
 * Saves and deletes phone entries through the API, and provides a WinForms form that lists a
 * person's phones in a DevExpress grid. TelefoneController converts each entity to its API model
 * and runs it in a new APIController. TelefoneBrowserManual builds the grid with editable DDD and
 * Telefone columns, then loads rows from a YodaRepository filtered by id_pessoa or id_pessoafisica
 * and binds them. RefreshGrid repeats that load, and GetLayout places the grid in a table layout.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraGrid.Views.Grid;
using Dalnovio.Framework.CoreApplication;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using System.Windows.Forms;
using static Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner;

namespace Dalnovio.Feature.InformacaoAdicional
{
    public class TelefoneController : YodaController<TelefoneEntity>
    {
        public APIResultSet Save(TelefoneEntity a_entity)
        {
            using (APIController apictrl = new APIController())
            {
                return apictrl.ExecuteAPI(a_entity.ParserToTelefoneAPI());
            }
        }

        public APIResultSet Delete(TelefoneEntity a_entity)
        {
            using (APIController apictrl = new APIController())
            {
                return apictrl.ExecuteAPI(a_entity.ParserToTelefoneExcluirAPI());
            }
        }
    }

    public class TelefoneBrowserManual : Form
    {
        /// <summary>
        /// Wraps AtualizaGridMethod so the constructor can bind on the grid's thread through
        /// Invoke.
        /// </summary>
        private delegate void AtualizaGrid();
        private AtualizaGrid myDelegate;

        protected Framework.TableLayoutControl.TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private SimpleButton btn_gerar { get; set; }
        private GridControl grid_resumo { get; set; }
        public GridView view_resumo { get; set; }
        private GridColumn ddd { get; set; }
        private GridColumn telefone { get; set; }
        /// <summary>
        /// Holds the rows currently bound to the grid. The constructor and each RefreshGrid call
        /// replace it.
        /// </summary>
        private List<TelefoneEntity> list { get; set; }
        /// <summary>
        /// Created once in the constructor and reused by RefreshGrid, which needs it to be set.
        /// </summary>
        private YodaRepository<TelefoneEntity> telefone_repository;

        void EventGerarOnClick(object Sender, EventArgs e)
        {
            ParserTo();
        }

        private bool Validacao()
        {
            return true;
        }

        /// <summary>
        /// Clearing DataSource before assigning list makes the grid rebind even when list is the
        /// instance it already shows.
        /// </summary>
        public void AtualizaGridMethod()
        {
            grid_resumo.DataSource = null;
            grid_resumo.DataSource = list;
            grid_resumo.Refresh();
        }

        /// <summary>
        /// Reloads the rows for pessoa, matching id_pessoafisica when EhPessoafisica is true and
        /// id_pessoa otherwise. The rebind happens inside the grid's UpdateUI call.
        /// </summary>
        public void RefreshGrid(Guid pessoa, bool EhPessoafisica = false)
        {
            grid_resumo.UpdateUI(() =>
            {
                grid_resumo.DataSource = null;
                if (EhPessoafisica)
                {
                    list = telefone_repository.RetriveAll(x => x.id_pessoafisica == pessoa);
                }
                else
                {
                    list = telefone_repository.RetriveAll(x => x.id_pessoa == pessoa);
                }
                grid_resumo.DataSource = list;
                grid_resumo.Refresh();
            });
        }

        public GridControl getGridTelefone()
        {
            return grid_resumo;
        }



        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the grid before loading data, with columns edited on click and the new-item row
        /// at the top. The pessoa and EhPessoafisica arguments choose the filter the same way as in
        /// RefreshGrid.
        /// </summary>
        public TelefoneBrowserManual(Guid pessoa, bool EhPessoafisica = false)
        {
            grid_resumo = GridControl().Create("Documentos Gerados", DockStyle.Fill);
            grid_resumo.UseEmbeddedNavigator = true;
            view_resumo = GridView().Create(grid_resumo);
            view_resumo.OptionsView.NewItemRowPosition = NewItemRowPosition.Top;
            view_resumo.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.Click;

            ddd = GridView().CreateColumn(view_resumo, "DDD", nameof(TelefoneEntity.ddd));
            ddd.Visible = true;
            ddd.OptionsColumn.AllowEdit = true;
            telefone = GridView().CreateColumn(view_resumo, "Telefone", nameof(TelefoneEntity.telefone));
            telefone.Visible = true;
            telefone.OptionsColumn.AllowEdit = true;

            view_resumo.ShowEditor();
            telefone_repository = new YodaRepository<TelefoneEntity>(true);

            if (EhPessoafisica)
            {
                list = telefone_repository.RetriveAll(x => x.id_pessoafisica == pessoa);
            }
            else
            {
                list = telefone_repository.RetriveAll(x => x.id_pessoa == pessoa);
            }

            myDelegate = new AtualizaGrid(AtualizaGridMethod);

            // When the constructor runs off the grid's thread, binding goes through Invoke with
            // the delegate. Otherwise the same null-then-list binding runs directly.
            if (grid_resumo.InvokeRequired)
            {
                grid_resumo.Invoke(myDelegate);
            }
            else
            {
                grid_resumo.DataSource = null;
                grid_resumo.DataSource = list;
                grid_resumo.Refresh();
            }
        }

        /// <summary>
        /// Adds three rows to LayoutViewEdit, puts grid_resumo in the current row, then builds and
        /// returns the layout. LayoutViewEdit must be assigned before this is called.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(3);

            LayoutViewEdit
                .GetRow()
                .NewItem(grid_resumo, 1, 12, 1, true)
                .BackToRow()
                .BackToLayoutControl()
                .Build();

            return LayoutViewEdit;

        }

        void ParserTo()
        {
        }


        /// <summary>
        /// Disposes components only when called from Dispose rather than a finalizer, then lets
        /// Form release its own resources.
        /// </summary>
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
            // 
            // TelefoneBrowserManual
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(768, 253);
            this.Name = "TelefoneBrowserManual";
            this.ShowIcon = false;
            this.Text = "Telefone";
            this.ResumeLayout(false);

        }
    }


}
