/*
 * Builds an edit form for a product return record, where a contract item, product, stock location,
 * quantity, loss, damage reason and a maintenance charge flag are entered. CreateComponents makes
 * the editors, ConfigureLookups wraps several of them in search lookups, GetLayout arranges them
 * in rows and Bind ties each editor to an entity property. When the current record changes, the
 * item lookup is limited to the contract of the record's return document, and editors are switched
 * on or off from the transformacao, troca_peca and inutilizado flags. Choosing an item narrows the
 * product lookup, and saves go through the controller after the validator passes.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using System;
using System.Windows.Forms;
using System.Linq;
using System.Linq.Expressions;

namespace Dalnovio.Feature.Contrato
{
    public class RetornoProdutoViewEdit : YodaViewEdit<RetornoProdutoEntity>
    {
        /// <summary>
        /// Receives the Insert and Update requests registered in RegisterRequestsActions.
        /// </summary>
        private RetornoProdutoController Controller;

        /// <summary>
        /// Grid of replaced parts, shown in the tp_pecas tab and filtered by
        /// RegisterDetailsConstraints to the current return and product.
        /// </summary>
        private RetornoProdutoTrocaPecaViewBrowserDetail RetornoProdutoTrocaPecaViewBrowserDetail { get; set; }

        private ProdutoViewLookup ProdutoLookup { get; set; }
        private DocumentoItemViewLookup ItemLookup { get; set; }
        private LocalDeEstoqueViewLookup LocalEstoqueLookup { get; set; }
        private MotivoDanoViewLookUp MotivoDanoLookup { get; set; }

        /// <summary>
        /// Raw editors created in CreateComponents; the le_* ones are later wrapped by the lookup
        /// objects above.
        /// </summary>
        SearchLookUpEdit le_produto { get; set; }
        SearchLookUpEdit le_tipodano { get; set; }
        SearchLookUpEdit le_estoque { get; set; }
        SearchLookUpEdit le_categoria { get; set; }
        TextEdit te_produto { get; set; }
        CalcEdit ce_quantidade { get; set; }
        CalcEdit ce_qtd_perda { get; set; }
        DateEdit de_retorno { get; set; }
        DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }
        DevExpress.XtraTab.XtraTabPage tp_pecas { get; set; }
        CheckEdit ck_cobra_manut { get; set; }

        public override string GetCaption()
        {
            return "Retorno de Produtos";
        }

        public RetornoProdutoViewEdit() : base()
        {

            this.Controller = new RetornoProdutoController();
            this.RetornoProdutoTrocaPecaViewBrowserDetail = new RetornoProdutoTrocaPecaViewBrowserDetail();

        }

        public override void RegisterDetails(RetornoProdutoEntity a_entity)
        {
            base.RegisterDetails(a_entity);

            // tp_pecas is assigned in CreateComponents, so this registration expects that method
            // to have run already.
            this.RegisterDetail(this.tp_pecas, this.RetornoProdutoTrocaPecaViewBrowserDetail);
        }

        public override TableLayoutControlDesigner GetLayout()
        {

            // Rows hold the item ("Categoria"), then product with stock location, then quantity,
            // loss and damage type, then the maintenance charge checkbox, then the detail tab
            // control at 250 high.
            this.LayoutViewEdit.AddRows(5);

            this.LayoutViewEdit.GetRow().NewItem(this.le_categoria, 1, 6, 1, true).SetItemText("Categoria", true).BackToRow()
                                  .BackToLayoutControl().GetRow()
                                  .NewItem(this.le_produto, 1, 6, 1, true).SetItemText("Produto", true).BackToRow()
                                  .NewItem(this.le_estoque, 7, 6, 1, true).SetItemText("Local de Estoque", true).BackToRow()
                                  .BackToLayoutControl().GetRow()
                                  .NewItem(this.ce_quantidade, 1, 2, 1, true).SetItemText("Quantidade", true).BackToRow()
                                  .NewItem(this.ce_qtd_perda, 3, 2, 1, true).SetItemText("Perda", true).BackToRow()
                                  .NewItem(this.le_tipodano, 5, 8, 1, true).SetItemText("Tipo de Avaria", true).BackToRow()
                                  .BackToLayoutControl().GetRow()
                                  .NewItem(this.ck_cobra_manut, 1, 3, 1, true).SetItemText("Cobra Manutenção", true).BackToRow()
                                  .BackToLayoutControl().GetRow()
                                  .NewItem(this.tc_detalhe, 1, 12, 1, true).SetItemText("", false).SetRowHeight(250)
                                  .BackToRow()
                                  .BackToLayoutControl().Build();


            base.GetLayout();

            return this.LayoutViewEdit;
        }

        private void EventProdutoOnChanged(ProdutoEntity a_entity)
        {
            GetCurrent().Produto = a_entity;
        }

        /// <summary>
        /// Plain editors bind to entity columns, while the lookup objects bind to navigation
        /// properties, so ConfigureLookups must have created them before this runs.
        /// </summary>
        public override void Bind(RetornoProdutoEntity a_entity)
        {
            base.Bind(a_entity);

            this.BindTo(de_retorno, "dataretorno");
            this.BindTo(ProdutoLookup, "Produto");
            this.BindTo(ce_quantidade, "quantidade");
            this.BindTo(ce_qtd_perda, "qtd_perda");
            this.BindTo(ck_cobra_manut, "cobra_manutencao");
            this.BindTo(LocalEstoqueLookup, "LocalDeEstoque");
            // The field labelled "Categoria" is bound to the contract product item, and the
            // validator checks documentoitem_id for it.
            this.BindTo(ItemLookup, "ContratoProduto");
            this.BindTo(MotivoDanoLookup, "MotivoDano");
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            // Not initialised here; EventCategoriaOnChanged calls Init once a product or category
            // constraint has been pushed.
            ProdutoLookup = new ProdutoViewLookup(this, le_produto, null);

            LocalEstoqueLookup = new LocalDeEstoqueViewLookup(this, le_estoque, null);
            LocalEstoqueLookup.Init();

            // The subquery text is placed in a NOT IN condition on localdeestoque, so locations
            // referenced by financas.projetos rows are left out of the list; Refresh then reloads
            // the lookup with that filter.
            string similarTo = "(select localdeestoque_id from financas.projetos)";

            LocalEstoqueLookup.PushCondition(new YodaExpConditionNotIn<Dalnovio.Feature.Produto.CategoriaProdutoEntity>("localdeestoque", $"{similarTo}"));

            LocalEstoqueLookup.Refresh();

            ItemLookup = new DocumentoItemViewLookup(this, this.le_categoria, null);
            // Selecting an item in le_categoria runs EventCategoriaOnChanged, which rebuilds the
            // product filter.
            ItemLookup.RegisterEventOnChanged(this.EventCategoriaOnChanged);

            MotivoDanoLookup = new MotivoDanoViewLookUp(this, le_tipodano, null);
            MotivoDanoLookup.Init();
        }

        public override void OnChangedCurrent(RetornoProdutoEntity entity)
        {
            base.OnChangedCurrent(entity);

            // Loads the return document this record belongs to, because the contract id lives on
            // the document and not on the record.
            DocumentoRetornoEntity documentoRetornoEntity = new DocumentoRetornoController().RetriveOne(x => x.documentoretorno == entity.documentoretorno_id);

            // The lambda captures the loaded document, so the item list shows only items of that
            // document's contract.
            ItemLookup.PushConstraint("contrato", new YodaViewGetCurrentValue(() => documentoRetornoEntity.contrato_id), true);
            ItemLookup.Init();
            ItemLookup.Refresh();

            // A plain return, with all three flags false, may charge maintenance but has no damage
            // type. If any flag is set, the charge checkbox is locked and the damage type opens,
            // which matches the rule in GetValidator that requires a damage reason in those cases.
            if (!entity.transformacao && !entity.troca_peca && !entity.inutilizado)
            {
                ck_cobra_manut.Enabled = true;
                le_tipodano.Enabled = false;
            }
            else
            {
                ck_cobra_manut.Enabled = false;
                le_tipodano.Enabled = true;
            }

            if (!entity.transformacao)
                ce_qtd_perda.Enabled = false;

            // Parts can only be edited for a part exchange, so the detail's buttons are disabled
            // and its flag is cleared as well.
            if (!entity.troca_peca)
            {
                this.RetornoProdutoTrocaPecaViewBrowserDetail.EnableButtons(false);
                this.RetornoProdutoTrocaPecaViewBrowserDetail.enablebuttons = false;
            }
        }

        private void EventCategoriaOnChanged(ContratoProdutoEntity a_entity)
        {
            ProdutoEntity entity = new ProdutoEntity();

            // Clearing first stops constraints from an earlier item selection from adding to the
            // new one.
            ProdutoLookup.ClearConstraints();

            // An item tied to a specific product limits the lookup to that product. An item
            // without one limits it to the item's product category.
            if (a_entity.produto.HasValue)
                ProdutoLookup.PushConstraint("produto", new YodaViewGetCurrentValue(() => a_entity.produto), true);
            else
                ProdutoLookup.PushConstraint("categoriadeproduto", new YodaViewGetCurrentValue(() => a_entity.object_categoriaproduto), true);

            ProdutoLookup.Init();
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            // Editors come from the shared component factory; tp_pecas is created as a page of
            // tc_detalhe, so the tab control must exist before it.
            this.de_retorno = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.DateEdit().Create();
            this.le_produto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            this.le_estoque = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            this.le_tipodano = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            this.le_categoria = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            this.te_produto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            this.ce_qtd_perda = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();
            this.ce_quantidade = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();
            this.de_retorno = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.DateEdit().Create();
            this.ck_cobra_manut = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CheckEdit().Create("");
            this.tc_detalhe = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().Create();
            this.tp_pecas = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Peças Trocadas");

            this.SetCloseAfterInsert();
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

            RetornoProdutoTrocaPecaEntity retornoProdutoTrocaPecaEntity = new RetornoProdutoTrocaPecaEntity();

            // Both lambdas read GetCurrent each time they are evaluated, so the detail follows
            // whichever return record is current.
            this.RetornoProdutoTrocaPecaViewBrowserDetail.PushConstraint("retornoproduto_id", new YodaViewGetCurrentValue(() => GetCurrent().retornoproduto), true)
                            .PushConstraint("produto_id", new YodaViewGetCurrentValue(() => GetCurrent().produto_id), true);
        }

        public override void RegisterRequestsActions()
        {
            // The sender is cast to the entity and passed to the controller; only insert and
            // update are wired here.
            base.RegisterRequestEvent((object a_sender) => { return this.Controller.Insert(a_sender as RetornoProdutoEntity); }, YodaViewAutoSaveRule.Insert);
            base.RegisterRequestEvent((object a_sender) => { return this.Controller.Update(a_sender as RetornoProdutoEntity); }, YodaViewAutoSaveRule.Update);
        }

        public override YodaValidator<RetornoProdutoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<RetornoProdutoEntity> validator = base.GetValidator(a_autoSaveAction);

            // Checks run for every save except delete. Each Push pairs an editor with a predicate
            // that marks an error when true, and an empty Guid (new Guid()) counts as nothing
            // chosen.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                validator.Push(this.le_categoria, x => x.documentoitem_id == new Guid(), "A categoria é obrigatória");
                validator.Push(this.le_produto, x => x.produto_id == new Guid(), "O Produto é obrigatório");
                // Zero or negative quantities fail; for example, 0 shows the quantity message.
                validator.Push(this.ce_quantidade, x => x.quantidade <= 0, "A Quantidade é obigatória");
                validator.Push(this.le_estoque, x => x.estoque_destino_id == new Guid(), "O local de estoque é obrigatório");
                // The damage reason is required only under the same flags that enable le_tipodano
                // in OnChangedCurrent. Because the id is nullable, both null and the empty Guid
                // count as missing.
                if (GetCurrent().troca_peca || GetCurrent().transformacao || GetCurrent().inutilizado)
                    validator.Push(this.le_tipodano, x => x.motivodano_id == null || x.motivodano_id == new Guid(), "O motivo de avaria é obrigatório");
            }

            return validator;
        }
    }
}
