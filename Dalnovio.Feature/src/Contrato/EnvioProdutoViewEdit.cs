/*
 * An edit form that records a product shipment against a contract item. CreateComponents builds
 * the editors and ConfigureLookups creates the item, stock-location and product lookups.
 * OnChangedCurrent and Bind use those lookup objects, so they must exist first. OnChangedCurrent
 * limits the item lookup to the contract of the shipment's document and hooks EventItemOnChanged.
 * That handler fills the quantity boxes and narrows the product lookup to the chosen item. Bind
 * ties editors and lookups to entity properties, the validator rejects missing values before
 * saving, and inserts and updates go to EnvioProdutoController.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;
using Dalnovio.Feature.Produto;

namespace Dalnovio.Feature.Contrato
{
    using Dalnovio.Common.Utils;
    using System;
    using System.Linq.Expressions;
    using System.Windows.Forms;

    public class EnvioProdutoViewEdit : YodaViewEdit<EnvioProdutoEntity>
    {
        /// <summary>
        /// Created in the constructor and used by both save requests registered in
        /// RegisterRequestsActions.
        /// </summary>
        private EnvioProdutoController Controller;

        private SimpleButton btn_envia { get; set; }

        private SimpleButton btn_cancela { get; set; }

        private TextEdit te_categoria { get; set; }
        private TextEdit te_unidade { get; set; }
        private TextEdit te_nota { get; set; }
        private SearchLookUpEdit le_produto { get; set; }
        private SearchLookUpEdit le_item { get; set; }
        private SearchLookUpEdit le_estoque { get; set; }
        private TextEdit te_produto { get; set; }
        private CalcEdit ce_quantidade { get; set; }
        private DateEdit de_envio { get; set; }

        public string unidade_medida { get; set; }

        public string categoria_produto { get; set; }

        public Guid categoria { get; set; }

        public Guid unidade { get; set; }

        public Guid contrato { get; set; }

        public Guid pedido { get; set; }

        public Guid documentoitem { get; set; }

        public TextEdit te_qtd_solicitada { get; set; }

        /// <summary>
        /// Filled by EventItemOnChanged from the selected contract item; Bind does not bind them.
        /// </summary>
        public TextEdit te_qtd_enviada { get; set; }

        public TextEdit te_qtd_faltante { get; set; }

        private ProdutoViewLookup ProdutoLookup { get; set; }

        private LocalDeEstoqueViewLookup LocalEstoqueLookup { get; set; }

        private DocumentoItemViewLookup ItemLookup { get; set; }

        public override void CreateComponents()
        {

            // te_produto is passed to ProdutoLookup below as the text box paired with the product
            // lookup.
            this.le_produto = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.le_item = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.le_estoque = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_produto = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_categoria = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_unidade = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_nota = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.ce_quantidade = LayoutControlComponentDesigner.CalcEdit().Create();
            this.de_envio = LayoutControlComponentDesigner.DateEdit().Create(true);

            this.te_qtd_solicitada = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_qtd_enviada = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_qtd_faltante = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.btn_cancela = LayoutControlComponentDesigner.Button().CreateSimpleButton("Cancelar", null);
            this.SetCloseAfterInsert();
        }

        public override void ConfigureLookups()
        {
            // ItemLookup gets no Init here; its contract constraint, Init and change handler are
            // applied in OnChangedCurrent once a shipment is current.
            this.ItemLookup = new DocumentoItemViewLookup(this, this.le_item, null);
            this.LocalEstoqueLookup = new LocalDeEstoqueViewLookup(this, this.le_estoque, null);
            this.LocalEstoqueLookup.Init();
            // A raw SQL subquery: the NOT IN condition on localdeestoque hides every stock
            // location already used as localdeestoque_id in financas.projetos.
            var query = "(select localdeestoque_id from financas.projetos where localdeestoque_id is not null )";
            this.LocalEstoqueLookup.PushCondition(new YodaExpConditionNotIn<CategoriaProdutoEntity>("localdeestoque", query));
            this.LocalEstoqueLookup.Refresh();
            this.ProdutoLookup = new ProdutoViewLookup(this, this.le_produto, te_produto);
            this.ProdutoLookup.Init();
        }

        public override int GetHeight()
        {
            return 300;
        }

        public override string GetCaption()
        {
            return "Envio de Produtos";
        }

        ///Evento que é executado ao digitar algo no Lookup de item. Observe que é necessário registrar esse evento na lookup.
        private void EventItemOnChanged(ContratoProdutoEntity a_entity)
        {
            this.te_unidade.Text = a_entity.object_unidade_descricao;
            this.te_qtd_enviada.Text = a_entity.qtd_enviada.ToString();
            this.te_qtd_solicitada.Text = a_entity.object_quantidade.ToString();
            decimal faltante = a_entity.object_quantidade - a_entity.qtd_enviada;
            if (faltante <= 0)
                faltante = 0;
            this.te_qtd_faltante.Text = faltante.ToString();

            var prod = new ProdutoEntity();
            ProdutoLookup.ClearConstraints();
            if (a_entity.produto != null)
                this.ProdutoLookup.PushConstraint("produto", () => a_entity.produto, true);
            else
                this.ProdutoLookup.PushConstraint("categoriadeproduto", () => a_entity.object_categoriaproduto, true);
            this.ProdutoLookup.Init();

        }

        public override void OnChangedCurrent(EnvioProdutoEntity entity)
        {
            base.OnChangedCurrent(entity);
            var controller = new DocumentoEnvioController();
            // Loads the shipment document to learn its contract, which becomes the item lookup's
            // constraint.
            var doc = controller.RetriveOne(x => x.documentoenvio == entity.documentoenvio_id);

            this.ItemLookup.PushConstraint("contrato", () => doc.contrato_id, true);
            this.ItemLookup.Init();
            this.ItemLookup.Refresh();
            this.ItemLookup.RegisterEventOnChanged(this.EventItemOnChanged);
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Three rows on a column grid where each NewItem takes start column and span. The
            // first row runs item 1–3, unit 4–6, then quantities at 7, 9 and 11 with span 2, up to
            // column 12.
            this.LayoutViewEdit.AddRows(3);
            
            this.LayoutViewEdit
                    .GetRow()
                            .NewItem(this.le_item, 1, 3, 1, true).SetItemText("Categoria", true, false).BackToRow()
                            .NewItem(this.te_unidade, 4, 3, 1, true).SetItemText("Unidade de Medida", true, false).BackToRow()
                            .NewItem(this.te_qtd_solicitada, 7, 2, 1, true).SetItemText("Qtd.Solicitada", true, false).BackToRow()
                            .NewItem(this.te_qtd_enviada, 9, 2, 1, true).SetItemText("Qtd.Enviada", true, false).BackToRow()
                            .NewItem(this.te_qtd_faltante, 11, 2, 1, true).SetItemText("Qtd.Faltante", true, false).BackToRow()
                        .BackToLayoutControl()
                    .GetRow()
                            .NewItem(this.le_produto, 1, 4, 1, true).SetItemText("Produto", true, false).BackToRow()
                            .NewItem(this.te_produto, 5, 8, 1, true).BackToRow()
                        .BackToLayoutControl()
                    .GetRow()
                            .NewItem(this.ce_quantidade, 1, 4, 1, true).SetItemText("Quantidade", true, false).BackToRow()
                            .NewItem(this.le_estoque, 5, 8, 1, true).SetItemText("Estoque", true, false).BackToRow()
                        .BackToLayoutControl()
                    .Build();

            return base.LayoutViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            // The lambdas run at save time and cast the bound object back to EnvioProdutoEntity.
            RegisterRequestEvent(x => { return Controller.Insert(x as EnvioProdutoEntity); }, YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(x => { return Controller.Update(x as EnvioProdutoEntity); }, YodaViewAutoSaveRule.Update);
        }

        public override YodaValidator<EnvioProdutoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var value = base.GetValidator(a_autoSaveAction);

            // Each Push pairs an editor with a predicate that is true when the value is missing,
            // plus its message. Delete skips these checks. The product fails when null or the
            // default Guid, and a quantity of exactly 0 fails.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                value.Push(this.le_item, x => x.documentoitem_id == new Guid(), "A categoria é obrigatória");
                value.Push(this.le_estoque, x => x.estoque_origem_id == new Guid(), "O local de estoque é obrigatório");
                value.Push(this.le_produto, x => x.produto_id == null || x.produto_id == new Guid(), "O produto é obrigatório");
                value.Push(this.ce_quantidade, x => x.quantidade == 0, "A quantidade é obrigatória");
                value.Push(this.de_envio, x => x.data_envio == null, "A data é obrigatória");
            }

            return value;
        }

        /// <summary>
        /// The base caption is a placeholder; GetCaption supplies the title shown.
        /// </summary>
        public EnvioProdutoViewEdit() :
            base("No caption defined.")
        {
            this.Controller = new EnvioProdutoController();
        }

        public override void Bind(EnvioProdutoEntity a_entity)
        {
            // Bindings use property-name strings, so renaming an entity property breaks them
            // silently. The lookups bind to the Produto, LocalDeEstoque and ContratoProduto
            // navigation properties.
            base.Bind(a_entity);

            base.BindTo(this.de_envio, "data_envio");
            base.BindTo(this.ce_quantidade, "quantidade");
            base.BindTo(this.ProdutoLookup, "Produto");
            base.BindTo(this.LocalEstoqueLookup, "LocalDeEstoque");
            base.BindTo(this.ItemLookup, "ContratoProduto");
        }
    }
}
