/*
 * Lists proposal contract items that can still be added to an assembly item, each checked by
 * default. On Adicionar it passes the checked entities to
 * NegocioPropostaItemContratoController.inserirItensNaMontagem. The constructor builds the tree
 * columns first, then loads rows in CarregarItens, which picks its source by contract, document
 * and whether the deal is an addendum. CarregarItens throws when nothing is found, so the
 * constructor itself can throw. Each node keeps its entity in Tag, with item_montagem set to the
 * target id, and ItensSelecionados reads these entities back.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Dalnovio.Feature.Negocio
{
    public class PedidoItemMontagemPropostaItemContratoAdicionar : Form
    {
        /// <summary>
        /// These are the field names that bind tree columns to node values. CarregarItens passes
        /// each row's values in the same order as the columns are created in CreateTreeList.
        /// </summary>
        private const string columnSelecionado = "selecionado";
        private const string columnItem = "item_da_montagem";
        private const string columnCodigo = "codigo";
        private const string columnNumeroSerie = "numero_serie";
        private const string columnpropostaitemcontrato = "propostaitemcontrato";
        private const string columnitem_montagem = "item_montagem";
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private SimpleButton btn_adicionar { get; set; }
        private TreeList tl_propostasitenscontratos { get; set; }
        /// <summary>
        /// Assigned only in CarregarItens, and only when the assembly item is found.
        /// </summary>
        private YodaRepository<NegocioPropostaItemContratoEntity> PropostaItemRepository { get; set; }

        private System.ComponentModel.IContainer components = null;

        public PedidoItemMontagemPropostaItemContratoAdicionar(Guid a_item_montagem)
        {
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.LayoutViewEdit = new TableLayoutControlDesigner(0, true);

            // The tree must exist before CarregarItens fills it, and the button must exist before
            // GetLayout places both.
            this.CreateTreeList();
            // Throws when no items are available, which aborts construction of the form.
            this.CarregarItens(a_item_montagem);
            this.btn_adicionar = LayoutControlComponentDesigner
                .Button()
                .CreateSimpleButton("Adicionar", new EventHandler(this.OnAdicionarClick));

            this.GetLayout();
            InitializeComponent();
            // The layout control is added only after GetLayout has built it.
            this.Controls.Add(this.LayoutViewEdit.Layout);
            InitializeComponent();
            // Set after InitializeComponent, which clears Text to an empty string.
            this.Text = "Selecione os itens da montagem";
        }

        /// <summary>
        /// Cria a treelist
        /// </summary>
        private void CreateTreeList()
        {
            this.tl_propostasitenscontratos =
                            LayoutControlComponentDesigner
                            .TreeList()
                            .Create();
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_propostasitenscontratos, "  ", PedidoItemMontagemPropostaItemContratoAdicionar.columnSelecionado, true);
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_propostasitenscontratos, "Item", PedidoItemMontagemPropostaItemContratoAdicionar.columnItem, true);
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_propostasitenscontratos, "Código", PedidoItemMontagemPropostaItemContratoAdicionar.columnCodigo, true);
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_propostasitenscontratos, "Número de Série", PedidoItemMontagemPropostaItemContratoAdicionar.columnNumeroSerie, true);
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_propostasitenscontratos, "PropostaItemContrato", PedidoItemMontagemPropostaItemContratoAdicionar.columnpropostaitemcontrato, false);
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_propostasitenscontratos, PedidoItemMontagemPropostaItemContratoAdicionar.columnitem_montagem, PedidoItemMontagemPropostaItemContratoAdicionar.columnitem_montagem, false);

            // Only the selection column gets a check editor with editing and focus allowed. The
            // item, code and serial columns get text editors.
            TreeListColumn columnSelecionado = this.tl_propostasitenscontratos.Columns.Where(x => x.FieldName == PedidoItemMontagemPropostaItemContratoAdicionar.columnSelecionado).First();
            columnSelecionado.ColumnEdit = LayoutControlComponentDesigner.Repository().NewCheckEdit_v2();
            columnSelecionado.OptionsColumn.AllowEdit = true;
            columnSelecionado.OptionsColumn.AllowFocus = true;
            columnSelecionado.OptionsColumn.AllowSize = true;
            TreeListColumn columnItem = this.tl_propostasitenscontratos.Columns.Where(x => x.FieldName == PedidoItemMontagemPropostaItemContratoAdicionar.columnItem).First();
            columnItem.ColumnEdit =  LayoutControlComponentDesigner.Repository().NewTextEdit("");
            columnItem.OptionsColumn.AllowSize = true;
            this.tl_propostasitenscontratos.Columns.Where(col => new string[] { PedidoItemMontagemPropostaItemContratoAdicionar.columnNumeroSerie, columnCodigo }.ToList().Contains(col.FieldName)).ToList().ForEach(col =>
            {
                col.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit("");
                col.OptionsColumn.AllowSize = true;
            });
            // After best-fit sizing, the checkbox column is marked FixedWidth so it keeps its
            // fitted width.
            this.tl_propostasitenscontratos.BestFitColumns();
            TreeListColumn columncolumnSelecionado = this.tl_propostasitenscontratos.Columns.Where(x => x.FieldName == PedidoItemMontagemPropostaItemContratoAdicionar.columnSelecionado).First();
            columncolumnSelecionado.OptionsColumn.FixedWidth = true;
        }

        /// <summary>
        /// Cria o layout
        /// </summary>
        /// <returns></returns>
        public TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(3);
            this.LayoutViewEdit.GetRow().NewItem(this.btn_adicionar, 1, 3, 1, true).BackToRow()
            .BackToLayoutControl().GetRow().NewItem(this.tl_propostasitenscontratos, 1, true)
            .BackToRow()
            .BackToLayoutControl()
            .Build();
            return this.LayoutViewEdit;
        }

        /// <summary>
        /// Evento utilizado ao clicar no botão adicionar
        /// É onde o controller add os itens na montagem
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAdicionarClick(object sender, EventArgs e)
        {
            // Commits a checkbox still in edit, so the user's last click counts in
            // ItensSelecionados.
            this.tl_propostasitenscontratos.PostEditor();
            using (NegocioPropostaItemContratoController propostaItemController = new NegocioPropostaItemContratoController())
            {
                try
                {
                    // An empty selection is still passed to the controller.
                    List<NegocioPropostaItemContratoEntity> itensSelecionados = this.ItensSelecionados();
                    propostaItemController.inserirItensNaMontagem(itensSelecionados);
                }
                catch (Exception ex)
                {
                    // Errors are only shown as an alert, and the form closes either way.
                    GUI.AlertMessage(ex.Message);
                }

            }
            this.Close();
           
        }
        /// <summary>
        /// Retorna a lista dos itens selecionados na tree
        /// </summary>
        /// <returns></returns>
        private List<NegocioPropostaItemContratoEntity> ItensSelecionados()
        {
            List<NegocioPropostaItemContratoEntity> itensFiltrados = new List<NegocioPropostaItemContratoEntity>();
            NegocioPropostaItemContratoEntity value;
            // Walks only top-level nodes, in tree order. Example: rows A, B and C with B unchecked
            // give the list [A, C]. Every node was added with a bool in this column, which the
            // cast relies on.
            foreach (TreeListNode node in this.tl_propostasitenscontratos.Nodes.Where(x => (bool)x.GetValue(PedidoItemMontagemPropostaItemContratoAdicionar.columnSelecionado) == true))
            {
                // Tag holds the entity loaded in CarregarItens, with its item_montagem already set
                // to the target assembly item.
                value = (NegocioPropostaItemContratoEntity)node.Tag;
                itensFiltrados.Add(value);
            }
            return itensFiltrados;
        }

        /// <summary>
        /// Carrega a treelist
        /// </summary>
        private void CarregarItens(Guid a_item_montagem)
        {
            // Both start as Guid.Empty so the final check can tell that the assembly item was not
            // found.
            Guid contrato = Guid.Empty;
            Guid documento = Guid.Empty;
            List<NegocioPropostaItemContratoEntity> itensFiltrados;
            int Itens = 0;
            bool aditivo = false;
            // When this returns null, Itens stays 0 and the method throws at the end.
            PedidoItemMontagemEntity pedidoItemMontagemEntity = new PedidoItemMontagemController().RetrieveById(a_item_montagem);
            if (pedidoItemMontagemEntity != null)
            {
                contrato = pedidoItemMontagemEntity.contrato ?? Guid.Empty;
                documento = pedidoItemMontagemEntity.documento;
                PropostaItemRepository = new YodaRepository<NegocioPropostaItemContratoEntity>(a_view: false);
                // Ids of proposal items already linked to this assembly item; they are used to
                // hide those items below.
                List<Guid> itensAdicionados = new YodaRepository<PedidoItemMontagemPropostaItemContratoEntity>(a_view: false).RetriveAll(x => x.id_item_montagem == a_item_montagem).Select(x => x.id_propostaitemcontrato).ToList();

                NegocioEntity negocioEntityResult = new NegocioController().RetrieveById(documento);
                // When the deal is not found, aditivo stays false.
                if (negocioEntityResult != null)
                {
                    aditivo = negocioEntityResult.aditivo;
                }

                // An addendum with both a contract and a document lists every item of the
                // document, without hiding items that are already linked. Otherwise the contract
                // takes priority over the document. Example: contract set, items A, B and C, with
                // A already linked, shows B and C.
                if (contrato != Guid.Empty && documento != Guid.Empty && aditivo)
                {
                    itensFiltrados = new NegocioPropostaItemContratoController().RetriveAll(x => x.documento == documento, null);
                }
                else if (contrato != Guid.Empty)
                {
                    // When nothing is linked yet, the controller result is used directly and no
                    // filter is needed.
                    if (itensAdicionados.Count != 0)
                    {
                        itensFiltrados = this.PropostaItemRepository.RetriveAll(x => x.contrato == contrato, null).Where(propItem => !itensAdicionados.Contains(propItem.propostaitemcontrato)).ToList();
                    }
                    else
                    {
                        itensFiltrados = new NegocioPropostaItemContratoController().RetriveAll(x => x.contrato == contrato, null);
                    }

                }
                else
                {
                    if (itensAdicionados.Count != 0)
                    {
                        itensFiltrados = this.PropostaItemRepository.RetriveAll(x => x.documento == documento, null).Where(propItem => !itensAdicionados.Contains(propItem.propostaitemcontrato)).ToList();
                    }
                    else
                    {
                        itensFiltrados = new NegocioPropostaItemContratoController().RetriveAll(x => x.documento == documento, null);
                    }
                 
                }

                if ((itensFiltrados) != null)
                {
                    this.tl_propostasitenscontratos.ClearNodes();
                    foreach (var item in itensFiltrados)
                    {
                        // The target id is stamped on each entity so that inserirItensNaMontagem
                        // knows which assembly item receives it.
                        item.item_montagem = a_item_montagem;
                        // The leading true makes each row start checked. The remaining values
                        // follow the column order of CreateTreeList.
                        TreeListNode node = this.tl_propostasitenscontratos.Nodes.Add(
                            new object[] { true,
                            item.item,
                            item.equipamento,
                            item.numero_serie,
                            item.propostaitemcontrato ,
                            item.item_montagem }
                            );
                        // The node just added is the last one, so Tag attaches the entity to its
                        // own row.
                        this.tl_propostasitenscontratos.Nodes[this.tl_propostasitenscontratos.Nodes.Count - 1].Tag = item;
                    }
                    Itens = itensFiltrados.Count;
                    this.tl_propostasitenscontratos.RefreshDataSource();
                }
            }
            // Example: an item found with a document but no items left after filtering gives Itens
            // 0, so the method throws. An item with both ids empty also throws, even when rows
            // were loaded.
            if (Itens <= 0 || (contrato == Guid.Empty && documento == Guid.Empty))
            {
                throw new Exception("Não foram encontrados itens disponíveis para adicionar à montagem.");
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Sets a client size of 908x401 and an empty title, which the constructor replaces
        /// afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(908, 401);
          
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "PedidoItemMontagemPropostaItemContratoAdicionar";
            this.ShowIcon = false;
            this.Text = "";
            this.ResumeLayout(false);

        }
    }

}
