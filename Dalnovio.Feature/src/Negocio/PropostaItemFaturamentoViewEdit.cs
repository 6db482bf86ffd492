/*
 * Edits a billing item of a proposal: an item picked through a search lookup, a quantity, a unit
 * price, a discount and a read-only total. Change handlers on the three inputs recompute the total
 * as quantity × price − discount each time any of them changes. The total editor is bound to
 * item_valor_total, which the validator checks. The handlers are attached and removed through the
 * framework's register and unregister hooks, and the lookup is built in ConfigureLookups from
 * controls made in CreateComponents.
 */
using System;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;


using DevExpress.XtraEditors;
using Dalnovio.Feature.ItemFaturamento;

namespace Dalnovio.Feature.Negocio
{
    public class PropostaItemFaturamentoViewEdit : YodaViewEdit<PropostaItemFaturamentoEntity>
    {
        private PropostaItemFaturamentoController Controller { get; set; }

        private ItemFaturamentoViewLookup ItemFaturamentoLookup { get; set; }

        public TextEdit te_itemfaturamento { get; set; }
        public SearchLookUpEdit le_itemfaturamento { get; set; }
        public CalcEdit ce_quantidade { get; set; }
        public CalcEdit ce_valor { get; set; }
        public CalcEdit ce_desconto { get; set; }
        public CalcEdit ce_valortotal { get; set; }

        public PropostaItemFaturamentoViewEdit() :
            base("No caption defined.")
        {
            this.Controller = new PropostaItemFaturamentoController();
        }

        public override YodaController<PropostaItemFaturamentoEntity> GetController()
        {
            return Controller;
        }

        public override string GetCaption()
        {
            return "Cadastro de Itens de Faturamento da Proposta";
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            te_itemfaturamento = LayoutControlComponentDesigner.TextEdit().Create(true);
            le_itemfaturamento = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            ce_quantidade = LayoutControlComponentDesigner.CalcEdit().Create();
            ce_valor = LayoutControlComponentDesigner.CalcEdit().Create();
            ce_desconto = LayoutControlComponentDesigner.CalcEdit().Create();
            ce_valortotal = LayoutControlComponentDesigner.CalcEdit().Create();
            // The total is disabled; within this class its value changes only through
            // ValorTotalChanged.
            ce_valortotal.Enabled = false;
        }

        public override void RegisterAndUnregisterEvents()
        {
            base.RegisterAndUnregisterEvents();

            // Each hook checks for null because the editors exist only once CreateComponents has
            // run. The unregister block removes exactly the three handlers added here, so calling
            // the two in pairs keeps one handler per editor.
            SetRegisterEvent(() =>
            {
                if (ce_quantidade != null)
                    ce_quantidade.Properties.EditValueChanged += ValorTotalChanged;
                if (ce_valor != null)
                    ce_valor.Properties.EditValueChanged += ValorTotalChanged;
                if (ce_desconto != null)
                    ce_desconto.Properties.EditValueChanged += ValorTotalChanged;
            });
            SetUnregisterEvent(() =>
            {
                if (ce_quantidade != null)
                    ce_quantidade.Properties.EditValueChanged -= ValorTotalChanged;
                if (ce_valor != null)
                    ce_valor.Properties.EditValueChanged -= ValorTotalChanged;
                if (ce_desconto != null)
                    ce_desconto.Properties.EditValueChanged -= ValorTotalChanged;
            });
        }

        /// <summary>
        /// Runs on a change to any of the three inputs and overwrites the total. For example,
        /// quantity 3, price 10 and discount 5 give 3 × 10 − 5 = 25.
        /// </summary>
        private void ValorTotalChanged(object sender, EventArgs e)
        {
            // An EditValue that is not a decimal, such as that of a cleared editor, counts as zero.
            ce_valortotal.EditValue = ((ce_quantidade.EditValue as decimal? ?? 0m) * (ce_valor.EditValue as decimal? ?? 0m) - (ce_desconto.EditValue as decimal? ?? 0m));
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            base.LayoutViewEdit.AddRows(3);
            base.LayoutViewEdit.GetRow()
                .NewItem(le_itemfaturamento, 1, 5, 1, true).SetItemText("Item de Faturamento")
                .BackToRow()
                .NewItem(te_itemfaturamento, 6, 7, 1, true)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(ce_quantidade, 1, 6, 1, true).SetItemText("Quantidade")
                .BackToRow()
                .NewItem(ce_valor, 7, 6, 1, true).SetItemText("Valor")
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(ce_desconto, 1, 6, 1, true).SetItemText("Desconto")
                .BackToRow()
                .NewItem(ce_valortotal, 7, 6, 1, true).SetItemText("Valor Total")
                .BackToRow()
                .BackToLayoutControl()
                .Build();

            return base.LayoutViewEdit;
        }

        public override void Bind(PropostaItemFaturamentoEntity a_entity)
        {
            base.Bind(a_entity);
            BindTo(this.ItemFaturamentoLookup, "ItemFaturamento");
            BindTo(this.ce_quantidade, "item_quantidade");
            BindTo(this.ce_valor, "item_valorunitario");
            BindTo(this.ce_desconto, "item_desconto");
            BindTo(this.ce_valortotal, "item_valor_total");
        }

        public override void RegisterRequestsActions()
        {
            RegisterRequestEvent(a_sender => { return Controller.Insert(a_sender as PropostaItemFaturamentoEntity); }, YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(a_sender => { return Controller.Update(a_sender as PropostaItemFaturamentoEntity); }, YodaViewAutoSaveRule.Update);
            RegisterRequestEvent(a_sender => { return Controller.Delete(a_sender as PropostaItemFaturamentoEntity); }, YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<PropostaItemFaturamentoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var Validator = base.GetValidator(a_autoSaveAction);
            // Deletes skip both checks.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // The item counts as missing when item_id is null or Guid.Empty.
                Validator.Push(le_itemfaturamento, x => x.item_id == null || x.item_id == Guid.Empty, "O item de faturamento é obrigatório");
                // A total of zero passes, but a negative total fails. For example, quantity 1,
                // price 10 and discount 15 give −5, which is rejected.
                Validator.Push(ce_valortotal, x => x.item_valor_total < 0, "O valor total não pode ser menor que 0.");


            }
            return Validator;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Built from le_itemfaturamento and te_itemfaturamento after CreateComponents has made
            // them. Bind relies on this instance.
            this.ItemFaturamentoLookup = new ItemFaturamentoViewLookup(this, le_itemfaturamento, te_itemfaturamento);
        }

    }
}
