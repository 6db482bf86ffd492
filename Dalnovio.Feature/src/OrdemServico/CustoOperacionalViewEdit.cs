/*
 * Edits a CustoOperacionalEntity record on the Yoda view framework. CreateComponents builds the
 * editors, ConfigureLookups wraps four search lookups in lookup objects, GetLayout arranges them
 * in four rows and Bind ties them to entity properties. Insert, update and delete go to
 * CustoOperacionalController. For insert and update, the validator requires estabelecimento,
 * objetoservicobase and descricao, and a quantidade and valor above zero. Registered events chain
 * the fields: choosing an Estabelecimento filters and resets the OrdemServico lookup, and choosing
 * an Ativo does the same for the ServicoTecnico lookup. A ServicoTecnico fills an empty valor, and
 * leaving quantity rescales valor against the quantity stored on the entity.
 */
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.Produto;
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Windows.Forms;

namespace Dalnovio.Feature.OrdemServico
{
    public class CustoOperacionalViewEdit  : YodaViewEdit<CustoOperacionalEntity>
    {
        /// <summary>
        /// Created once in the constructor and returned by GetController. The request lambdas read
        /// it when they run.
        /// </summary>
        private CustoOperacionalController Controller
        {
            get;
            set;
        }

        /// <summary>
        /// Paired with te_produto in ConfigureLookups. Its change event runs EventAtivoOnChanged,
        /// which resets and filters the ServicoTecnico lookup.
        /// </summary>
        private BaseAtivoProdutoViewLookup BaseAtivoLookup
        {
            get;
            set;
        }

        /// <summary>
        /// Its constraints are cleared and rebuilt on every Ativo change. Its own change event can
        /// fill ce_valor.
        /// </summary>
        private ServicoTecnicoViewLookup ServicoTecnicoLookup
        {
            get;
            set;
        }

        /// <summary>
        /// Filtered by the chosen Estabelecimento in EventEstabelecimentoOnChanged. No change
        /// handler is registered on it.
        /// </summary>
        private OrdemServicoViewLookup OrdemServicoLookup
        {
            get;
            set;
        }

        /// <summary>
        /// Its change event enables or disables le_ordemservico and filters its list.
        /// </summary>
        private EstabelecimentoViewLookup EstabelecimentoLookup
        {
            get;
            set;
        }

        private TextEdit te_numero
        {
            get;
            set;
        }

        private TextEdit te_descricao
        {
            get;
            set;
        }

        private DateEdit de_datareferencia
        {
            get;
            set;
        }

        private SearchLookUpEdit le_ativobase
        {
            get;
            set;
        }

        private TextEdit te_produto
        {
            get;
            set;
        }

        public SearchLookUpEdit le_ordemservico { get; set; } 

        public SearchLookUpEdit le_servicotecnico { get; set; } 

        private TextEdit te_servicotecnico
        {
            get;
            set;
        }

        public SearchLookUpEdit le_estabelecimento { get; set; } 

        private CalcEdit ce_quantidade
        {
            get;
            set;
        }

        private CalcEdit ce_valor
        {
            get;
            set;
        }

        public CustoOperacionalViewEdit() : base("No caption defined."){ Controller = new CustoOperacionalController(); }

        public override YodaController<CustoOperacionalEntity> GetController() { return Controller; }

        public override void CreateComponents()
        {
            base.CreateComponents();
            this.te_numero = LayoutControlComponentDesigner.TextEdit().Create(false);
            // While the bound numero is empty, the editor shows the "<Automático>" text instead of
            // a blank.
            LayoutControlComponentDesigner.TextEdit().ConfigureEditNullText(this.te_numero, "<Automático>");
            this.te_descricao = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.de_datareferencia = LayoutControlComponentDesigner.DateEdit().Create(true);
            this.le_ativobase = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_produto = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.le_ordemservico = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.le_servicotecnico = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_servicotecnico = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.le_estabelecimento = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.ce_quantidade = LayoutControlComponentDesigner.CalcEdit().Create();
            this.ce_valor = LayoutControlComponentDesigner.CalcEdit().Create();
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Four rows are added to match the four GetRow calls in the chain below.
            base.LayoutViewEdit.AddRows(4);
            // Read as a start column and a width, each row's pairs sit side by side across twelve
            // columns. Row 1 is 1+3, 4+3, 7+3; row 2 is 1+4, 5+8; row 3 is 1+2, 3+2, 5+4, 9+2,
            // 11+2. Keep new pairs consistent with this.
            base.LayoutViewEdit.GetRow()
                .NewItem(this.te_numero, 1, 3, 1, true)
                    .SetItemText("Número", true, false).
                BackToRow()
                .NewItem(this.de_datareferencia, 4, 3, 1, true)
                    .SetItemText("Data Apontamento", true, false).
                BackToRow()
                .NewItem(this.le_estabelecimento, 7, 3, 1, true)
                    .SetItemText("Estabelecimento", true, false).
                BackToRow()
                    .BackToLayoutControl()
                    .GetRow()
                .NewItem(this.le_ativobase, 1, 4, 1, true)
                    .SetItemText("Ativo", true, false).
                BackToRow()
                .NewItem(this.te_produto, 5, 8, 1, true)
                    .SetItemText("Produto", true, false).
                BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(this.le_ordemservico, 1, 2, 1, true)
                    .SetItemText("Ordem Serviço", true, false).
                BackToRow()
                .NewItem(this.le_servicotecnico, 3, 2, 1, true)
                    .SetItemText("Serviço Técnico", true, false).
                BackToRow()
                .NewItem(this.te_servicotecnico, 5, 4, 1, true)
                    .BackToRow()
                .NewItem(this.ce_quantidade, 9, 2, 1, true).SetItemText("Quantidade", true, false).
                    BackToRow()
                .NewItem(this.ce_valor, 11, 2, 1, true).SetItemText("Valor", true, false).
                    BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(this.te_descricao, 1, true).SetItemText("Descrição", true, false).
                    BackToRow()
                .BackToLayoutControl().Build();


            return LayoutViewEdit;
        }

        public override void Bind(CustoOperacionalEntity a_entity)
        {
            // The base Bind runs first. The strings after it are entity property names held as
            // plain text, so a renamed property is not caught at compile time.
            base.Bind(a_entity);
            this.BindTo(this.te_numero, "numero");
            this.BindTo(this.de_datareferencia, "datareferencia");
            this.BindTo(this.BaseAtivoLookup, "Ativo");
            this.BindTo(this.OrdemServicoLookup, "OrdemServico");
            this.BindTo(this.ServicoTecnicoLookup, "ServicoTecnico");
            this.BindTo(this.EstabelecimentoLookup, "Estabelecimento");
            this.BindTo(this.te_descricao, "descricao");
            this.BindTo(this.ce_quantidade, "quantidade");
            this.BindTo(this.ce_valor, "valor");
        }

        public override void RegisterRequestsActions()
        {
            // The as cast hands the controller null when the sender is not a
            // CustoOperacionalEntity.
            base.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) => { return this.Controller.Insert(a_sender as CustoOperacionalEntity); }), YodaViewAutoSaveRule.Insert);
            base.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) => { return this.Controller.Update(a_sender as CustoOperacionalEntity); }), YodaViewAutoSaveRule.Update);
            base.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) => { return this.Controller.Delete(a_sender as CustoOperacionalEntity); }), YodaViewAutoSaveRule.Delete);
        }

        /// <summary>
        /// Delete gets the base rules alone. For insert and update, each Push pairs a control with
        /// a predicate that is true for a bad value and with the message to show.
        /// </summary>
        public override YodaValidator<CustoOperacionalEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var l_validator = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Both keys are tested for null and for Guid.Empty, so either form of an unset key
                // fails. The asset rule checks objetoservicobase, though le_ativobase is bound
                // under "Ativo".
                l_validator.Push(le_estabelecimento, x => x.estabelecimento == Guid.Empty || x.estabelecimento == null, "O Estabelecimento é obrigatório");
                // A quantity or value of exactly 0 is rejected, as is any negative one. For
                // example, quantidade 0 triggers the quantity message.
                l_validator.Push(ce_quantidade, x => x.quantidade <= 0, "A quantidade não pode ser menor ou igual a 0");
                l_validator.Push(ce_valor, x => x.valor <= 0, "O valor não pode ser menor ou igual a 0");
                l_validator.Push(te_descricao, x => string.IsNullOrEmpty(x.descricao), "A descrição é obrigatória");
                l_validator.Push(this.le_ativobase, x => x.objetoservicobase == Guid.Empty || x.objetoservicobase == null, "O Ativo é obrigatório");
            }
            return l_validator;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Ativo and ServicoTecnico get text boxes (te_produto, te_servicotecnico) as second
            // controls. OrdemServico and Estabelecimento get null.
            this.BaseAtivoLookup = new BaseAtivoProdutoViewLookup(this, this.le_ativobase, this.te_produto);
            this.OrdemServicoLookup = new OrdemServicoViewLookup(this, this.le_ordemservico, null);
            this.ServicoTecnicoLookup = new ServicoTecnicoViewLookup(this, this.le_servicotecnico, this.te_servicotecnico);
            this.EstabelecimentoLookup = new EstabelecimentoViewLookup(this, this.le_estabelecimento, null);
        }

        public override string GetCaption()
        {
            return "Custo Operacional";
        }

        public override void RegisterAndUnregisterEvents()
        {
            base.RegisterAndUnregisterEvents();
            // Each lookup is null-checked, so one not yet built by ConfigureLookups is skipped
            // instead of failing.
            base.SetRegisterEvent(delegate
            {
                if (this.EstabelecimentoLookup != null)
                {
                    this.EstabelecimentoLookup.RegisterEventOnChanged(new YodaViewLookup<EstabelecimentoEntity>.OnChangedAction(this.EventEstabelecimentoOnChanged));
                }
                if (this.BaseAtivoLookup != null)
                {
                    this.BaseAtivoLookup.RegisterEventOnChanged(new YodaViewLookup<BaseAtivoEntity>.OnChangedAction(this.EventAtivoOnChanged));
                }
                if (this.ServicoTecnicoLookup != null)
                {
                    this.ServicoTecnicoLookup.RegisterEventOnChanged(new YodaViewLookup<ServicoTecnicoEntity>.OnChangedAction(this.EventServicoTecnicoOnChanged));
                }
                if(ce_quantidade != null)
                {
                    ce_quantidade.LostFocus += OnLostFocusQuantidade;
                }

            });
            // Undoes the registration: the base events are removed first, then each lookup's
            // handlers are cleared. The LostFocus handler is detached with the same method it was
            // attached with.
            base.SetUnregisterEvent(delegate
            {
                base.UnregisterEvents();
                this.EstabelecimentoLookup.ClearEvents();
                this.BaseAtivoLookup.ClearEvents();
                this.ServicoTecnicoLookup.ClearEvents();
                ce_quantidade.LostFocus -= OnLostFocusQuantidade;
            });
        }

        /// <summary>
        /// When the quantity field loses focus, valor is scaled from the quantity it was last
        /// worked out for (the record's, kept up to date here) to the new one, so the field holds
        /// the total. Example: valor 12.50 for quantity 1 and quantity 4 gives 50.00; leaving the
        /// field again keeps 50.00, and quantity 2 then gives 25.00.
        /// </summary>
        private void OnLostFocusQuantidade(object sender, System.EventArgs e)
        {
            YodaExtensionControl.UpdateUI(this.ce_valor, () => {
                // Convert.ToDecimal turns a null EditValue into 0 and converts a double. The
                // quantity is unboxed with a direct cast, so its EditValue must already hold a
                // decimal.
                var val = Convert.ToDecimal(ce_valor.EditValue);
                var qtd = (decimal)ce_quantidade.EditValue;
                var l_entity = GetCurrent();
                // A stored quantity of 0 keeps the value as typed instead of dividing by zero.
                // Otherwise the result is val * qtd / old, for example 30 * 3 / 2 = 45.
                ce_valor.EditValue = l_entity.quantidade == 0 ? val : val * qtd / l_entity.quantidade;
                // Saving qtd makes the next focus loss scale from it. Leaving the field with no
                // change therefore multiplies and divides by the same number.
                l_entity.quantidade = qtd;
            });
        }

        /// <summary>
        /// The service's valor is written only when the current value is 0 or empty. For example,
        /// value 0 with service valor 80 gives 80, while a value of 65 stays 65.
        /// </summary>
        private void EventServicoTecnicoOnChanged(ServicoTecnicoEntity a_entity)
        {
            
            YodaExtensionControl.UpdateUI(this.ce_valor, () => {
                // EditValue is converted to double, so a null, a decimal or a double value is
                // accepted before the comparison.
                ce_valor.EditValue = Convert.ToDouble(ce_valor.EditValue) == 0 ? a_entity.valor : Convert.ToDouble(ce_valor.EditValue);
            });
        }

        private void EventAtivoOnChanged(BaseAtivoEntity a_entity)
        {
            // flag is true when the chosen asset has a key. Only then is the service lookup
            // enabled and filtered.
            bool flag = !a_entity.KeyIsNull();
            YodaExtensionControl.UpdateUI(this.le_servicotecnico, () => {
                this.le_servicotecnico.Enabled = flag;
                // The old selection is cleared so that a service chosen for an earlier asset does
                // not remain.
                this.le_servicotecnico.EditValue = null;
                this.ServicoTecnicoLookup.ClearConstraints();
                ServicoTecnicoEntity l_entity = new ServicoTecnicoEntity
                {
                };
                if (flag)
                {
                    // The lambda reads a_entity.itemfaturamento when the constraint is evaluated,
                    // so the list is limited to services whose servicovinculado matches it.
                    this.ServicoTecnicoLookup.PushConstraint("servicovinculado", () => a_entity.itemfaturamento, true);
                }
                // Refresh runs after the constraints change. With no asset it runs unconstrained
                // while the control stays disabled.
                this.ServicoTecnicoLookup.Refresh();
            });
            
        }

        private void EventEstabelecimentoOnChanged(EstabelecimentoEntity a_entity)
        {
            // flag is true when the chosen Estabelecimento has a key. It gates le_ordemservico the
            // same way the asset gates the service lookup.
            bool flag = !a_entity.KeyIsNull();
            YodaExtensionControl.UpdateUI(this.le_ordemservico, () => {
                this.le_ordemservico.Enabled = flag;
                this.le_ordemservico.EditValue = null;
                this.OrdemServicoLookup.ClearConstraints();
                OrdemServicoEntity l_entity = new OrdemServicoEntity
                {

                };
                if (flag)
                {
                    // Limits service orders to those whose estabelecimento_id equals the chosen
                    // record's estabelecimento, read when the constraint is evaluated.
                    this.OrdemServicoLookup.PushConstraint("estabelecimento_id", () => a_entity.estabelecimento, true);
                }
                // Reloads the order list with the new constraints. With no key it loads without a
                // filter while le_ordemservico stays disabled.
                this.OrdemServicoLookup.Refresh();
            });

        }
    }
}
