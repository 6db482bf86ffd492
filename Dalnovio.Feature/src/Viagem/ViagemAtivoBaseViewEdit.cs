/*
 * Edit form for a travel equipment record: the user picks a product, and that choice drives which
 * equipment the second lookup may offer. OnChangedCurrent and the product lookup's change event
 * both end in EventProdutoOnChanged. That handler enables and filters AtivoLookup from three
 * inputs: the chosen product, the current entity's viagem_retirada flag and the stored
 * objetoservicobase. OnChangedCurrent must therefore have stored ViagemAtivo and objetoservicobase
 * before the handler runs. Saves go through ViagemAtivoBaseController, and a product is required
 * for every save except Delete.
 */
using DevExpress.XtraEditors;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;

namespace Dalnovio.Feature.Viagem
{
    public class ViagemAtivoBaseViewEdit : YodaViewEdit<ViagemAtivoBaseEntity>
    {
        private ViagemAtivoBaseController Controller { get; set; }
        /// <summary>
        /// Current entity kept by OnChangedCurrent; EventProdutoOnChanged reads its viagem_retirada
        /// flag to pick the equipment filter.
        /// </summary>
        private ViagemAtivoBaseEntity ViagemAtivo { get; set; }
        private ProdutoViewLookup ProdutoLookup { get; set; }
        /// <summary>
        /// Holds the current entity's value, set in OnChangedCurrent. When the current entity has
        /// none, this is Guid.Empty and the equipment filter uses that.
        /// </summary>
        private Guid objetoservicobase { get; set; }
        private BaseAtivoViewLookup AtivoLookup { get; set; }

        private SearchLookUpEdit le_produto { get; set; }
        private TextEdit te_produto { get; set; }
        private SearchLookUpEdit le_ativo { get; set; }
        private TextEdit te_ativo { get; set; }
        private CheckEdit ck_viagem_retirada { get; set; }
        private MemoEdit me_observacao { get; set; }

        public ViagemAtivoBaseViewEdit() : base()
        {
            this.Controller = new ViagemAtivoBaseController();
        }

        public override YodaController<ViagemAtivoBaseEntity> GetController()
        {
            return this.Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            this.le_produto = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_produto = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.le_ativo = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_ativo = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.ck_viagem_retirada = LayoutControlComponentDesigner.CheckEdit().Create("");
            // The retirada flag is bound in Bind but shown read-only here, because it is meant to
            // change the equipment filter rather than be edited in this form.
            this.ck_viagem_retirada.Enabled = false;
            this.me_observacao = LayoutControlComponentDesigner.MemoEdit().Create();
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Three rows are added to match the three GetRow chains below: product lookup with its
            // text box, equipment lookup with its text box, then the observation memo.
            this.LayoutViewEdit.AddRows(3);
                this.LayoutViewEdit.GetRow()
                    .NewItem(le_produto, 1, 4, 1, true)
                    .SetItemText("Produto", true, false)
                .BackToRow()
                .NewItem(te_produto, 5, 8, 1, true)
                .BackToRow()
            .BackToLayoutControl()
				.GetRow()
                    .NewItem(le_ativo, 1, 4, 1, true)
                    .SetItemText("Equipamento", true, false)
                .BackToRow()
                .NewItem(te_ativo, 5, 8, 1, true).
                BackToRow().
            BackToLayoutControl().
            GetRow().
                NewItem(me_observacao, 1, 12, 1, true).
                    SetItemText("Observação", true, false).
                BackToRow().
            BackToLayoutControl().
            Build();
            return this.LayoutViewEdit;
        }

        public override void Bind(ViagemAtivoBaseEntity a_entity)
        {
            base.Bind(a_entity);
            // BindTo receives the lookups created in ConfigureLookups, so these lookups must exist
            // before Bind runs or null is bound.
            this.BindTo(this.ProdutoLookup, "Produto");
            this.BindTo(this.AtivoLookup, "Ativo");
            this.BindTo(this.ck_viagem_retirada, "viagem_retirada");
            this.BindTo(this.me_observacao, "observacao");
        }

        public override void OnChangedCurrent(ViagemAtivoBaseEntity entity)
        {
            base.OnChangedCurrent(entity);
            // A ProdutoEntity holding only the current produto lets the same handler serve both
            // entity changes and product lookup changes.
            ProdutoEntity produtoEntity = new ProdutoEntity();
            produtoEntity.produto = entity.produto;
            this.ViagemAtivo = entity;
            if (entity.objetoservicobase != null)
            {
                this.objetoservicobase = entity.objetoservicobase.Value;
            }
            else
            {
                this.objetoservicobase = Guid.Empty;
            }
            // Called last because the handler reads ViagemAtivo and objetoservicobase, which are
            // set just above.
            EventProdutoOnChanged(produtoEntity);
        }

        public override void RegisterRequestsActions()
        {
            this.RegisterRequestEvent((object a_sender) => this.Controller.Insert(a_sender as ViagemAtivoBaseEntity), YodaViewAutoSaveRule.Insert);
            this.RegisterRequestEvent((object a_sender) => { return this.Controller.Update(a_sender as ViagemAtivoBaseEntity); }, YodaViewAutoSaveRule.Update);
            this.RegisterRequestEvent((object a_sender) => { return this.Controller.Delete(a_sender as ViagemAtivoBaseEntity); }, YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<ViagemAtivoBaseEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<ViagemAtivoBaseEntity> _validator = base.GetValidator(a_autoSaveAction);
            if(a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // The lambda is true when produto is null or Guid.Empty, the case that raises the
                // message; Delete skips this check so records without a product can still be
                // removed.
                _validator.Push(this.le_produto, (ViagemAtivoBaseEntity x) => (x.produto == null || x.produto == Guid.Empty) , "O Produto é obrigatório") ;
            }
            return _validator;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Wraps the editors made in CreateComponents, so that method must run first.
            this.ProdutoLookup = new ProdutoViewLookup(this, le_produto, te_produto);
            this.AtivoLookup = new BaseAtivoViewLookup(this, le_ativo, te_ativo);
        }

        private void EventProdutoOnChanged(ProdutoEntity a_entity)
        {
            // The equipment lookup is enabled only when the incoming product has a key; otherwise
            // the else branch clears any chosen equipment.
            le_ativo.Enabled = !a_entity.KeyIsNull();
            if (le_ativo.Enabled)
            {
                // Constraints from an earlier product are dropped first so they do not pile up;
                // the new lambda reads a_entity.produto each time it is evaluated.
                this.AtivoLookup.ClearConstraints();
                this.AtivoLookup.PushConstraint("produto", () => a_entity.produto, true);
                // With viagem_retirada set, the list is limited to equipment whose
                // objetoservicobase equals the stored value, and the lookup is then locked even
                // though a product is present.
                if (this.ViagemAtivo.viagem_retirada)
                {
                    this.AtivoLookup.PushCondition(new YodaExpConditionEquals<Dalnovio.Feature.Produto.BaseAtivoEntity>("objetoservicobase", $"'{this.objetoservicobase.ToString()}'"));
                    le_ativo.Enabled = false;
                }
                else
                {
                    // The value text is situacao '4' followed by an appended or-clause on
                    // t1.objetoservicobase. For example, with objetoservicobase Guid.Empty, the
                    // tail reads t1.objetoservicobase = '00000000-0000-0000-0000-000000000000'.
                    this.AtivoLookup.PushCondition(
                        new YodaExpConditionEquals<Dalnovio.Feature.Produto.BaseAtivoEntity>("situacao", $"'"+ 4.ToString() +"' or t1.objetoservicobase = '" + this.objetoservicobase.ToString() + "'"));
                }
                // The lookup is refreshed only on the enabled path, so the constraint and
                // condition above take effect in the list.
                this.AtivoLookup.Refresh();

            }
            else
            {
                this.le_ativo.EditValue = null;
                
            }
        }

        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            // ConfigureLookups must have created ProdutoLookup before this subscription, which
            // sends every product change through EventProdutoOnChanged.
            ProdutoLookup.RegisterEventOnChanged(EventProdutoOnChanged);
        }

        public override string GetCaption()
        {
            return "Equipamento";
        }

    }
}
