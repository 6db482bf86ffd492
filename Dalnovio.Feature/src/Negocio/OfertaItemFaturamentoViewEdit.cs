/*
 * Sets up the form in a fixed order: CreateComponents builds the editors, GetLayout places them,
 * ConfigureLookups wraps the search editor and text box in the billing-item lookup, and Bind then
 * links the editors to the entity. Insert, update and delete requests all go to the one controller
 * made in the constructor. GetValidator adds a required-item rule on top of the base rules for
 * every action except delete.
 */
using Dalnovio.Framework.Yoda;
using System.Linq.Expressions;
using System;
using DevExpress.XtraEditors;
using Dalnovio.Common.Resource;
using DevExpress.XtraEditors.Repository;
using Dalnovio.Common.Utils;
using System.Windows.Forms;
using Dalnovio.API;
using Dalnovio.Feature.ItemFaturamento;

namespace Dalnovio.Feature.Negocio
{
    /// <summary>
    /// Edit screen for one billing item of an offer: the item, its quantity and its base value.
    /// </summary>
    public class OfertaItemfaturamentoViewEdit : YodaViewEdit<OfertaItemFaturamentoEntity>
    {
        /// <summary>
        /// GetController and all three save requests use this same instance, so any state the
        /// controller keeps is shared by them.
        /// </summary>
        private OfertaItemFaturamentoController Controller { get; set; }
        /// <summary>
        /// Stays null until ConfigureLookups runs, so anything that reads it earlier gets null.
        /// </summary>
        private ItemFaturamentoViewLookup ItemFaturamentoLookup { get; set; }

        /// <summary>
        /// Paired with le_itemfaturamento: the lookup drives both, and they sit side by side in the
        /// first layout row.
        /// </summary>
        public DevExpress.XtraEditors.TextEdit te_itemfaturamento { get; set; }
        public DevExpress.XtraEditors.SearchLookUpEdit le_itemfaturamento { get; set; }
        public DevExpress.XtraEditors.CalcEdit ce_quantidade { get; set; }
        public DevExpress.XtraEditors.CalcEdit ce_valor { get; set; }

        public OfertaItemfaturamentoViewEdit()
            : base("No caption defined.")
        {
            Controller = new OfertaItemFaturamentoController();
        }

        public override YodaController<OfertaItemFaturamentoEntity> GetController()
        {
            return this.Controller;
        }

        public override string GetCaption()
        {
            return "Cadastro de Itens da Oferta";
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            // The editors are created here because GetLayout and ConfigureLookups both take these
            // instances, so this method has to run before either of them.
            te_itemfaturamento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            le_itemfaturamento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            ce_quantidade = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();
            ce_valor = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();
        }

        public override Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            // Three rows: the item lookup with its text box, quantity, and value.
            this.LayoutViewEdit.AddRows(3);

            this.LayoutViewEdit
                .GetRow()
                .NewItem(le_itemfaturamento, 1, 5, 1)
                .SetItemText("item de Faturamento")
                .BackToRow()
                .NewItem(te_itemfaturamento, 6, 7, 1)
                .BackToRow()
                .BackToLayoutControl()                

                .GetRow()
                .NewItem(ce_quantidade, 1)
                .SetItemText("Quantidade")
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(ce_valor, 1)
                .SetItemText("Valor")
                .BackToRow()
                .BackToLayoutControl()

                .Build();

            return this.LayoutViewEdit;
        }

      

        public override void Bind(OfertaItemFaturamentoEntity a_entity)
        {
            // The base Bind runs before the field bindings below, so its own setup comes first.
            base.Bind(a_entity);

            BindTo(ce_quantidade, "quantidade");
            // The Valor field edits valorbase.
            BindTo(ce_valor, "valorbase");
            // Depends on ConfigureLookups having set ItemFaturamentoLookup before Bind runs.
            BindTo(ItemFaturamentoLookup, "ItemFaturamento");
        }

        public override void RegisterRequestsActions()
        {
            // Each request casts the sender with `as`, so a sender of any other type reaches the
            // controller as null and does not throw an InvalidCastException.
            this.RegisterRequestEvent((a_sender) => this.Controller.Insert(a_sender as OfertaItemFaturamentoEntity), YodaViewAutoSaveRule.Insert);
            this.RegisterRequestEvent((a_sender) => this.Controller.Update(a_sender as OfertaItemFaturamentoEntity), YodaViewAutoSaveRule.Update);
            this.RegisterRequestEvent((a_sender) => this.Controller.Delete(a_sender as OfertaItemFaturamentoEntity), YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<OfertaItemFaturamentoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            // The base validator is extended, not replaced, so any rules it already holds still
            // apply.
            var t_validator = base.GetValidator(a_autoSaveAction);

            // Only the billing item is required. Quantity and value are not validated, so zero or
            // negative amounts are accepted.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // The predicate describes the failing case. On a new entity itemfaturamento holds
                // the Guid default, Guid.Empty, so the message is shown on le_itemfaturamento
                // until an item is picked.
                t_validator.Push(this.le_itemfaturamento, x => x.itemfaturamento == null || x.itemfaturamento == System.Guid.Empty, "O item de faturamento é obrigatório");
            }

            return t_validator;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            // Both editors come from CreateComponents, so they must exist before this line runs.
            this.ItemFaturamentoLookup = new ItemFaturamentoViewLookup(this, le_itemfaturamento, te_itemfaturamento);
        }
    }
}
