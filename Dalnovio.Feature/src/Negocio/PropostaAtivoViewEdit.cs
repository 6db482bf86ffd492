/*
 * Edits the equipment a proposal expects to get back: an asset picked through a customer-filtered
 * search lookup, two flags, and a pickup address edited by a nested EnderecoViewEdit inside a tab.
 * CreateComponents, ConfigureLookups, RegisterDefaultEvents, GetLayout and Bind each drive the
 * nested address editor as well as this view. Whenever the current record changes,
 * OnChangedCurrent reloads the proposal and the asset, rebuilds the lookup's filters from them,
 * and makes sure the nested editor has an address object. Saves go to PropostaAtivoController, and
 * only inserts and updates require an asset.
 */
using System;

using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Negocio;
using System.Linq.Expressions;

namespace Dalnovio.Feature.Negocio
{
    public class PropostaAtivoViewEdit : YodaViewEdit<PropostaAtivoEntity>
    {
        private PropostaAtivoController Controller { get; set; }

        private AtivoClienteViewLookup AtivoLookup { get; set; }
        private SearchLookUpEdit le_ativo { get; set; }
        private TextEdit te_ativo { get; set; }
        XtraTabControl tc_detalhe { get; set; }
        CheckEdit ce_endereco_confirmado { get; set; }
        CheckEdit ck_complementado { get; set; }
        XtraTabPage tp_detalhe_endereco_principal { get; set; }

        /// <summary>
        /// Nested editor for the pickup address. The calls this class forwards create its controls,
        /// lookups and events, and its layout is placed inside tp_detalhe_endereco_principal.
        /// </summary>
        EnderecoViewEdit EnderecoPrincipalViewLayout { get; set; }
        public PropostaAtivoViewEdit() :
            base("No caption defined.")
        {
            this.Controller = new PropostaAtivoController();
            this.EnderecoPrincipalViewLayout = new EnderecoViewEdit();
        }

        public override YodaController<PropostaAtivoEntity> GetController()
        {
            return Controller;
        }

        public override string GetCaption()
        {
            return "Equipamento a ser devolvido";
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            this.le_ativo = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            // The asset lookup starts disabled, and nothing in this class enables it again.
            this.le_ativo.Enabled = false;
            this.te_ativo = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();
            this.ce_endereco_confirmado = LayoutControlComponentDesigner.CheckEdit().Create("");
            this.ck_complementado = LayoutControlComponentDesigner.CheckEdit().Create("");
            this.tp_detalhe_endereco_principal = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Endereço de retirada");
            this.EnderecoPrincipalViewLayout.CreateComponents();
        }

        public override void OnChangedCurrent(PropostaAtivoEntity a_entity)
        {
            base.OnChangedCurrent(a_entity);

            // Filters left from the previous record are dropped first, so the constraints pushed
            // below are built from this record only.
            AtivoLookup.ClearConstraints();
            var PessoaFisica = default(Guid?);
            // The proposal is found by matching its propostaopcao to this record's id_proposta.
            // Its id_cliente and its Negocio data feed the filter and the flag below.
            var Proposta = new PropostaController().RetriveOne(x => x.propostaopcao == a_entity.id_proposta);

            // The person is taken from the asset that shares this record's objetoservico. When no
            // asset matches, the proposal's business person is used instead.
            var Ativo = new YodaRepository<Dalnovio.Feature.Produto.AtivoEntity>(false).RetriveOne(x => x.objetoservico == a_entity.id_objetoservico);
            if (Ativo != null)
            {
                PessoaFisica = Ativo.pessoafisica_id;
            }
            var CondicaoAtivo = new AtivoClienteEntity();

            AtivoLookup.PushConstraint("id_cliente", () => Proposta.id_cliente, true);
            if (PessoaFisica.HasValue == false)
            {
                PessoaFisica = Proposta.Negocio.pessoafisica;
            }

            // The condition text joins situacao '5' with this record's own objetoservico, so the
            // asset already linked to the record can be listed together with the others.
            AtivoLookup.PushCondition(new YodaExpConditionEquals<AtivoClienteEntity>("situacao", "'5' or t1.objetoservico = '" + a_entity.id_objetoservico.ToString() + "'"));

            // With no pickup address id, a blank EnderecoEntity is attached so that the nested
            // editor, bound to Endereco, has an object to edit.
            if (a_entity.id_endereco_retirada == null)
            {
                a_entity.Endereco = new EnderecoEntity() { };
            }
            // Runs after every constraint and condition is in place.
            AtivoLookup.Refresh();

            // The complement flag is shown or hidden by the complementacontrato setting of the
            // proposal's business area.
            this.ck_complementado.UpdateUI(() =>
            {
                ShowHideControl(this.ck_complementado, Proposta.Negocio.AreaNegocio.complementacontrato);
            });


        }
        public override TableLayoutControlDesigner GetLayout()
        {
            base.LayoutViewEdit.AddRows(3);
            base.LayoutViewEdit.GetRow()
                .NewItem(le_ativo, 1, 4, 1, true).SetItemText("Ativo")
               .BackToRow()
               .NewItem(te_ativo, 5, 4, 1, true)
               .BackToRow()
               .BackToLayoutControl()
               .GetRow()
               .NewItem(ce_endereco_confirmado, 1, 4, 1, true).SetItemText("Endereço Confirmado?")
               .BackToRow()
               .NewItem(ck_complementado, 9, 4, 1, true).SetItemText("Complementado?")
               .BackToRow()
               .BackToLayoutControl()
                .GetRow().NewItem(tc_detalhe, 1, true)
                .BackToRow()
                .BackToLayoutControl()
               .Build();
            GetLayoutDetalheEnderecos();
            return base.LayoutViewEdit;
        }

        private void GetLayoutDetalheEnderecos()
        {
            this.tp_detalhe_endereco_principal.Controls.Add(this.EnderecoPrincipalViewLayout.GetLayout().Layout);
        }

        public override void Bind(PropostaAtivoEntity a_entity)
        {
            base.Bind(a_entity);
            base.BindTo(AtivoLookup, "Ativo");
            // The nested editor binds through this view to the Endereco property of the current
            // entity.
            this.EnderecoPrincipalViewLayout.Bind(this, "Endereco");
            base.BindTo(this.ce_endereco_confirmado, "endereco_confirmado");
            base.BindTo(this.ck_complementado, "complementado");
        }

        public override void RegisterRequestsActions()
        {
            RegisterRequestEvent(a_sender => { return Controller.Insert(a_sender as PropostaAtivoEntity); }, YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(a_sender => { return Controller.Update(a_sender as PropostaAtivoEntity); }, YodaViewAutoSaveRule.Update);
            RegisterRequestEvent(a_sender => { return Controller.Delete(a_sender as PropostaAtivoEntity); }, YodaViewAutoSaveRule.Delete);
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
        }

        public override YodaValidator<PropostaAtivoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var Validator = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // An asset counts as missing when id_objetoservico is null or Guid.Empty.
                Validator.Push(le_ativo, x => (x.id_objetoservico == null || x.id_objetoservico == Guid.Empty), "O Ativo é obrigatório");
            }
            return Validator;
        }

        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            EnderecoPrincipalViewLayout.RegisterDefaultEvents();
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Built from the two controls made in CreateComponents, so that stage must run before
            // this one. Bind and OnChangedCurrent both use this instance.
            AtivoLookup = new AtivoClienteViewLookup(this, le_ativo, te_ativo);
            EnderecoPrincipalViewLayout.ConfigureLookups();
        }
    }
}
