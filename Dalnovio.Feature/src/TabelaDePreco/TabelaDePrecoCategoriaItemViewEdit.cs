/*
 * Edit form for one item of a category price table: a searchable category lookup with a companion
 * text box, and a value field. The steps depend on each other in order: CreateComponents builds
 * the editors that GetLayout and ConfigureLookups use, and ConfigureLookups sets
 * CategoriaProdutoLookup, which Bind attaches to the Categoria property. Saving an insert or
 * update goes to TabelaDePrecoCategoriaController.InsertItem or UpdateItem after GetValidator has
 * checked the category and the value. Deleting is registered by the detail browser that hosts this
 * form.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.Yoda;
using System;

using Dalnovio.Framework.TableLayoutControl;

using DevExpress.XtraEditors;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaDePrecoCategoriaItemViewEdit : YodaViewEdit<TabelaDePrecoCategoriaItemEntity>
    {
        /// <summary>
        /// One controller is created in the constructor and shared by the insert and update
        /// actions.
        /// </summary>
        private TabelaDePrecoCategoriaController Controller { get; set; }
        /// <summary>
        /// Stays null until ConfigureLookups runs, so Bind must not be reached before it.
        /// </summary>
        private Dalnovio.Feature.Produto.CategoriaProdutoAnaliticoViewLookup CategoriaProdutoLookup { get; set; }
        
        #region COMPONENTES

        #pragma warning disable 0169
        
        /// <summary>
        /// The search lookup and the text box are both handed to the category lookup in
        /// ConfigureLookups.
        /// </summary>
        private DevExpress.XtraEditors.SearchLookUpEdit le_categoria { get; set; }
        private DevExpress.XtraEditors.TextEdit te_categoria { get; set; }
        private DevExpress.XtraEditors.CalcEdit ce_valor { get; set; }

        #pragma warning restore 0169

        #endregion

        public TabelaDePrecoCategoriaItemViewEdit()
            :base("No caption defined.")
        {
            this.Controller = new TabelaDePrecoCategoriaController();
        }

        public override string GetCaption()
        {
            return "Cadastro de Itens da Tabela de Preço";
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            this.le_categoria = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_categoria = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.ce_valor = LayoutControlComponentDesigner.CalcEdit().Create();
        }
    
        public override TableLayoutControlDesigner GetLayout()
        {
            // Reserves the two rows filled by the two GetRow chains below: category with its text
            // box first, then the value.
            this.LayoutViewEdit.AddRows(2);

            this.LayoutViewEdit.GetRow()
                .NewItem(le_categoria, 1, 5, 1, true).SetItemText("Categoria", true, false)
                    .BackToRow()
                .NewItem(te_categoria, 6, 7, 1, true)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(ce_valor, 1, 3, 1, true).SetItemText("Valor", true, false)
                    .BackToRow()
                .BackToLayoutControl()
                .Build();

            return base.GetLayout();
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            // Connects the lookup to this view and to both category editors. The editors must
            // already exist from CreateComponents.
            this.CategoriaProdutoLookup =
                new CategoriaProdutoAnaliticoViewLookup(this, le_categoria, te_categoria);            
        }

        public override void Bind(TabelaDePrecoCategoriaItemEntity a_entity)
        {
            base.Bind(a_entity);

            // Properties are named by string, so renaming valor or Categoria on the entity breaks
            // the binding without a compile error.
            this.BindTo(ce_valor, "valor");
            this.BindTo(CategoriaProdutoLookup, "Categoria");
        }

        public override void RegisterRequestsActions()
        {
            // Only insert and update are registered here. Delete comes from
            // TabelaDePrecoCategoriaItemViewBrowerEditDetail, which calls DeleteItem.
            base.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => Controller.InsertItem((a_sender as TabelaDePrecoCategoriaItemEntity)))
                                                , YodaViewAutoSaveRule.Insert);

            base.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => Controller.UpdateItem((a_sender as TabelaDePrecoCategoriaItemEntity)))
                                                , YodaViewAutoSaveRule.Update);
        }
        
        /// <summary>
        /// Adds nothing to the base behaviour. It is a place to react when the selected item
        /// changes.
        /// </summary>
        public override void OnChangedCurrent(TabelaDePrecoCategoriaItemEntity a_entity)
        {
            base.OnChangedCurrent(a_entity);
        }

        public override int GetHeight()
        {
            return 250;
        }

        public override YodaValidator<TabelaDePrecoCategoriaItemEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);

            // Delete skips both checks, so an item with missing data can still be removed.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Fails when the Categoria object is missing, its categoriadeproduto is null, or
                // it equals Guid.Empty.
                validator.Push(le_categoria, x => x.Categoria == null || x.Categoria.categoriadeproduto == null || x.Categoria.categoriadeproduto == Guid.Empty, "A categoria é obrigatória");
                // Zero and negative values are rejected. For example, 0 fails and 0.01 passes.
                validator.Push(ce_valor, x => x.valor <= 0, "O valor é obrigatório");
            }

            return validator;
        }
    }
}
