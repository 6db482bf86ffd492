/*
 * Edits one returned part for a part swap: the chosen component and an integer quantity, with the
 * product shown read-only. When the current record changes, the product is loaded to fill its
 * description. The component lookup is then limited to components whose stock item belongs to that
 * product. ConfigureLookups must have created the lookup before OnChangedCurrent and Bind use it.
 * Saving goes through the controller's Insert and Update. Except on delete, the validator requires
 * a component and a nonzero quantity.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using System.Linq;
using Dalnovio.Feature.OrdemServico;

namespace Dalnovio.Feature.Contrato
{

    public class RetornoProdutoTrocaPecaViewEdit : YodaViewEdit<RetornoProdutoTrocaPecaEntity>
    {
        private RetornoProdutoTrocaPecaController Controller { get; set; }
        /// <summary>
        /// A public product identifier; nothing in this view reads or sets it.
        /// </summary>
        public string produto { get; set; }
        private ComponenteViewLookup ComponenteLookup { get; set; }   
        #region Add columns

        private DevExpress.XtraEditors.SearchLookUpEdit le_componente { get; set; }
        private DevExpress.XtraEditors.TextEdit te_compoente { get; set; }
        private DevExpress.XtraEditors.TextEdit te_produto { get; set; }
        private DevExpress.XtraEditors.SpinEdit ce_quantidade { get; set; }

        #endregion

        public override String GetCaption() { return "Troca de peças"; }

        public RetornoProdutoTrocaPecaViewEdit() : base("No caption defined.")
        {
            this.Controller = new RetornoProdutoTrocaPecaController();
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
           // The lookup wraps le_componente, so CreateComponents must have built that editor
           // before this runs.
           this.ComponenteLookup = new ComponenteViewLookup(this, le_componente, null);
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            #region Create components
            this.te_produto = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.ce_quantidade = LayoutControlComponentDesigner.SpinEdit().Create();
            // Whole numbers only, matching the validator's zero-quantity check.
            this.ce_quantidade.Properties.IsFloatValue = false;
            this.le_componente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();

            #endregion
        }

        public override void OnChangedCurrent(RetornoProdutoTrocaPecaEntity entity)
        {
            base.OnChangedCurrent(entity);
            // RetriveOne is matched on the record's produto_id, and the product's specification
            // becomes the read-only product text.
            ProdutoEntity produtoEntity = new ProdutoController().RetriveOne(x => x.produto == entity.produto_id);
            te_produto.Text = produtoEntity.especificacao;
            ComponenteEntity componenteEntity = new ComponenteEntity();

            // The subquery selects the components whose stock item belongs to the current product.
            // It is pushed as an IN condition on "componente", and Refresh reloads the lookup with
            // only those choices.
            string componenteQuery = $@"(select componente from servicos.componentes comp
                        join estoque.itens it on it.id = comp.id_item
                        where it.produto = '{ entity.produto_id.ToString() }')";
            
            this.ComponenteLookup.PushCondition(new YodaExpConditionIn<CategoriaProdutoEntity>("componente", componenteQuery));
            this.ComponenteLookup.Refresh();
        }

        public override void RegisterRequestsActions()
        {
            // Only insert and update are registered, so this view does not delete records through
            // the controller.
            this.RegisterRequestEvent(a_sender => Controller.Insert(a_sender as RetornoProdutoTrocaPecaEntity), YodaViewAutoSaveRule.Insert);
            this.RegisterRequestEvent(a_sender => Controller.Update(a_sender as RetornoProdutoTrocaPecaEntity), YodaViewAutoSaveRule.Update);
           
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Row one gives the product the full 12-unit width, and row two splits it 8/4 between
            // component and quantity. base.GetLayout is called after this layout is built.
            base.LayoutViewEdit
           .AddRows(2)
           .GetRow()
                   .NewItem(this.te_produto, 1, 12).SetItemText("Produto").BackToRow()
                   .BackToLayoutControl()
               .GetRow()
                   .NewItem(this.le_componente, 1, 8).SetItemText("Componente").BackToRow()
                   .NewItem(this.ce_quantidade, 9, 4).SetItemText("Quantidade").BackToRow()
                   .BackToLayoutControl()
               .Build();
            base.GetLayout();
            return base.LayoutViewEdit;
        }

        public override void Bind(RetornoProdutoTrocaPecaEntity a_entity)
        {
            base.Bind(a_entity);
            // The lookup, not the bare editor, is bound, so the selected component goes to the
            // "Componente" property.
            this.BindTo(this.ComponenteLookup, "Componente");
            this.BindTo(this.ce_quantidade, "quantidade");
           
        }

        public override int GetHeight()
        {
            return 250;
        }

        public override YodaValidator<RetornoProdutoTrocaPecaEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<RetornoProdutoTrocaPecaEntity> toReturn = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // A default component id counts as no component selected, and a quantity of 0
                // counts as missing. Neither check is added for delete.
                toReturn.Push(this.le_componente, x => x.componente_id == new Guid(), "O Componente é obrigatório");
                toReturn.Push(this.ce_quantidade, x => x.quantidade == 0, "A Quantidade é obrigatória");
            }
            return toReturn;
        }
    }
}
