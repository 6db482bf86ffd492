/*
 * Windows form that collects items and starts an external label-printing program for them. The
 * user picks a code type, and OnchangeEntidade rebuilds the item lookup for that type.
 * AdicionarItem then appends each chosen item to list_ItemCodigoBarra, which the grid shows.
 * Printing checks that items and a layout are chosen, then launches the configured stock path with
 * one space-separated argument string. The form is the context for its lookups; of its explicit
 * IYodaViewEdit and IYodaView members, only GetContext does work and the rest throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.Relatorios;
using Dalnovio.Feature.Usuario;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.ImpressaoCodigoBarra
{
    public partial class ImpressaoCodigoBarras : Form, IYodaViewEdit
    {
        /// <summary>
        /// Lookup for the code type. Its EditValue is parsed as an int and cast to
        /// EntidadeCodigoBarra.
        /// </summary>
        EntidadeCodigoBarraViewLookup EntidadeCodigoBarraViewLookup { get; set; }
        private LayoutEtiquetaViewLookup LayoutEtiquetaViewLookup { get; set; }
        /// <summary>
        /// Item lookup for the current code type. It is null until OnchangeEntidade first runs and
        /// is replaced on each later type change.
        /// </summary>
        IYodaViewLookup viewEditGenerico { get; set; }
        /// <summary>
        /// Items queued for printing. This is the same list object bound as the grid's DataSource,
        /// so the grid shows changes only after RefreshData.
        /// </summary>
        List<ItemEntidadeCodigoBarraEntity> list_ItemCodigoBarra { get; set; }

        /// <summary>
        /// Written only by SetAsync and read only through IsAsynchronous.
        /// </summary>
        bool IsAsync { get; set; }

        /// <summary>
        /// Layout that GetLayout fills and the constructor adds to Controls last.
        /// </summary>
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        private DevExpress.XtraEditors.SearchLookUpEdit le_EntidadeCodigoBarra { get; set; }

        private DevExpress.XtraEditors.SearchLookUpEdit le_generico { get; set; }

        private DevExpress.XtraEditors.SimpleButton btn_imprimir { get; set; }

        private DevExpress.XtraEditors.SimpleButton btn_limpar { get; set; }

        /// <summary>
        /// Grid showing list_ItemCodigoBarra, with columns for the type, the code and a remove
        /// button.
        /// </summary>
        private DevExpress.XtraGrid.GridControl grid_resumo { get; set; }
        private DevExpress.XtraGrid.Views.Grid.GridView view_resumo { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn codigo { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn entidade { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn remover { get; set; }

        private DevExpress.XtraEditors.SearchLookUpEdit le_LayoutEtiqueta { get; set; }

        Observer IYodaViewEdit.Watcher => throw new NotSupportedException();

        private void EventImprimirOnClick(object Sender, EventArgs e)
        {
            ImprimirEtiqueta("");
        }

        /// <summary>
        /// The checks run in order: a null or empty list alerts first, then a missing layout. Only
        /// when both pass is the external process started.
        /// </summary>
        private void ImprimirEtiqueta(string a_volume = "")
        {
            if (list_ItemCodigoBarra == null || list_ItemCodigoBarra.Count == 0)
                GUI.AlertMessage("Não existem item selecionados para impressão.");
            else if (le_LayoutEtiqueta.EditValue == null)
                GUI.AlertMessage("O Layout para impressão não está selecionado.");
            else MiscelaniaProcess.CallProcess(GetPath(), GetParametro());
        }

        /// <summary>
        /// Gets the stock path from ConfiguracoesController, which is disposed before the path is
        /// returned.
        /// </summary>
        private string GetPath()
        {
            string path = String.Empty;

            using (ConfiguracoesController controller = new ConfiguracoesController())
            {
                path = controller.GetPathEstoque();
            }

            return path;
        }

        private string GetParametro()
        {
            string codigosdebarra = "";

            // The first code is added bare and each later code gets a leading comma, so codes 10
            // then 25 give 10,25.
            list_ItemCodigoBarra.ForEach(x =>
            {
                codigosdebarra += codigosdebarra == "" ? x.codigo : "," + x.codigo;
            });

            // Eight space-separated fields: the CodigoBarra module description, the session user
            // code, the decoded connection password, the database name, the joined codes, two
            // zeros, and the chosen layout's etiquetalayout. A value containing a space would
            // split into extra arguments. The layout cast relies on ImprimirEtiqueta having
            // checked the layout selection.
            return ModulosIntegracao.CodigoBarra.GetEnumDescription() + " "
                                    + SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Codigo + " "
                                    + MiscelaniaCriprografia.Descodificar(SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().Password) + " "
                                    + SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao.DataBase + " "
                                    + codigosdebarra + " 0 "
                                    + 0.ToString() + " "
                                    + ((LayoutEtiquetaEntity)LayoutEtiquetaViewLookup.GetCurrent()).etiquetalayout.ToString();
        }

        /// <summary>
        /// Every control is created first because GetLayout places them. The finished layout is
        /// added to Controls after InitializeComponent has set the form's size and title.
        /// </summary>
        public ImpressaoCodigoBarras()
        {
            LayoutViewEdit = new TableLayoutControlDesigner(0, true);
            StartPosition = FormStartPosition.CenterScreen;

            #region EntidadeCodigoBarra
            le_EntidadeCodigoBarra = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            if (IsAsynchronous()) SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContext(this, () => { return true; });
            EntidadeCodigoBarraViewLookup = new EntidadeCodigoBarraViewLookup(this, le_EntidadeCodigoBarra, null);
            // Subscribed before EditValue is set to 1 further down, so that assignment fires
            // OnchangeEntidade and builds the first item lookup.
            le_EntidadeCodigoBarra.Properties.EditValueChanged += new EventHandler(OnchangeEntidade);
            le_EntidadeCodigoBarra.UpdateUI(() =>
            {
                EntidadeCodigoBarraViewLookup.Init();
            });
            #endregion

            #region LookupGenerico

            le_LayoutEtiqueta = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            LayoutEtiquetaViewLookup = new LayoutEtiquetaViewLookup(this, le_LayoutEtiqueta, null);
            LayoutEtiquetaEntity layoutEtiquetaEntity = new LayoutEtiquetaEntity();
            // Limits the layout lookup to records whose finalidade is 2.
            LayoutEtiquetaViewLookup.PushConstraint("finalidade", () => { return 2; }, true);

            le_LayoutEtiqueta.UpdateUI(() =>
            {
                LayoutEtiquetaViewLookup.Init();
            });
            #endregion

            #region SearchLookupGenerico

            // Must exist before the grid binds it and before the initial code type is set.
            list_ItemCodigoBarra = new List<ItemEntidadeCodigoBarraEntity>();

            le_generico = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            // AdicionarItem clears this lookup after each pick, which raises this event again.
            // That second call returns at its null check.
            le_generico.Properties.EditValueChanged += AdicionarItem;
            #endregion

            #region ButtonImprimir

            btn_imprimir = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Select(), "Imprimir");
            btn_imprimir.Click += new EventHandler(EventImprimirOnClick);
            #endregion

            btn_limpar = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Clear(), "Limpar Itens");
            btn_limpar.Click += new EventHandler(LimparItens);

            #region GridView 

            grid_resumo = LayoutControlComponentDesigner.GridControl().Create("Picking", DockStyle.Fill);
            view_resumo = LayoutControlComponentDesigner.GridView().Create(grid_resumo);

            entidade = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Tipo de Código", "entidade");
            entidade.Visible = true;

            codigo = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Código", "codigo");
            codigo.Visible = true;

            // Column with a blank header that shows the remove button in every row. AllowEdit and
            // AllowFocus let the cell editor activate, so its button click is raised.
            remover = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, " ", "remover");
            remover.Visible = true;
            remover.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            remover.OptionsColumn.AllowEdit = true;
            remover.OptionsColumn.AllowFocus = true;

            #region Adicionar botao remover
            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();

            repositoryItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            repositoryItemButtonEdit.AutoHeight = false;
            repositoryItemButtonEdit.Name = "repositoryItemButtonEdit1";
            repositoryItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            // A new RepositoryItemButtonEdit has one default button, and it is turned into a glyph
            // showing the remove image.
            repositoryItemButtonEdit.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
            repositoryItemButtonEdit.Buttons[0].Image = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().RemoveButton();

            repositoryItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(RemoverItemCodigoBarra);

            remover.ColumnEdit = repositoryItemButtonEdit;
            #endregion

            // Binds the list object that the handlers change in place. Replacing the list would
            // leave the grid showing the old one.
            grid_resumo.DataSource = list_ItemCodigoBarra;
            view_resumo.RefreshData();
            view_resumo.GridControl.UpdateUI(() =>
            {
                view_resumo.BestFitColumns();
            });

            #endregion
            // Sets the initial code type and fires OnchangeEntidade. That handler needs
            // list_ItemCodigoBarra and le_generico, both created above. The list is still empty,
            // so no question is asked.
            le_EntidadeCodigoBarra.EditValue = 1;

            GetLayout();
            InitializeComponent();

            //Inserir Layout no Formulario
            Controls.Add(LayoutViewEdit.Layout);
        }

        /// <summary>
        /// Clears the list in place because the grid stays bound to this exact object.
        /// </summary>
        private void LimparItens(object sender, EventArgs e)
        {
            list_ItemCodigoBarra.Clear();
            view_resumo.RefreshData();
        }

        /// <summary>
        /// The user is asked about clearing only when items exist. The new lookup is built either
        /// way, so answering no keeps the old items, each labelled with its own type description.
        /// </summary>
        private void OnchangeEntidade(object sender, EventArgs e)
        {
            if (list_ItemCodigoBarra.Count > 0 && GUI.QuestionMessage("Você está mudando o Tipo de Código. Gostaria de limpar a listagem abaixo?"))
            {
                LimparItens(null, null);
            }

            viewEditGenerico = RetornaEditGenerico(ReturnTypeToGenerics());

            le_generico.UpdateUI(() =>
                viewEditGenerico.Init()
            );
        }

        /// <summary>
        /// Turns the lookup's EditValue text into the enum member with that number, so 1 gives the
        /// member whose value is 1. A null EditValue throws at ToString.
        /// </summary>
        private EntidadeCodigoBarra ReturnTypeToGenerics()
        {
            return (EntidadeCodigoBarra)int.Parse(le_EntidadeCodigoBarra.EditValue.ToString());
        }

        /// <summary>
        /// Each pick ends with the lookup set back to null, whether it was added or rejected.
        /// </summary>
        private void AdicionarItem(object sender, EventArgs e)
        {
            if (le_generico.EditValue == null) return;

            EntidadeCodigoBarra tipo = ReturnTypeToGenerics();

            // Duplicates are matched on code and type description together. Code 7 under two types
            // gives two rows, but code 7 twice under one type is rejected.
            if (list_ItemCodigoBarra.Exists(x => x.codigo == le_generico.EditValue.ToString() && x.entidade == tipo.GetEnumDescription()))
            {
                GUI.AlertMessage("Este item já está na listagem abaixo!");

                le_generico.UpdateUI(() =>
                    le_generico.EditValue = null
                );

                return;
            }

            list_ItemCodigoBarra.Add(new ItemEntidadeCodigoBarraEntity
            {
                codigo = le_generico.EditValue.ToString(),
                entidade = tipo.GetEnumDescription()
            });

            grid_resumo.UpdateUI(() => { view_resumo.RefreshData(); });

            // Clearing the lookup raises EditValueChanged again, which stops at the null check
            // above.
            le_generico.UpdateUI(() => le_generico.EditValue = null);



            view_resumo.BestFitColumns();
        }

        /// <summary>
        /// Reads the property named by the lookup's KeyMember from the current entity of
        /// viewEditGenerico and returns its text.
        /// </summary>
        private string ReturnCode()
        {
            return ((YodaEntity)viewEditGenerico.GetCurrent()).GetPropertyValue(le_generico.Properties.KeyMember).ToString();
        }

        /// <summary>
        /// Any value outside the three named cases gets BaseAtivoViewLookup, the same lookup as
        /// Equipamentos.
        /// </summary>
        private IYodaViewLookup RetornaEditGenerico(EntidadeCodigoBarra editValue)
        {
            switch (editValue)
            {
                case EntidadeCodigoBarra.Equipamentos: return new BaseAtivoViewLookup(this, le_generico, null);
                case EntidadeCodigoBarra.Usuarios: return new UsuarioViewLookup(this, le_generico, null);
                case EntidadeCodigoBarra.LocaisDeEstoque: return new LocalDeEstoqueViewLookup(this, le_generico, null);
                default: return new BaseAtivoViewLookup(this, le_generico, null);
            }
        }
        /// <summary>
        /// Works on the focused row, which the column's AllowFocus lets a button click set. When
        /// the row matches no list item, Remove leaves the list unchanged.
        /// </summary>
        private void RemoverItemCodigoBarra(object sender, EventArgs e)
        {
            // The focused row handle is resolved to its bound item through the view.
            var itemCodigoBarra = (ItemEntidadeCodigoBarraEntity)view_resumo.GetRow(view_resumo.FocusedRowHandle);

            list_ItemCodigoBarra.Remove(itemCodigoBarra);

            view_resumo.RefreshData();
        }

        /// <summary>
        /// Define o Layout da TelaViewEdit.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            // Five rows are reserved and four are filled: layout with print, type with item, the
            // grid, and the clear button. In the split rows the NewItem pairs 1,8 with 9,4 and 1,4
            // with 5,8 each total 12, like the grid's 1,12.
            LayoutViewEdit.AddRows(5);
            LayoutViewEdit
                .GetRow()
                .NewItem(le_LayoutEtiqueta, 1, 8, 1, true)
                .SetItemText("Layout", true)
                .BackToRow()
                .NewItem(btn_imprimir, 9, 4, 1, true)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(le_EntidadeCodigoBarra, 1, 4, 1, true)
                .SetItemText("Tipo de Código", true)
                .BackToRow()
                .NewItem(le_generico, 5, 8, 1, true)
                .SetItemText("Selecione o Item", true)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(grid_resumo, 1, 12, 1, false)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(btn_limpar, 7, 6, 1, false)
                .BackToRow()
                .BackToLayoutControl()
                .Build();
            return LayoutViewEdit;
        }

        void IYodaViewEdit.SetCurrent<Entity>(Entity a_entity)
        {
            throw new NotSupportedException();
        }

        void IYodaViewEdit.SetModal(bool a_modal)
        {
            throw new NotSupportedException();
        }

        void IYodaViewEdit.NotifyCurrent()
        {
            throw new NotSupportedException();
        }

        object IYodaViewEdit.GetContext()
        {
            return this;
        }

        IYodaLayoutView IYodaView.GetLayoutView()
        {
            throw new NotSupportedException();
        }

        void IYodaView.RegisterEvents()
        {
            throw new NotSupportedException();
        }

        void IYodaView.RegisterWorkers()
        {
            throw new NotSupportedException();
        }

        void IYodaView.Prepare()
        {
            throw new NotSupportedException();
        }

        void IYodaView.Init()
        {
            throw new NotSupportedException();
        }

        void IYodaView.Free()
        {
            throw new NotSupportedException();
        }

        string IYodaView.GetCaption()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Fixed at 800 unless a subclass overrides it.
        /// </summary>
        public virtual int GetHeight() { return 800; }

        public void SetAsync(bool asynchronous)
        {
            IsAsync = asynchronous;
        }

        public bool IsAsynchronous()
        {
            return IsAsync;
        }
    }
    /// <summary>
    /// Search lookup for code types, built over the fields codigo and descricao and given no text
    /// edit.
    /// </summary>
    public class EntidadeCodigoBarraViewLookup : YodaViewLookup<EntidadeCodigoBarraEntity>
    {
        public EntidadeCodigoBarraViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit) : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "descricao" })
        {
        }
    }
}
