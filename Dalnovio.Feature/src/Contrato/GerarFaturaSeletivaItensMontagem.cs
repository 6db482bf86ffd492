/*
 * Shows, in a Windows Forms dialog, the assembly items of one document that are not yet invoiced,
 * lets the user tick which ones to bill, and sends the ticked item ids to a controller that
 * generates either an invoice or an RPS/DPS. The constructor builds the button, radio group and
 * tree list, loads rows through a repository query filtered by the document id, and lays the
 * controls out. Right-clicking the checkbox column offers mark-all and unmark-all. On "Gerar" the
 * pending edit is committed, at least one ticked row is required, ids are read from a hidden
 * column, the chosen controller call runs, a message is shown and the form closes.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using Dalnovio.API;
using Dalnovio.Feature.Negocio;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static Dalnovio.Common.Utils.GUI;

namespace Dalnovio.Feature.Contrato
{
    public class GerarFaturaSeletivaItensMontagem : Form
    {
        // nome atual dos campos para visualizar o número da montagem / e o número do item de montagem que esta sendo faturado
        private const string columnSelecionado = "selecionado";
        /// <summary>
        /// These field names tie each tree list column to its cell values and are used again to
        /// read the values back when the button is clicked.
        /// </summary>
        private const string columnNumero = "numero";
        private const string columnItemMontagem = "itemmontagem";
        private const string columnItemFaturamento = "itemfaturamento";
        private const string columnIDItemMontagem = "iditemmontagem";
        private const string columnValor = "valor";

        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private TreeList tl_itemMontagem { get; set; }
        private SimpleButton btn_aplicar { get; set; }
        private RadioGroup rgb { get; set; }
        private RadioGroupItem btn_rps { get; set; }
        private RadioGroupItem btn_fatura { get; set; }

        
        /// <summary>
        /// Built fresh on each click as the request object: it carries the document id and the list
        /// of item ids to bill.
        /// </summary>
        private PedidoItemMontagemEntity ItemMontagem { get; set; }
        private PedidoItemMontagemController ControllerItemMontagem { get; set; }
        private YodaController<PedidoItemMontagemEntity> ItemMontagemController { get; set; }
        /// <summary>
        /// Comes from the caller; it filters the item query and is copied into the billing request.
        /// </summary>
        private Guid documento { get; set; }

        public GerarFaturaSeletivaItensMontagem(Guid a_documento)
        {
            this.documento = a_documento;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new System.Drawing.Size(700, 359);

            this.LayoutViewEdit = new TableLayoutControlDesigner();

            this.btn_aplicar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Gerar", OnAplicarClick);

            this.rgb = LayoutControlComponentDesigner.RadioGroup().Create(2);
            this.btn_rps = LayoutControlComponentDesigner.RadioGroupItem().Create("RPS/DPS");
            this.btn_fatura = LayoutControlComponentDesigner.RadioGroupItem().Create("Fatura");
            // RPS/DPS is added first and Fatura second, so the index test in OnAplicarClick, where
            // 1 means invoice, depends on this order.
            LayoutControlComponentDesigner.RadioGroup().AddControl(rgb, btn_rps);
            LayoutControlComponentDesigner.RadioGroup().AddControl(rgb, btn_fatura);

            // CreateTreeList must run before GetLayout, because GetLayout places tl_itemMontagem
            // in the layout.
            CreateTreeList();
            GetLayout();

            Text = "Faturar Montagem/Desmontagem";
            Controls.Add(LayoutViewEdit.Layout);
            // Set after the items exist, so the dialog opens with Fatura selected.
            rgb.SelectedIndex = 1;
        }

        private void CreateTreeList()
        {
            tl_itemMontagem = LayoutControlComponentDesigner.TreeList().Create();
            tl_itemMontagem.MouseDown += TreeListMouseDown;

            // Column creation order decides which value of the object array in FillTreelist lands
            // in which column; the last column is hidden and holds the item Guid read back in
            // OnAplicarClick.
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_itemMontagem, "...", columnSelecionado, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_itemMontagem, "Montagem", columnNumero, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_itemMontagem, "Cód. Item Faturamento", columnItemFaturamento, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_itemMontagem, "Desc. Item Faturamento", columnItemMontagem, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_itemMontagem, "Valor", columnValor, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_itemMontagem, "", columnIDItemMontagem, false);

            // First() throws if no column has this field name, so each lookup relies on the
            // columns created just above.
            var column = tl_itemMontagem.Columns.Where(x => x.FieldName == columnSelecionado).First();
            column.ColumnEdit = LayoutControlComponentDesigner.Repository().NewCheckEdit_v2();
            column.OptionsColumn.AllowEdit = true;
            column.OptionsColumn.AllowFocus = true; ;
            column.OptionsColumn.AllowSize = false;
            column.OptionsColumn.FixedWidth = true;
            column.MinWidth = 5;
            column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;

            column = tl_itemMontagem.Columns.Where(x => x.FieldName == columnNumero).First();
            column.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit("");
            column.OptionsColumn.AllowSize = true;

            column = tl_itemMontagem.Columns.Where(x => x.FieldName == columnItemFaturamento).First();
            column.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit("");
            column.OptionsColumn.AllowSize = true;

            column = tl_itemMontagem.Columns.Where(x => x.FieldName == columnItemMontagem).First();
            column.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit("");
            column.OptionsColumn.AllowSize = true;

             // Rows are loaded here so that BestFitColumns can size the columns to real content.
             FillTreelist();
             tl_itemMontagem.BestFitColumns();
        }

        private void FillTreelist()
        {
            // Clearing first keeps a repeated fill from duplicating rows.
            tl_itemMontagem.ClearNodes();
            ItemMontagemController = new YodaController<PedidoItemMontagemEntity>();
            // Only items of this document whose faturado flag is false are offered for billing.
            var itensmontagem = ItemMontagemController.GetRepository().RetriveAll(x => x.documento == documento && x.faturado == false); 

            foreach (var itemmontagem in itensmontagem)
            {
                // Every row starts ticked; for example, a document with three open items opens
                // with all three marked and can be billed at once.
                tl_itemMontagem.Nodes.Add(new Object[] { true, itemmontagem.numero, itemmontagem.ItemFaturamento.servico, itemmontagem.descricao, itemmontagem.valor_unitario, itemmontagem.item_montagem});
                // The loaded entity is kept on the node's Tag next to its displayed values.
                tl_itemMontagem.Nodes[tl_itemMontagem.Nodes.Count - 1].Tag = itemmontagem;
            }
        }

        private void TreeListMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // The menu opens only when the focused column is the first visible one, the
                // checkbox column.
                if (tl_itemMontagem.FocusedColumn.VisibleIndex == 0)
                {
                    ContextMenu X = new ContextMenu();

                    MenuItem mi1 = new MenuItem("Marcar Todos");
                    mi1.Click += ToggleAllItem_Click;

                    MenuItem mi2 = new MenuItem("Desmarcar Todos");
                    mi2.Click += ToggleOffAllItem_Click;

                    X.MenuItems.Add(mi1);
                    X.MenuItems.Add(mi2);

                    X.Show(tl_itemMontagem, e.Location);
                }
            }
        }

        private void ToggleAllItem_Click(object sender, EventArgs e)
        {
            var valor = true;

            // Walks the root nodes only, which are all the rows FillTreelist adds, and writes true
            // into the checkbox column.
            for (int i = 0; i < tl_itemMontagem.Nodes.Count; i++)
            {
                if (!tl_itemMontagem.Nodes[i].GetValue(tl_itemMontagem.Columns[0]).Equals("true"))
                {
                    tl_itemMontagem.Nodes[i].SetValue(tl_itemMontagem.Columns[0], valor);
                }
            }
        }

        private void ToggleOffAllItem_Click(object sender, EventArgs e)
        {
            var valor = false;

            // Same walk as ToggleAllItem_Click, writing false into the checkbox column.
            for (int i = 0; i < tl_itemMontagem.Nodes.Count; i++)
            {
                if (!tl_itemMontagem.Nodes[i].GetValue(tl_itemMontagem.Columns[0]).Equals("false"))
                {
                    tl_itemMontagem.Nodes[i].SetValue(tl_itemMontagem.Columns[0], valor);
                }
            }
        }

        private void OnAplicarClick(object sender, EventArgs e)
        {
            // Commits the checkbox currently in edit, so a tick the user just changed is counted
            // by the validation and the id collection below.
            tl_itemMontagem.PostEditor();            

            // With no ticked row the method stops here, leaving the dialog open so the user can
            // correct the selection.
            if (!ValidacaoAplicacao()) return;

            ItemMontagem = new PedidoItemMontagemEntity();            
            ItemMontagem.documento = documento;
            ItemMontagem.itensmontagemfaturar = new List<Guid>();
            
            tl_itemMontagem.Nodes.ToList().ForEach(node =>
            {
                // A row contributes its id only if it is visible and ticked; the casts rely on
                // FillTreelist storing a bool in the first column and a Guid in the hidden one.
                if ((node.Visible) && ((bool)node.GetValue(columnSelecionado)))
                    ItemMontagem.itensmontagemfaturar.Add((Guid)node.GetValue(columnIDItemMontagem));
            });

            ControllerItemMontagem = new PedidoItemMontagemController();
            APIResultSet resultSet = new APIResultSet();
            // Index 1 is Fatura and runs GerarFatura; any other index, including RPS/DPS at 0,
            // runs GerarRPS.
            if (rgb.SelectedIndex == 1)
            {
                resultSet = ControllerItemMontagem.GerarFatura(ItemMontagem);
            }
            else
            {
                resultSet = ControllerItemMontagem.GerarRPS(ItemMontagem);
            }

            // The failure text appends the controller's Mensagem so the user sees why generation
            // failed.
            if (resultSet.HasError())
                ErrorMessage("Não foi possível gerar a fatura. Mensagem original: " + resultSet.Mensagem);
            else
                InfoMessage("Geração da fatura realizada com sucesso.");
            // The dialog closes after success or failure alike, so billing again means opening it
            // again.
            this.Close();
        }

        private Boolean ValidacaoAplicacao()
        {
            // Counts ticked root nodes; with zero ticked the user gets an error and the method
            // returns false.
            var contIdsMarcados = tl_itemMontagem.Nodes.Where(x => (bool)x.GetValue(columnSelecionado)).Count();
            if (contIdsMarcados == 0)
            {
                ErrorMessage("Nenhum item selecionado!");
                return false;
            }
            else
                return true;
        }

        public TableLayoutControlDesigner GetLayout()
        {
            // The first row built below holds the Gerar button beside the radio group, and the
            // second holds the tree list.
            LayoutViewEdit.AddRows(3);

            LayoutViewEdit.GetRow()
                .NewItem(this.btn_aplicar, 1, 3, 1, true)
                .BackToRow()
                .NewItem(this.rgb, 4, 4, 1, true)
                .BackToRow()               
                .BackToLayoutControl()

            .GetRow()
                .NewItem(this.tl_itemMontagem, 1, true)
                .BackToRow()
                .BackToLayoutControl()

            .Build();

            return LayoutViewEdit;
        }

        private void ParserTo()
        {
            
        }


        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GerarFaturaSeletivaItensMontagem
            // 
            this.ClientSize = new System.Drawing.Size(282, 253);
            this.Name = "GerarFaturaSeletivaItensMontagem";
            this.ShowIcon = false;
            this.ResumeLayout(false);

        }
    }
}
