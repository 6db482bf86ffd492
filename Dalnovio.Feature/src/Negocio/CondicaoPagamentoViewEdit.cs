/*
 * Edits a payment condition, made of a payment-method lookup and a read-only value, bound to
 * CondicaoPagamentoEntity and saved through CondicaoPagamentoController. Whenever the current
 * entity changes, its valor is replaced with the proposal total that
 * PropostaItemFaturamentoController fetches for the entity's id_documento, so the shown value
 * comes from the proposal rather than from typing. ConfigureLookups pairs the search lookup with
 * its text box in a FormaPagamentoViewLookup, which Bind then ties to the FormaPagamento property.
 * Saves other than delete require a payment method and a positive value.
 */
using System;
using DevExpress.XtraEditors;
using Dalnovio.Feature.Financeiro;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;

namespace Dalnovio.Feature.Negocio
{
    public class CondicaoPagamentoViewEdit : YodaViewEdit<CondicaoPagamentoEntity>
    {
        private CondicaoPagamentoController Controller { get; set; }

        /// <summary>
        /// Created in ConfigureLookups from le_forma_pagamento and te_forma_pagamento and read in
        /// Bind, so both steps need CreateComponents to have run first.
        /// </summary>
        private FormaPagamentoViewLookup FormaPagamentoLookup { get; set; }

        private SearchLookUpEdit le_forma_pagamento { get; set; }
        private TextEdit te_forma_pagamento { get; set; }

        private CalcEdit ce_valor { get; set; }

        public CondicaoPagamentoViewEdit()
            : base()
        {
            this.Controller = new CondicaoPagamentoController();
        }


        public override YodaController<CondicaoPagamentoEntity> GetController()
        {
            return this.Controller;
        }

        public override string GetCaption()
        {
            return "Cadastro de Condições de Pagamento";
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            // *********** CALCEDIT ***********
            ce_valor = LayoutControlComponentDesigner
                .CalcEdit()
                .Create();

            // The search lookup is enabled, while the text editor beside it is created disabled.
            le_forma_pagamento = LayoutControlComponentDesigner
                .LookUpEdit()
                .CreateSearchLookUpEdit(a_enable: true);
            te_forma_pagamento = LayoutControlComponentDesigner
                .TextEdit()
                .Create(a_enabled: false);

            // Disabled after creation so the field shows only the proposal total written in
            // OnChangedCurrent.
            ce_valor.Enabled = false;
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit
                .AddRows(2);
            this.LayoutViewEdit
                .GetRow()
                    .NewItem(le_forma_pagamento, 1, 4, 1)
                        .SetItemText("Forma de Pagamento")
                        .BackToRow()
                    .NewItem(te_forma_pagamento, 5, 8, 1)
                        .BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(ce_valor)
                        .SetItemText("Valor")
                        .BackToRow()
                    .BackToLayoutControl()
                .Build();

            // The rows are added to this.LayoutViewEdit, and the base method's result is what gets
            // returned.
            return base.GetLayout();
        }

        public override void OnChangedCurrent(CondicaoPagamentoEntity a_entity)
        {
            base.OnChangedCurrent(a_entity);

            //Recupera valor total da Proposta
            var _propostaItemFaturamento = new PropostaItemFaturamentoController();
            // Runs after the base handler and overwrites whatever valor the entity already held. A
            // new controller is created on each change of the current record.
            a_entity.valor = _propostaItemFaturamento.RecuperaValorTotalProposta(a_entity.id_documento);
        }

        public override void Bind(CondicaoPagamentoEntity a_entity)
        {
            base.Bind(a_entity);
            //CRIA BINDS DO NOVO REGISTRO
            this.BindTo(ce_valor, "valor");

            this.BindTo(FormaPagamentoLookup, "FormaPagamento");
        }

        public override void RegisterRequestsActions()
        {
            RegisterRequestEvent(a_sender => Controller.Insert(a_sender as CondicaoPagamentoEntity), YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(a_sender => Controller.Update(a_sender as CondicaoPagamentoEntity), YodaViewAutoSaveRule.Update);
            RegisterRequestEvent(a_sender => Controller.Delete(a_sender as CondicaoPagamentoEntity), YodaViewAutoSaveRule.Delete);
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            this.FormaPagamentoLookup = new FormaPagamentoViewLookup(
                this,
                le_forma_pagamento,
                te_forma_pagamento);
        }

        public override YodaValidator<CondicaoPagamentoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<CondicaoPagamentoEntity> validator = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // The lambda matches the missing case, a null or Guid.Empty payment-method id, and
                // pairs it with the required-field message.
                validator
                    //Validacoes
                    .Push(le_forma_pagamento, x => x.id_formapagamentoservicorecorrente == null || x.id_formapagamentoservicorecorrente == Guid.Empty, "A Forma de Pagamento é obrigatória");
                // Flags zero or negative totals. A proposal totalling 0 fails here even though the
                // user cannot edit the field.
                validator
                    .Push(ce_valor, x => x.valor <= 0, "O Preço é obrigatório");
            }


            return validator;
        }
    }
}
