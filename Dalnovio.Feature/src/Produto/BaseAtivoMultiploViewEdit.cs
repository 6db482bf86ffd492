/*
 * Edit form for a BaseAtivoMultiploEntity record. It creates the lookup, text, numeric and date
 * editors, lays them out on a grid with a tab control, binds them to entity fields and validates
 * them before insert or update. Loading a record or choosing a product calls AtualizaAtributos,
 * which merges the product's attribute definitions with stored AtivoAtributoEntity rows into
 * AtivoAtributos. The attribute button, the validator and the current entity's Atributos all use
 * that list. Choosing an establishment re-filters the stock-location lookup. ConfigureLookups,
 * GetLayout, Bind and the event hooks all read the control fields, so CreateComponents must run
 * before them.
 */
using Dalnovio.Common.Resource;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Produto
{
    public class BaseAtivoMultiploViewEdit : YodaViewEdit<BaseAtivoMultiploEntity>
    {
        private BaseAtivoMultiploController Controller { get; set; }
        /// <summary>
        /// Attribute definitions for the selected product, as returned by GetAtributosByProduto.
        /// When this is null or empty the attribute button is hidden, and the required-attribute
        /// check cannot fail on its first branch.
        /// </summary>
        private List<AtributoEntity> Atributos { get; set; }
        /// <summary>
        /// After AtualizaAtributos, this holds one entry per attribute in Atributos: stored rows
        /// that match one of them, plus new rows for the rest. Each call assigns a new list, so any
        /// entity still holding the previous list keeps the old entries.
        /// </summary>
        private List<AtivoAtributoEntity> AtivoAtributos { get; set; }

        private GrupoEmpresarialViewLookup GrupoEmpresarialLookup { get; set; }
        private EstabelecimentoViewLookup EstabelecimentoLookup { get; set; }
        private ProdutoViewLookup ProdutoLookup { get; set; }
        private LocalDeEstoqueViewLookup LocalDeEstoqueLookup { get; set; }

        public SearchLookUpEdit le_grupoempresarial { get; set; }
        public SearchLookUpEdit le_estabelecimento { get; set; }
        public TextEdit te_grupoempresarial { get; set; }
        public TextEdit te_estabelecimento { get; set; }
        public SearchLookUpEdit le_produto { get; set; }
        public TextEdit te_produto { get; set; }
        private DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }
        TextEdit te_detentor_atual { get; set; }
        public SearchLookUpEdit le_localdeestoque { get; set; }
        public TextEdit te_localdeestoque { get; set; }

        public SimpleButton btn_inseriratributos { get; set; }
        public TextEdit te_nota_fiscal { get; set; }
        public TextEdit te_origem { get; set; }
        public CalcEdit ce_valor_aquisicao { get; set; }
        public DateEdit de_data_aquisicao { get; set; }
        TextEdit te_prefixo_numeroserie { get; set; }


        TableLayoutControlDesigner LayoutDetalheGeral { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_detalhe_geral { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_detalhe_itens { get; set; }
        private MemoEdit me_observacao { get; set; }
        public SpinEdit se_quantidade { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_detalhe_anexo { get; set; }

        /// <summary>
        /// Browser shown on the serial-number tab, filtered by the current record's id in
        /// RegisterDetailsConstraints.
        /// </summary>
        private BaseAtivoMultiploItemViewBrowserEditDetail BaseAtivoMultiploItemBrowserEditDetail { get; set; }
        private AtivoViewBrowserEditDetail AtivoViewBrowserEditDetail { get; set; }

        /// <summary>
        /// Runs when the form's current record changes. The stock-location editor is always
        /// disabled here, and only EventEstabelecimentoOnChanged re-enables it. The establishment
        /// editor is editable only while the record has no key, so a saved record keeps its
        /// establishment.
        /// </summary>
        public override void OnChangedCurrent(BaseAtivoMultiploEntity entity)
        {
            base.OnChangedCurrent(entity);
            le_localdeestoque.Enabled = false;
            if (entity != null)
            {
                le_estabelecimento.Enabled = entity.KeyIsNull();
                // The record's id is passed explicitly. Without it, AtualizaAtributos would fall
                // back to GetCurrent().id.
                AtualizaAtributos(entity.produto, entity.id);
            }

            // The prefix box is shown or hidden depending on whether any configuration row
            // matches. When the record has an establishment with a non-empty prefixo_num_serie,
            // that prefix is written into the box; otherwise the box keeps its previous text.
            if (te_prefixo_numeroserie != null)
            {
                // The configuration table is queried on every record change. The valor column is
                // compared with the string "True", which is what bool.ToString returns for true,
                // so a row holding "true" in lower case would not match.
                bool config_numero_serie = new ConfiguracoesController().RetriveAll(x => x.campo == (int)LocacoesConfig.UtilizaPrefixoNumeroSerie && x.valor == true.ToString() && x.aplicacao == (int)Aplicacoes.dalvanixLocacoes).Count > 0;
                te_prefixo_numeroserie.UpdateUI(() => ShowHideControl(te_prefixo_numeroserie, !config_numero_serie));

                if (entity != null && entity.estabelecimento.HasValue)
                {

                    EstabelecimentoEntity t_estabelecimento = new EstabelecimentoEntity();
                    // FirstOrDefault yields null when no establishment has this key; the check
                    // below handles that case.
                    t_estabelecimento = new EstabelecimentoController().RetriveAll(x => x.estabelecimento == entity.estabelecimento)
                        .FirstOrDefault();

                    if (t_estabelecimento != null && !String.IsNullOrEmpty(t_estabelecimento.prefixo_num_serie))
                    {
                        te_prefixo_numeroserie.UpdateUI(() => te_prefixo_numeroserie.Text = t_estabelecimento.prefixo_num_serie);
                    }
                }
            }



        }

        /// <summary>
        /// Handler for establishment changes, registered in RegisterDefaultEvents. For an
        /// establishment with a key, the stock-location lookup is limited to that establishment and
        /// refreshed, and it is enabled only for a new record. Otherwise the chosen location is
        /// cleared and the editor is disabled.
        /// </summary>
        private void EventEstabelecimentoOnChanged(EstabelecimentoEntity a_entity)
        {
            if (!a_entity.KeyIsNull())
            {
                // Constraints are cleared before the push so the lookup is filtered by this
                // establishment alone.
                LocalDeEstoqueLookup.ClearConstraints();
                // The value is supplied as a lambda capturing a_entity, so it is read when the
                // lookup evaluates the constraint.
                LocalDeEstoqueLookup.PushConstraint("estabelecimento", () => a_entity.estabelecimento, true);
                LocalDeEstoqueLookup.Refresh();
                le_localdeestoque.Enabled = base.GetCurrent().KeyIsNull();
            }
            else
            {
                le_localdeestoque.EditValue = null;
                le_localdeestoque.Enabled = false;
            }

            if (string.IsNullOrEmpty(a_entity.prefixo_num_serie))
            {
                te_prefixo_numeroserie.UpdateUI(() => te_prefixo_numeroserie.Text = a_entity.prefixo_num_serie);
            }

        }




        /// <summary>
        /// Needs ConfigureLookups to have run first, since EstabelecimentoLookup is used here.
        /// </summary>
        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            te_produto.TextChanged += Preenche_Detentor_Atual;
            EstabelecimentoLookup.RegisterEventOnChanged(EventEstabelecimentoOnChanged);
        }

        /// <summary>
        /// Fires on every text change of te_produto. It assigns the AtivoAtributos list reference,
        /// not a copy, to the current entity, so later changes to that same list are seen by the
        /// entity.
        /// </summary>
        protected void Preenche_Detentor_Atual(object sender, EventArgs e)
        {
            base.GetCurrent().Atributos = AtivoAtributos;
        }


        /// <summary>
        /// The caption passed to base is a placeholder; GetCaption returns the title actually used.
        /// The controller and both detail browsers are created once per form instance.
        /// </summary>
        public BaseAtivoMultiploViewEdit() : base("No caption defined.")
        {
            this.Controller = new BaseAtivoMultiploController();
            this.AtivoViewBrowserEditDetail = new AtivoViewBrowserEditDetail();
            this.BaseAtivoMultiploItemBrowserEditDetail = new BaseAtivoMultiploItemViewBrowserEditDetail();
        }

        public override YodaController<BaseAtivoMultiploEntity> GetController()
        {
            return this.Controller;
        }

        /// <summary>
        /// Only creates the controls; their layout is built in GetLayout and their data binding in
        /// Bind. te_nota_fiscal accepts digits only, up to 9 characters, and te_origem is limited
        /// to 150 characters.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();

            this.me_observacao = LayoutControlComponentDesigner.MemoEdit().Create();

            this.le_grupoempresarial = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(false);
            this.le_estabelecimento = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.le_produto = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_grupoempresarial = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_estabelecimento = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_produto = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();
            this.te_detentor_atual = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.le_localdeestoque = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            // Starts disabled; it is enabled only after a keyed establishment is chosen on a new
            // record.
            this.le_localdeestoque.Enabled = false;
            this.te_localdeestoque = LayoutControlComponentDesigner.TextEdit().Create(false);

            this.btn_inseriratributos = LayoutControlComponentDesigner.Button().CreateSimpleButton(null, true);
            this.btn_inseriratributos.Text = @"Inserir Atributos";
            // Clicking opens the attribute dialog through InserirAtributos.
            this.btn_inseriratributos.Click += InserirAtributos;
            this.te_origem = LayoutControlComponentDesigner.TextEdit().Create(true);
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_origem, 150);
            this.te_nota_fiscal = LayoutControlComponentDesigner.TextEdit().Create(true);
            LayoutControlComponentDesigner.TextEdit().OnlyNumber(te_nota_fiscal);
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_nota_fiscal, 9);
            this.ce_valor_aquisicao = LayoutControlComponentDesigner.CalcEdit().Create();
            this.de_data_aquisicao = LayoutControlComponentDesigner.DateEdit().Create(true);
            te_prefixo_numeroserie = LayoutControlComponentDesigner.TextEdit().Create(false);



            // Both tab pages must exist before GetLayoutDetalheGeral adds content to
            // tp_detalhe_geral and RegisterDetails attaches the item browser to tp_detalhe_itens.
            this.tp_detalhe_itens = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, @"Números de Série");
            this.tp_detalhe_geral = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, @"Informações Adicionais");
            se_quantidade = LayoutControlComponentDesigner.SpinEdit().Create();
            }

        /// <summary>
        /// Does nothing when the product has no attributes, and the button is hidden in that case
        /// anyway. The dialog receives the AtivoAtributos list. The finally block reassigns that
        /// list to the current entity even if the dialog throws, so whatever the dialog did to the
        /// list is carried onto the entity.
        /// </summary>
        private void InserirAtributos(object sender, EventArgs e)
        {
            if (Atributos.Count > 0)
            {
                Ativo_Atributo atrib = new Ativo_Atributo(AtivoAtributos);

                try
                {
                    atrib.CallForm(false, false, true);
                }
                finally
                {
                    base.GetCurrent().Atributos = AtivoAtributos;
                }
            }
        }

       
        /// <summary>
        /// Builds a one-column layout holding only the observation memo and places it inside the
        /// additional-information tab page. It is called from GetLayout after the main grid is
        /// built.
        /// </summary>
        private void GetLayoutDetalheGeral()
        {
            this.LayoutDetalheGeral = new TableLayoutControlDesigner(1, true);
            this.LayoutDetalheGeral.GetRow()
            
                .NewItem(this.me_observacao, 1, 12, 3, true)
                .SetItemText("Observação", true, false)
                .BackToRow()
                .BackToLayoutControl()
            .Build();
            tp_detalhe_geral.Controls.Add(this.LayoutDetalheGeral.Layout);

        }

        /// <summary>
        /// Each row places items side by side. An item's second argument equals the previous item's
        /// second plus third arguments: for example 1, then 1+4=5, then 5+5=10, and 10+3=13. Each
        /// row therefore covers columns 1 through 12, and the nota fiscal row works the same way
        /// (1, 3, 9, 11). The tab control fills the last row.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            base.LayoutViewEdit.AddRows(9);
            this.LayoutViewEdit
                .GetRow()
                    .NewItem(this.le_grupoempresarial, 1, 4, 1, true)
                        .SetItemText("Grupo Empresarial", true, false)
                        .BackToRow()
                    .NewItem(this.te_grupoempresarial, 5, 8, 1, true)
                        .BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(this.le_estabelecimento, 1, 4, 1, true)
                        .SetItemText("Estabelecimento", true, false)
                        .BackToRow()
                    .NewItem(this.te_estabelecimento, 5, 8, 1, true)
                        .BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(this.le_produto, 1, 4, 1, true)
                            .SetItemText("Produto", true, false)
                        .BackToRow()
                    .NewItem(this.te_produto, 5, 5, 1, true)
                        .BackToRow()
                    .NewItem(te_prefixo_numeroserie, 10, 3, 1, true)
                        .SetItemText("Núm. Prefixo", true, false)
                    .BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                .NewItem(le_localdeestoque, 1, 4, 1, true)
                    .SetItemText("Local de Estoque", true, false)
                    .BackToRow()
                .NewItem(te_localdeestoque, 5, 5, 1, true)
                .BackToRow()
                .NewItem(se_quantidade, 10, 3, 1, true)
                .SetItemText("Quantidade de itens", true, false)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(te_nota_fiscal, 1, 2, 1, true)
                        .SetItemText("Nota Fiscal", true, false)
                        .BackToRow()
                    .NewItem(te_origem, 3, 6, 1, true)
                        .SetItemText("Origem", true, false)
                    .BackToRow()
                    .NewItem(de_data_aquisicao, 9, 2, 1, true)
                        .SetItemText("Data Aquisição", true, false)
                    .BackToRow()
                    .NewItem(ce_valor_aquisicao, 11, 2, 1, true)
                    .SetItemText("Valor Aquisição", true, false)
                    .BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(btn_inseriratributos, 1, 4, 1, true)
                        .BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(tc_detalhe, 1, true)
                        .BackToRow()
                    .BackToLayoutControl()
                .Build();

            // Fills the additional-information tab; it needs tp_detalhe_geral from
            // CreateComponents.
            GetLayoutDetalheGeral();

            return this.LayoutViewEdit;
        }

        /// <summary>
        /// Attaches the item browser to the serial-number tab, so that tab lists the rows belonging
        /// to this record.
        /// </summary>
        public override void RegisterDetails(BaseAtivoMultiploEntity a_entity)
        {
            base.RegisterDetails(a_entity);

            this.RegisterDetail(this.tp_detalhe_itens, this.BaseAtivoMultiploItemBrowserEditDetail);
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            // The id is read through a lambda, so the detail is filtered by whichever record is
            // current when the constraint is evaluated, not by the one current at registration.
            this.BaseAtivoMultiploItemBrowserEditDetail.PushConstraint("lancamentomultiploativo", () => base.GetCurrent().id, true);
        }
        /// <summary>
        /// Each editor or lookup is bound to an entity member by name. Some names differ from the
        /// control names: ce_valor_aquisicao maps to precocompra and se_quantidade to
        /// quantidadeitens.
        /// </summary>
        public override void Bind(BaseAtivoMultiploEntity a_entity)
        {
            base.Bind(a_entity);

            BindTo(this.me_observacao, "observacao");

            BindTo(this.GrupoEmpresarialLookup, "GrupoEmpresarial");
            BindTo(this.EstabelecimentoLookup, "Estabelecimento");
            BindTo(this.ProdutoLookup, "Produto");
            BindTo(this.LocalDeEstoqueLookup, "LocalDeEstoque");
            BindTo(this.te_nota_fiscal, "nota_fiscal");
            BindTo(this.te_origem, "origem");
            BindTo(this.de_data_aquisicao, "data_aquisicao");
            BindTo(this.ce_valor_aquisicao, "precocompra");
            BindTo(this.se_quantidade, "quantidadeitens");
        }

        /// <summary>
        /// Each save action calls the matching controller method. The sender is cast with as, which
        /// yields null if the sender is not a BaseAtivoMultiploEntity.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestEvent((a_sender) => this.Controller.Insert(a_sender as BaseAtivoMultiploEntity), YodaViewAutoSaveRule.Insert);
            base.RegisterRequestEvent((a_sender) => this.Controller.Update(a_sender as BaseAtivoMultiploEntity), YodaViewAutoSaveRule.Update);
            base.RegisterRequestEvent((a_sender) => this.Controller.Delete(a_sender as BaseAtivoMultiploEntity), YodaViewAutoSaveRule.Delete);

        }

        /// <summary>
        /// Delete runs only the base validator. For insert and update, each Push pairs a control
        /// with a predicate describing the failing state and the message shown for it.
        /// </summary>
        public override YodaValidator<BaseAtivoMultiploEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var t_validate = base.GetValidator(a_autoSaveAction);

            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                t_validate.Push(this.le_grupoempresarial, x => x.grupoempresarial_id == null || x.grupoempresarial_id == Guid.Empty, @"O Grupo Empresarial é obrigatório");
                t_validate.Push(this.le_estabelecimento, x => x.estabelecimento == null || x.estabelecimento == Guid.Empty, @"O Estabelecimento é obrigatório");
                t_validate.Push(this.le_produto, x => x.produto == null || x.produto == Guid.Empty, @"O produto é obrigatório");
                // Fails when the product has attributes but AtivoAtributos is null or empty. It
                // also fails when any entry's Atributo is of type Componente, marked obrigatorio,
                // and has no id_componente. Example: with one required Componente attribute whose
                // id_componente is Guid.Empty, saving is refused with "Existem atributos
                // obrigatórios".
                t_validate.Push(this.le_produto, x => (((Atributos != null && Atributos.Count > 0) && (AtivoAtributos == null || AtivoAtributos.Count == 0)) || AtivoAtributos.Exists(y => y.Atributo.tipo == TipoAtributo.Componente && y.Atributo.obrigatorio == true && (y.id_componente == null || y.id_componente == Guid.Empty))), @"Existem atributos obrigatórios");
                t_validate.Push(this.le_localdeestoque, x => x.localdeestoque == null || x.localdeestoque == Guid.Empty, @"O Local de Estoque é obrigatório");
                // A quantity of 0 or any negative value fails; 1 passes.
                t_validate.Push(this.se_quantidade, x => x.quantidadeitens <= 0, @"A quantidade de itens deve ser maior que 0");
            }

            return t_validate;
        }

        /// <summary>
        /// Each lookup ties a search editor to its companion text box. Establishments are limited
        /// to the session's current grupoempresarial, and products to those with both
        /// controlaativolocacao and locacao true. The stock-location lookup starts unfiltered until
        /// an establishment is chosen.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            this.GrupoEmpresarialLookup = new GrupoEmpresarialViewLookup(this, this.le_grupoempresarial, this.te_grupoempresarial);

            this.EstabelecimentoLookup = new EstabelecimentoViewLookup(this, this.le_estabelecimento, this.te_estabelecimento);
            this.EstabelecimentoLookup.PushConstraint("grupoempresarial", () => SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id, false);

            this.ProdutoLookup = new ProdutoViewLookup(this, this.le_produto, this.te_produto);
            this.ProdutoLookup.PushConstraint("controlaativolocacao", () => true, true);
            this.ProdutoLookup.PushConstraint("locacao", () => true, true);

            this.LocalDeEstoqueLookup = new LocalDeEstoqueViewLookup(this, this.le_localdeestoque, this.te_localdeestoque);



        }

        public override string GetCaption()
        {
            return "Lançamento Múltiplo de Equipamento";
        }

        /// <summary>
        /// The product-change handler is attached and detached through the base class's register
        /// and unregister hooks, instead of being added directly as in RegisterDefaultEvents.
        /// </summary>
        public override void RegisterAndUnregisterEvents()
        {
            base.RegisterAndUnregisterEvents();
            
            base.SetRegisterEvent(() =>
            {
                if (this.ProdutoLookup != null)
                {
                    this.ProdutoLookup.RegisterEventOnChanged(this.EventProdutoOnChanged);
                }
            });

            base.SetUnregisterEvent(() =>
            {
                this.ProdutoLookup.ClearEvents();
            });
        }

        /// <summary>
        /// No id is passed here, so AtualizaAtributos uses GetCurrent().id to find stored rows.
        /// </summary>
        private void EventProdutoOnChanged(ProdutoEntity a_entity)
        {
            AtualizaAtributos(a_entity.produto);
        }

        /// <summary>
        /// Rebuilds Atributos and AtivoAtributos for a product. Example: the product has attributes
        /// A and B, and the stored rows for this record cover A and C. The join keeps A and drops
        /// C, because C is not among the product's attributes. The loop then adds a new row for B
        /// with a fresh key and objetoservico set to the record id. The result is [A stored, B
        /// new], and each entry has Atributo set.
        /// </summary>
        private void AtualizaAtributos(Guid? a_produto, Guid? a_id = null)
        {
            var atributoController = new AtributoController();
            Atributos = atributoController.GetAtributosByProduto(a_produto);
            // The button is hidden when the product has no attributes.
            btn_inseriratributos.UpdateUI(() => this.ShowHideControl(btn_inseriratributos, Atributos == null || Atributos.Count == 0));
            // The list is reset first, so entries from a previously chosen product are never kept.
            AtivoAtributos = new List<AtivoAtributoEntity>();

            if (Atributos != null && Atributos.Count > 0)
            {
                Guid? t_id;
                if (a_id.HasValue)
                {
                    t_id = a_id.Value;
                }
                else
                {
                    t_id = base.GetCurrent().id;
                }
                // The join matches id_atributo against each attribute's atributo key and keeps the
                // stored row, so only rows for attributes the product still has remain.
                AtivoAtributos = new YodaRepository<AtivoAtributoEntity>(false).RetriveAll(x => x.objetoservico == t_id.Value).Join(Atributos, atributos_antigos => atributos_antigos.id_atributo, atributos_corretos => atributos_corretos.atributo, (atributos_antigos, atributos_corretos) => atributos_antigos).ToList();
                if (AtivoAtributos == null)
                {
                    AtivoAtributos = new List<AtivoAtributoEntity>();
                }

                foreach (AtributoEntity Atributo in Atributos)
                {
                    AtivoAtributoEntity item = AtivoAtributos.Find(x => x.id_atributo == Atributo.atributo);
                    if (item == null)
                    {
                        item = new AtivoAtributoEntity();
                        item.ativoatributo = Guid.NewGuid();
                        item.id_atributo = Atributo.atributo;
                        item.objetoservico = t_id.Value;
                        AtivoAtributos.Add(item);
                    }
                    // Atributo is set on both stored and new rows, because the validator reads its
                    // tipo and obrigatorio values.
                    item.Atributo = Atributo;
                }
            }
        }
    }
}
