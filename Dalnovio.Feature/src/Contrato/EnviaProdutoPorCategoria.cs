/*
 * Runs a fixed-size dialog where the user picks a contract item, then a product limited to that
 * item's product category, plus a quantity and a date, and submits them through
 * ContratoController.CriaItensContrato. The constructor only applies the designer settings. The
 * Load handler creates the layout designer, the editors and the lookups, lays them out and adds
 * the result to the form, so no editor exists before the form loads. Choosing an item fills the
 * unit text and re-filters the product lookup by that item's category, and the item lookup itself
 * is filtered by the contrato property.
 */
using System;
using System.Windows.Forms;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraGrid.Columns;
using System.Windows;
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Produto;

namespace Dalnovio.Feature.Contrato
{
    public class EnviaProdutoPorCategoria : System.Windows.Forms.Form
    {
        /// <summary>
        /// Created in the Load handler before CreateComponents; GetLayout fills it and Load adds
        /// its Layout control to the form.
        /// </summary>
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private DevExpress.XtraEditors.SimpleButton btn_envia{ get; set; }
        private DevExpress.XtraEditors.SimpleButton btn_cancela { get; set; }
        private DevExpress.XtraEditors.TextEdit te_categoria { get; set; }
        private DevExpress.XtraEditors.TextEdit te_unidade { get; set; }
        private TextEdit te_nota { get; set; }
        private DevExpress.XtraEditors.SearchLookUpEdit le_produto { get; set; }
        private DevExpress.XtraEditors.SearchLookUpEdit le_item { get; set; }
        private DevExpress.XtraEditors.TextEdit te_produto { get; set; }
        private DevExpress.XtraEditors.CalcEdit ce_quantidade { get; set; }
        private DevExpress.XtraEditors.DateEdit de_envio { get; set; }
        private ProdutoViewLookup ProdutoLookup { get; set; }
        private DocumentoItemViewLookup ItemLookup { get; set; }
        public string unidade_medida { get; set; }
        public string categoria_produto { get; set; }
        public Guid categoria { get; set; }
        public Guid unidade { get; set;}
        /// <summary>
        /// Filters the item lookup; the constraint delegate reads this property each time it is
        /// invoked, not the value held when the lookups were built.
        /// </summary>
        public Guid contrato { get; set; }
        public Guid pedido { get; set; }
        public Guid documentoitem { get; set; }
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public EnviaProdutoPorCategoria()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the editors and both lookups; it must run after LayoutViewEdit exists and before
        /// GetLayout places these controls. The product lookup shows its selection in te_produto,
        /// while the item lookup is given no companion text editor.
        /// </summary>
        private void CreateComponents()
        {
            le_produto = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            le_item = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            te_produto = LayoutControlComponentDesigner.TextEdit().Create();
            te_categoria = LayoutControlComponentDesigner.TextEdit().Create();
            te_unidade = LayoutControlComponentDesigner.TextEdit().Create();
            te_nota = LayoutControlComponentDesigner.TextEdit().Create();
            ce_quantidade = LayoutControlComponentDesigner.CalcEdit().Create();
            de_envio = LayoutControlComponentDesigner.DateEdit().Create();
            btn_envia = LayoutControlComponentDesigner.Button().CreateSimpleButton("Enviar",null);
            btn_envia.Click += new EventHandler(EventEnviaOnChange);
            btn_cancela = LayoutControlComponentDesigner.Button().CreateSimpleButton("Cancelar",null);
            ProdutoLookup = new ProdutoViewLookup(new YodaViewEdit<ProdutoEntity>(), le_produto, te_produto);
            ItemLookup = new DocumentoItemViewLookup(new YodaViewEdit<ContratoProdutoEntity>(), le_item, null);
            // The anonymous delegate captures this form, so the contract filter follows later
            // assignments to contrato instead of fixing the value it has now.
            ItemLookup.PushConstraint("contrato", delegate { return contrato; },true);
            // The constraint is pushed before Init, the same order EventItemOnChanged uses, so the
            // filter is in place when the lookup initialises; the change handler is registered
            // afterwards.
            ItemLookup.Init();
            ItemLookup.RegisterEventOnChanged(EventItemOnChanged);
            
        }

        /// <summary>
        /// Runs when the selected contract item changes: shows the item's unit description and
        /// rebuilds the product lookup so it lists only products of that item's category. Clearing
        /// first keeps the constraint from an earlier selection from adding to the new one, and
        /// Init comes last so the new constraint applies.
        /// </summary>
        private void EventItemOnChanged(ContratoProdutoEntity a_entity)
        {
            te_unidade.Text = a_entity.object_unidade_descricao;
            ProdutoLookup.ClearConstraints();
            // The delegate captures a_entity, so the product filter stays tied to this item until
            // the next change replaces it.
            ProdutoLookup.PushConstraint("categoriadeproduto", delegate { return a_entity.object_categoriaproduto; }, true);
            ProdutoLookup.Init();
        }

        /// <summary>
        /// Lays out four rows, matching AddRows(4): item lookup and unit, product lookup with its
        /// text editor, quantity and date, then the send button with an empty caption. It returns
        /// the designer it filled, but Load reads LayoutViewEdit directly.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(4);
            LayoutViewEdit.GetRow()
                .NewItem(le_item, 1, 8,1,true)
                .SetItemText("Item",true, false)
                .BackToRow()
                .NewItem(te_unidade, 9, 4, 1,true)
                .SetItemText("Unidade de Medida", true, false)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(le_produto, 1, 4, 1,true)
                .SetItemText("Produto", true, false)
                .BackToRow()
                .NewItem(te_produto, 5, 8 ,1,true)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(ce_quantidade, 1, 4,1, true)
                .SetItemText("Quantidade", true, false)
                .BackToRow()
                .NewItem(de_envio, 5, 4,1,true)
                .SetItemText("Data",true,false)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(btn_envia, 1, 4,1,true)
                .SetItemText("", false)
                .BackToRow()
                .BackToLayoutControl()
                .Build();

            return LayoutViewEdit;
        }

        /// <summary>
        /// Checks the product and quantity, asks CriaItensContrato to create the contract items,
        /// and closes the dialog only when the result code is exactly "OK". Any other code shows
        /// the returned Mensagem and leaves the form open.
        /// </summary>
        public void EventEnviaOnChange(Object sender, EventArgs e)
        {
            var controller = new ContratoController();
            try
            {
                ItemContratoPorCategoriaAPI itemContrato = new ItemContratoPorCategoriaAPI();                
                ProdutoEntity produto = (ProdutoEntity)ProdutoLookup.GetCurrent();
                ContratoProdutoEntity documentoitem = (ContratoProdutoEntity)ItemLookup.GetCurrent();
                // Only a missing product or a quantity of exactly zero is rejected. For example,
                // quantity 0 with a product chosen shows the alert and returns without calling the
                // controller.
                if (produto == null || ce_quantidade.Value == 0)
                {
                    GUI.AlertMessage("Informe o produto e a quantidade!");
                    return;
                }
                APIResultSet resultUpdateItem = controller.CriaItensContrato(itemContrato);
                if (resultUpdateItem.Codigo != "OK")
                    GUI.ErrorMessage("Ocorreu um erro ao gerar os itens de contrato!" + Environment.NewLine + resultUpdateItem.Mensagem);
                else
                    this.Close();
            }
            catch (Exception ex)
            {
                // Exceptions from the lookups or the controller end up here; their message is
                // shown and the form stays open.
                GUI.ErrorMessage("Ocorreu um erro ao gerar os itens de contrato!" + Environment.NewLine + ex.Message);
            }
            
        }

        /// <summary>
        /// The order matters: the designer must exist before CreateComponents wires the lookups and
        /// before GetLayout adds rows, and its Layout is added to Controls only once it is built.
        /// </summary>
        private void EnviaProdutoPorCategoria_Load(object sender, EventArgs e)
        {
            LayoutViewEdit = new TableLayoutControlDesigner(0, true);
            CreateComponents();
            GetLayout();
            this.Controls.Add(LayoutViewEdit.Layout);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless designer code assigns it, so the check skips disposing
            // it, while base.Dispose runs in every case.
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
            // EnviaProdutoPorCategoria
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(875, 359);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EnviaProdutoPorCategoria";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Envio de Produtos";
            this.Load += new System.EventHandler(this.EnviaProdutoPorCategoria_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
