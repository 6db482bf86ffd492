/*
 * Edit form for one product entry of a delivery price table: a billing-item lookup with a
 * companion text box, and a price bound to valor_frete. The steps depend on each other in order:
 * CreateComponents builds the editors, GetLayout places them, ConfigureLookups builds the lookup
 * that Bind then attaches to ItemDeFaturamento. The lookup is constrained to billing items whose
 * geracobranca is 1. Insert, update and delete go to this form's controller, and outside delete
 * GetValidator requires a billing item and a positive price.
 */
using Dalnovio.Feature.ItemFaturamento;
using Dalnovio.Framework.Yoda;
using System;

using Dalnovio.Framework.TableLayoutControl;

using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaPrecoDeEntregaItemProdutoViewEdit : YodaViewEdit<TabelaPrecoDeEntregaItemProdutoEntity>
    {
        /// <summary>
        /// Created in the constructor. It is returned by GetController and used by all three save
        /// actions.
        /// </summary>
        private TabelaPrecoDeEntregaItemProdutoController Controller { get; set; }
        
        /// <summary>
        /// Null until ConfigureLookups runs, so Bind must come after it.
        /// </summary>
        private ItemFaturamentoViewLookup ItemFaturamentoLookup { get; set; }

        #region COMPONENTES

        #pragma warning disable 0169
        
        /// <summary>
        /// The search lookup and the text box are passed together to the ItemFaturamentoViewLookup.
        /// </summary>
        private DevExpress.XtraEditors.SearchLookUpEdit le_item_faturamento { get; set; }
        private DevExpress.XtraEditors.TextEdit te_item_faturamento { get; set; }
        private DevExpress.XtraEditors.CalcEdit ce_valor { get; set; }

        #pragma warning restore 0169

        #endregion

        public TabelaPrecoDeEntregaItemProdutoViewEdit()
            : base("No caption defined.")
        {
            this.Controller = new TabelaPrecoDeEntregaItemProdutoController();
        }

        public override YodaController<TabelaPrecoDeEntregaItemProdutoEntity> GetController()
        {
            return this.Controller;
        }
        public override string GetCaption()
        {
            return "Cadastro de Itens da Tabela de Preço";
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            this.le_item_faturamento = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_item_faturamento = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.ce_valor = LayoutControlComponentDesigner.CalcEdit().Create();
        }
    
        public override TableLayoutControlDesigner GetLayout()
        {
            // Reserves the two rows used below: product with its text box, then the price on its
            // own row.
            this.LayoutViewEdit.AddRows(2);

            this.LayoutViewEdit.GetRow()
                .NewItem(le_item_faturamento, 1, 5, 1, true).SetItemText("Produto", true, false)
                    .BackToRow()
                .NewItem(te_item_faturamento, 6, 7, 1, true)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(ce_valor, 1, true).SetItemText("Preço", true, false)
                    .BackToRow()
                .BackToLayoutControl()                
                .Build();
            return base.GetLayout();
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            // Needs le_item_faturamento and te_item_faturamento created by CreateComponents.
            this.ItemFaturamentoLookup = new ItemFaturamentoViewLookup(this, le_item_faturamento, te_item_faturamento);
            // Used only to build a typed reference to geracobranca, so a rename on the entity is
            // caught at compile time.
            var entity = new ItemFaturamentoEntity();
            // The constant delegate gives 1 every time, so the lookup's geracobranca constraint
            // does not depend on the current record.
            this.ItemFaturamentoLookup.PushConstraint(entity.Property(s => s.geracobranca), new YodaViewGetCurrentValue(() => 1), true);
        }

        public override void Bind(TabelaPrecoDeEntregaItemProdutoEntity a_entity)
        {
            base.Bind(a_entity);

            // The price editor writes valor_frete. Bound by string, so a rename of that property
            // is not caught by the compiler.
            this.BindTo(ce_valor, "valor_frete");
            // Binds the lookup to the ItemDeFaturamento object, while the validator checks
            // id_item_de_faturamento.
            this.BindTo(ItemFaturamentoLookup, "ItemDeFaturamento");
        }

        public override void RegisterRequestsActions()
        {
            // Unlike the category item form, this form also registers delete itself, in addition
            // to the detail browser's delete.
            base.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => Controller.Insert((a_sender as TabelaPrecoDeEntregaItemProdutoEntity)))
                                                , YodaViewAutoSaveRule.Insert);

            base.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => Controller.Update((a_sender as TabelaPrecoDeEntregaItemProdutoEntity)))
                                                , YodaViewAutoSaveRule.Update);

            base.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => Controller.Delete((a_sender as TabelaPrecoDeEntregaItemProdutoEntity)))
                                  , YodaViewAutoSaveRule.Delete);
        }

        /// <summary>
        /// Only forwards to the base, adding no reaction to a change of the selected entry.
        /// </summary>
        public override void OnChangedCurrent(TabelaPrecoDeEntregaItemProdutoEntity a_entity)
        {
            base.OnChangedCurrent(a_entity);

            
        }

        public override YodaValidator<TabelaPrecoDeEntregaItemProdutoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);

            // Delete skips validation, so an incomplete entry can still be removed.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Rejects a null id and Guid.Empty.
                validator.Push(le_item_faturamento, x => x.id_item_de_faturamento == null || x.id_item_de_faturamento == Guid.Empty, "O produto é obrigatório");
                // A price of 0 or below fails. For example, 0 is rejected and 0.01 is accepted.
                validator.Push(ce_valor, x => x.valor_frete <= 0, "O valor é obrigatório");
            }

            return validator;
        }
    }
}
