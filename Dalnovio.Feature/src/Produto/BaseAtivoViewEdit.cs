/*
 * Edit form for one equipment asset (BaseAtivoEntity), built on the YodaViewEdit framework.
 * CreateComponents creates the DevExpress editors, GetLayout places them and Bind ties them to
 * entity properties. The lookups cascade: picking an establishment filters the stock-location
 * lookup and fills the serial prefix, and picking a product reloads its attribute definitions.
 * OnChangedCurrent runs each time a record becomes current; it applies permission and
 * configuration rules, rebuilds the attribute lists and rebuilds the action menu. Atributos and
 * AtivoAtributos are shared by AtualizaAtributos, the attributes dialog, the current entity and
 * the validator; saves go through BaseAtivoController.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Dalnovio.API;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.GED;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
namespace Dalnovio.Feature.Produto
{
    public class BaseAtivoViewEdit : YodaViewEdit<BaseAtivoEntity>
    {
        #region Private Attributes
        /// <summary>
        /// Created once in the constructor; GetController returns it, and it serves the request
        /// actions, reloads and the availability toggle.
        /// </summary>
        private BaseAtivoController Controller { get; set; }
        /// <summary>
        /// Attribute definitions of the selected product, replaced on every AtualizaAtributos call
        /// and possibly null; they decide whether the attributes button shows and whether the
        /// validator demands attribute values.
        /// </summary>
        private List<AtributoEntity> Atributos { get; set; }
        /// <summary>
        /// Attribute values of this asset, rebuilt by AtualizaAtributos; the same list object goes
        /// to the Ativo_Atributo dialog and is assigned to the current entity's Atributos.
        /// </summary>
        private List<AtivoAtributoEntity> AtivoAtributos { get; set; }

        #endregion

        #region View Detail
        /// <summary>
        /// Detail browsers created in the constructor, attached to tab pages in RegisterDetails and
        /// filtered by the current record in RegisterDetailsConstraints.
        /// </summary>
        private LocacoesAtivoViewBrowserEditDetail LocacoesAtivoViewBrowserEditDetail { get; set; }
        private RastreabilidadeViewBrowserEditDetail RastreabilidadeViewBrowserEditDetail { get; set; }
        private AnexoViewBrowserEditDetail AnexoViewDetail { get; set; }
        #endregion

        #region Lookups
        /// <summary>
        /// Created in ConfigureLookups; each pairs a search editor with the text editor that shows
        /// the chosen record, and Bind ties each to an entity navigation property.
        /// </summary>
        private GrupoEmpresarialViewLookup GrupoEmpresarialLookup { get; set; }
        private EstabelecimentoLeanViewLookup EstabelecimentoLookup { get; set; }
        private ProdutoViewLookup ProdutoLookup { get; set; }
        private LocalDeEstoqueViewLookup LocalDeEstoqueLookup { get; set; }
        #endregion

        #region Components
        /// <summary>
        /// Editors are assigned in CreateComponents; before that call every one of these properties
        /// is null.
        /// </summary>
        public SearchLookUpEdit le_grupoempresarial { get; set; }
        public SearchLookUpEdit le_estabelecimento { get; set; }
        public TextEdit te_grupoempresarial { get; set; }
        public TextEdit te_estabelecimento { get; set; }
        public SearchLookUpEdit le_produto { get; set; }
        public TextEdit te_produto { get; set; }
        private TextEdit te_codigo { get; set; }
        private TextEdit te_prefixo_numeroserie { get; set; }
        private TextEdit te_numeroserie { get; set; }
        private DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }
        private TextEdit te_detentor_atual { get; set; }
        private ComboBoxEdit cb_situacao { get; set; }
        public SearchLookUpEdit le_localdeestoque { get; set; }
        public TextEdit te_localdeestoque { get; set; }
        public SimpleButton btn_inseriratributos { get; set; }
        public TextEdit te_nota_fiscal { get; set; }
        public TextEdit te_origem { get; set; }
        public CalcEdit ce_valor_aquisicao { get; set; }
        public DateEdit de_data_aquisicao { get; set; }

        private Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner LayoutDetalheGeral { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_detalhe_geral { get; set; }
        private MemoEdit me_observacao { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_detalhe_historico { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_detalhe_rastreabilidade { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_detalhe_anexo { get; set; }
        #endregion
        /// <summary>
        /// Runs whenever a record becomes current, including from UpdateEntity and the after-insert
        /// action. It resets the stock-location editor and gates the product and serial editors by
        /// permission for saved records. It then reloads attributes, rebuilds the action menu, and
        /// applies the serial-prefix setting.
        /// </summary>
        public override void OnChangedCurrent(BaseAtivoEntity entity)
        {
            base.OnChangedCurrent(entity);
            // The stock location starts disabled on every record change; only
            // EventEstabelecimentoOnChanged re-enables it, and only for unsaved records.
            if (this.le_localdeestoque != null)
            {
                this.le_localdeestoque.Enabled = false;

            }

            // For a saved record, product and serial number stay editable only with their own
            // permissions; a new record keeps the editors' existing state.
            if (!entity.KeyIsNull())
            {
                using (var AcessoController = new AcessoPerfilUsuarioController())
                {
                    le_produto.UpdateUI(() =>
                    {
                        le_produto.Enabled = AcessoController.TemPermissao(ModuloAcessoPerfilUsuario.Produtos, OperacaoAcessoPerfilUsuario.AlterarProdutoEquipamento, false);
                    });

                    te_numeroserie.UpdateUI(() =>
                    {
                        te_numeroserie.Enabled = AcessoController.TemPermissao(ModuloAcessoPerfilUsuario.Produtos, OperacaoAcessoPerfilUsuario.AlterarNumeroSerieEquipamento, false);
                    });

                }
            }

            if (entity != null)
            {
                // The establishment can be chosen only while the record has no key, so a saved
                // asset keeps its establishment.
                le_estabelecimento.Enabled = entity.KeyIsNull();
                // Passes the entity's own objetoservicobase, so stored attribute values are read
                // for this entity and not through GetCurrent().
                AtualizaAtributos(entity.produto, entity.objetoservicobase);

                // CriaBotoesOpcoes returns at once for a record without a key, so new records get
                // no availability action.
                CriaBotoesOpcoes(entity);
            }

            if (te_prefixo_numeroserie != null)
            {
                // True when the rentals application's serial-number prefix setting is set to the
                // text of true.
                var config_numero_serie = new ConfiguracoesController().RetriveAll(x => x.campo == (int)LocacoesConfig.UtilizaPrefixoNumeroSerie && x.valor == true.ToString() && x.aplicacao == (int)Aplicacoes.dalvanixLocacoes, null, false).Count > 0;

                // The second argument is the negated setting, matching the attributes button,
                // which is passed true when there is nothing to show; the prefix editor's
                // visibility therefore follows the setting.
                te_prefixo_numeroserie.UpdateUI(() =>
                {
                    this.ShowHideControl(te_prefixo_numeroserie, !config_numero_serie);
                });

                // When prefixes are in use, the prefix stays editable only for users with the
                // AlterarPrefixoNumeroSerie permission.
                if (config_numero_serie)
                {
                    using (var AcessoController = new AcessoPerfilUsuarioController())
                    {
                        te_prefixo_numeroserie.UpdateUI(() =>
                        {
                            te_prefixo_numeroserie.Enabled = AcessoController.TemPermissao(ModuloAcessoPerfilUsuario.Produtos, OperacaoAcessoPerfilUsuario.AlterarPrefixoNumeroSerie, false);
                        });
                    }
                }
            }

        }

        /// <summary>
        /// Cascade from the establishment lookup. With an establishment chosen, the stock-location
        /// lookup is limited to that establishment's locations, and the location editor is enabled
        /// only for unsaved records. The prefix editor then receives the establishment's prefix.
        /// With no establishment, the location is cleared and disabled.
        /// </summary>
        private void EventEstabelecimentoOnChanged(EstabelecimentoLeanEntity a_entity)
        {
            if (!a_entity.KeyIsNull())
            {
                LocalDeEstoqueEntity localEstoque = new LocalDeEstoqueEntity();

                // Constraints are cleared first so that only the newly chosen establishment
                // filters the list, not ones picked earlier.
                LocalDeEstoqueLookup.ClearConstraints();
                LocalDeEstoqueLookup
                    .PushConstraint(localEstoque.Property(x => x.estabelecimento), new YodaViewGetCurrentValue(() => { return a_entity.estabelecimento; }), true);
                LocalDeEstoqueLookup.Refresh();

                // A saved asset cannot change its stock location here, even when the establishment
                // event fires.
                this.le_localdeestoque.Enabled = this.GetCurrent().KeyIsNull();

                string numSerie = string.Empty;

                Guid estabelecimento = a_entity.estabelecimento;
                // The prefix is read from the full establishment record fetched by id and written
                // to the editor bound to prefixo_numero_serie, replacing whatever was typed.
                numSerie = new EstabelecimentoController().RetrieveById(estabelecimento).prefixo_num_serie;

                te_prefixo_numeroserie.UpdateUI(() =>
                {
                    te_prefixo_numeroserie.Text = numSerie;
                });

            }
            else
            {
                // Clearing the value keeps a location from an earlier establishment from staying
                // on the record.
                this.le_localdeestoque.EditValue = null;
                this.le_localdeestoque.Enabled = false;

            }
        }

        /// <summary>
        /// The product's text editor changes whenever a product is shown or picked, so the
        /// current-client field and the attribute list are refreshed at those moments.
        /// Establishment changes go to the cascade handler.
        /// </summary>
        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            te_produto.TextChanged += new System.EventHandler(this.Preenche_Detentor_Atual);

            EstabelecimentoLookup.RegisterEventOnChanged(EventEstabelecimentoOnChanged);
        }

        /// <summary>
        /// Shows the client of the asset's current version, or empty text when the version or
        /// client is null through the null-conditional chain. It also reattaches the shared
        /// attribute list to the entity after the product display changes.
        /// </summary>
        protected void Preenche_Detentor_Atual(object sender, EventArgs e)
        {
            this.te_detentor_atual.Text = this.GetCurrent().VersaoAtivoAtual?.Cliente?.nome;
            this.GetCurrent().Atributos = this.AtivoAtributos;

        }

        /// <summary>
        /// Controller and detail browsers live as long as the form; the lookups and editors are
        /// created later, by the framework's configuration calls.
        /// </summary>
        public BaseAtivoViewEdit() : base()
        {
            this.Controller = new BaseAtivoController();
            this.LocacoesAtivoViewBrowserEditDetail = new LocacoesAtivoViewBrowserEditDetail();
            this.RastreabilidadeViewBrowserEditDetail = new RastreabilidadeViewBrowserEditDetail();
            this.AnexoViewDetail = new AnexoViewBrowserEditDetail();
        }

        public override YodaController<BaseAtivoEntity> GetController()
        {
            return this.Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            te_codigo = LayoutControlComponentDesigner.TextEdit().Create(false);
            // The code shows the placeholder while its value is empty, as for a record not yet
            // saved.
            LayoutControlComponentDesigner.TextEdit().ConfigureEditNullText(te_codigo, "<Automático>");

            te_prefixo_numeroserie = LayoutControlComponentDesigner.TextEdit().Create(false);
            // The prefix accepts at most two characters, digits only.
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_prefixo_numeroserie, 2);
            LayoutControlComponentDesigner.TextEdit().OnlyNumber(te_prefixo_numeroserie);

            te_numeroserie = LayoutControlComponentDesigner.TextEdit().Create();
            // The maximum serial length comes from configuration, with "6" as the default, so an
            // unset setting limits the field to 6 characters.
            int configuracao = new ConfiguracoesController().getConfigurationInt(LocacoesConfig.QuantidadeMaximaDeCaracteresNumeroSerie, "6");
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_numeroserie, configuracao);

            me_observacao = LayoutControlComponentDesigner.MemoEdit().Create();
            le_grupoempresarial = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(false);

            le_estabelecimento = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();

            le_produto = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();

            te_grupoempresarial = LayoutControlComponentDesigner.TextEdit().Create(false);

            te_estabelecimento = LayoutControlComponentDesigner.TextEdit().Create(false);

            te_produto = LayoutControlComponentDesigner.TextEdit().Create(false);

            tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();
            te_detentor_atual = LayoutControlComponentDesigner.TextEdit().Create(false);
            // The status combo lists the SituacaoAtivo values and stays read-only; status changes
            // only through the availability action in the menu.
            cb_situacao = LayoutControlComponentDesigner.ComboBox().Create<SituacaoAtivo>(false, true);
            this.cb_situacao.Enabled = false;

            le_localdeestoque = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            // Disabled until an establishment is chosen, since the location list is filtered by
            // establishment.
            this.le_localdeestoque.Enabled = false;

            te_localdeestoque = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.btn_inseriratributos = LayoutControlComponentDesigner.Button().CreateSimpleButton();
            this.btn_inseriratributos.Text = "Inserir Atributos";
            this.btn_inseriratributos.Click += InserirAtributos;

            te_origem = LayoutControlComponentDesigner.TextEdit().Create();
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_origem, 150);

            te_nota_fiscal = LayoutControlComponentDesigner.TextEdit().Create();
            LayoutControlComponentDesigner.TextEdit().OnlyNumber(te_nota_fiscal);
            // The invoice number accepts digits only, up to nine of them.
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_nota_fiscal, 9);

            ce_valor_aquisicao = LayoutControlComponentDesigner.CalcEdit().Create();

            de_data_aquisicao = LayoutControlComponentDesigner.DateEdit().Create();

            // The first three tabs host detail browsers registered in RegisterDetails; the fourth
            // receives the observation layout from GetLayoutDetalheGeral.
            tp_detalhe_historico = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Locações");
            tp_detalhe_rastreabilidade = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Rastreabilidade");
            tp_detalhe_anexo = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Componentes");
            tp_detalhe_geral = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Informações Adicionais");

            me_observacao = LayoutControlComponentDesigner.MemoEdit().Create();
        }

        /// <summary>
        /// Rebuilds the action popup so it holds a single availability toggle for a saved record.
        /// All existing links are removed first, so repeated record changes do not stack items.
        /// Label, image and success text depend on whether the asset is manually unavailable. The
        /// permission flag is handed to AddItemMenu together with the refusal message.
        /// </summary>
        private void CriaBotoesOpcoes(BaseAtivoEntity entity)
        {
            if (entity.KeyIsNull()) return;
            while (this.LayoutView.pm_action.ItemLinks.Count() > 0) this.LayoutView.pm_action.ItemLinks.RemoveAt(0);

            var bt_inativar_image = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Close();
            var text_bt_inativar = "Inativar Equipamento";
            string msgSuccess = "O Equipamento agora está indisponível.";
            string msgErrorSemPemissao = "Usuário sem permissão para inativar equipamento.";

            // Captured by the click delegate, so the action toggles relative to the status the
            // record had when the menu was built.
            var manualmenteIndisponibilizado = entity.situacao == SituacaoAtivo.Manualmente_Indisponibilizado;

            bool permissao;
            using (var AcessoController = new AcessoPerfilUsuarioController())
            {
                // Making an asset available again needs no permission: the flag is true whenever
                // the asset is already manually unavailable.
                permissao = AcessoController.TemPermissao(ModuloAcessoPerfilUsuario.Produtos, OperacaoAcessoPerfilUsuario.InativarEquipamento, false) || manualmenteIndisponibilizado;
            }

            if (manualmenteIndisponibilizado)
            {
                text_bt_inativar = "Tornar Disponível";
                bt_inativar_image = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Select();
                msgSuccess = "O Equipamento agora está Disponível.";
            }

            this.AddItemMenu(
                YodaUtilPopupMenu.NewItem("bt_alterar_inatividade", text_bt_inativar, bt_inativar_image, delegate (object Sender, ItemClickEventArgs e)
                {
                    // Example: with situacao Manualmente_Indisponibilizado, inativar is false and
                    // the controller is asked to make the asset available; otherwise it is asked
                    // to make it unavailable.
                    AlternarIndisponibilizacao(entity, !manualmenteIndisponibilizado, msgSuccess);
                }),
                permissao,
                msgErrorSemPemissao
                );
        }

        /// <summary>
        /// Asks the controller to switch availability and shows its error message or the given
        /// success text. The record is reloaded through UpdateEntity in both cases, so status and
        /// menu always reflect the stored state.
        /// </summary>
        private void AlternarIndisponibilizacao(BaseAtivoEntity entity, bool inativar, string mensagemSucesso)
        {
            APIResultSet query_result = Controller.TornarIndisponivel(entity, inativar);

            if (query_result.HasError())
            {
                GUI.ErrorMessage(query_result.Mensagem);
            }
            else
            {
                GUI.InfoMessage(mensagemSucesso);
            }
            UpdateEntity();
        }

        /// <summary>
        /// Opens the attributes dialog only when the product defines attributes. The dialog gets
        /// the shared AtivoAtributos list, and that same list is assigned to the current entity
        /// afterwards, even if the dialog throws, because of the finally block.
        /// </summary>
        private void InserirAtributos(object sender, EventArgs e)
        {
            if (Atributos.Count > 0)
            {
                var formAtributos = new Ativo_Atributo(AtivoAtributos);
                try
                {
                    formAtributos.CallForm(false, false, true);
                }
                finally
                {
                    GetCurrent().Atributos = AtivoAtributos;
                }
            }

        }

        /// <summary>
        /// Builds a one-column layout holding the observation memo, spanning twelve columns and
        /// three rows, and puts it on the additional-information tab.
        /// </summary>
        private void GetLayoutDetalheGeral()
        {
            LayoutDetalheGeral = new TableLayoutControlDesigner(1);
             LayoutDetalheGeral.GetRow()
                .NewItem(me_observacao, 1, 12, 3).SetItemText("Observação").BackToRow()
                .BackToLayoutControl().Build();
            this.tp_detalhe_geral.Controls.Add(this.LayoutDetalheGeral.Layout);
        }


        /// <summary>
        /// Lays out nine rows on a twelve-column grid, where each NewItem takes a start column, a
        /// column span and a row span. Each lookup sits in columns 1 to 4 with its description text
        /// in 5 to 12. The tab control fills the last row, and the additional-information tab's
        /// layout is built afterwards.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(9);
            this.LayoutViewEdit.GetRow()
                .NewItem(le_grupoempresarial, 1, 4, 1).SetItemText("Grupo Empresarial")
                .BackToRow()
                .NewItem(te_grupoempresarial, 5, 8, 1)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(le_estabelecimento, 1, 4, 1).SetItemText("Estabelecimento")
                .BackToRow()
                .NewItem(te_estabelecimento, 5, 8, 1)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(le_produto, 1, 4, 1).SetItemText("Produto")
                .BackToRow()
                .NewItem(te_produto, 5, 8, 1)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(le_localdeestoque, 1, 4, 1).SetItemText("Local de Estoque")
                .BackToRow()
                .NewItem(te_localdeestoque, 5, 8, 1)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(te_codigo, 1, 4, 1).SetItemText("Código")
                .BackToRow()
                .NewItem(te_detentor_atual, 5, 8, 1).SetItemText("Cliente Atual")
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(te_prefixo_numeroserie, 1, 4, 1).SetItemText("Prefixo")
                .BackToRow()
                .NewItem(te_numeroserie, 5, 4, 1).SetItemText("Número de Série")
                .BackToRow()
                .NewItem(cb_situacao, 9, 4, 1).SetItemText("Situação")
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(te_nota_fiscal, 1, 2, 1).SetItemText("Nota Fiscal")
                .BackToRow()
                .NewItem(te_origem, 3, 6, 1).SetItemText("Origem")
                .BackToRow()
                .NewItem(de_data_aquisicao, 9, 2, 1).SetItemText("Data Aquisição")
                .BackToRow()
                .NewItem(ce_valor_aquisicao, 11, 2, 1).SetItemText("Valor Aquisição")
                .BackToRow()
                .BackToLayoutControl()
                 .GetRow()
                .NewItem(btn_inseriratributos, 1, 4, 1).BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(this.tc_detalhe)
                .BackToRow()
                .BackToLayoutControl()
                .Build();

            GetLayoutDetalheGeral();

            return LayoutViewEdit;
        }

        /// <summary>
        /// Ties each tab page to its detail browser; the additional-information tab holds a plain
        /// layout instead.
        /// </summary>
        public override void RegisterDetails(BaseAtivoEntity a_entity)
        {
            base.RegisterDetails(a_entity);
            this.RegisterDetail(this.tp_detalhe_historico, this.LocacoesAtivoViewBrowserEditDetail);
            this.RegisterDetail(this.tp_detalhe_rastreabilidade, this.RastreabilidadeViewBrowserEditDetail);
            this.RegisterDetail(this.tp_detalhe_anexo, AnexoViewDetail);
        }

        /// <summary>
        /// Each detail filter reads its value from the current entity when it is evaluated, so the
        /// browsers follow record changes. Rentals and traceability filter by objetoservicobase.
        /// Attachments filter by id_conjunto_anexo together with the ObjetoServico attachment
        /// module code. Every constraint is marked required.
        /// </summary>
        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            LocacoesAtivoEntity LocacoesAtivo = new LocacoesAtivoEntity();
            this.LocacoesAtivoViewBrowserEditDetail.PushConstraint("objetoservicobase_id", new YodaViewGetCurrentValue(() => { return GetCurrent().objetoservicobase; }), a_required: true);

            AnexoEntity Anexo = new AnexoEntity();
            this.AnexoViewDetail.PushConstraint(Anexo.Property(x => x.id_modulodoanexo), new YodaViewGetCurrentValue(() => { return GetCurrent().id_conjunto_anexo; }), a_required: true)
                                .PushConstraint(Anexo.Property(x => x.modulodoanexo), new YodaViewGetCurrentValue(() => { return (int)ModuloAnexo.mda_ObjetoServico; }), a_required: true);

            RastreabilidadeEntity Rastreabilidade = new RastreabilidadeEntity();
            this.RastreabilidadeViewBrowserEditDetail.PushConstraint(Rastreabilidade.Property(x => x.objetoservicobase), new YodaViewGetCurrentValue(() => { return GetCurrent().objetoservicobase; }), a_required: true);
        }

        /// <summary>
        /// The serial number is stored in two properties, the prefix editor and the suffix editor,
        /// and the acquisition value maps to precocompra. The current-client field and the
        /// attribute list are not bound; they are filled by code.
        /// </summary>
        public override void Bind(BaseAtivoEntity a_entity)
        {
            base.Bind(a_entity);
            BindTo(te_codigo, a_entity.Property(p => p.codigo));
            BindTo(te_prefixo_numeroserie, a_entity.Property(p => p.prefixo_numero_serie));
            BindTo(te_numeroserie, a_entity.Property(p => p.sufixo_numero_serie));
            BindTo(me_observacao, a_entity.Property(p => p.observacao));
            BindTo(this.GrupoEmpresarialLookup, a_entity.Property(p => p.GrupoEmpresarial));
            BindTo(this.EstabelecimentoLookup, a_entity.Property(p => p.Estabelecimento));
            BindTo(this.ProdutoLookup, a_entity.Property(p => p.Produto));

            BindTo(this.cb_situacao, a_entity.Property(x => x.situacao));

            BindTo(this.LocalDeEstoqueLookup, a_entity.Property(x => x.LocalDeEstoque));
            BindTo(this.te_nota_fiscal, a_entity.Property(x => x.nota_fiscal));
            BindTo(this.te_origem, a_entity.Property(x => x.origem));
            BindTo(this.de_data_aquisicao, a_entity.Property(x => x.data_aquisicao));
            BindTo(this.ce_valor_aquisicao, a_entity.Property(x => x.precocompra));
        }

        /// <summary>
        /// Insert, Update and Delete pass straight to the controller. After an insert, a saved
        /// record is reloaded by id, reapplied through OnChangedCurrent and UpdateEntity, and
        /// announced to watchers. That step returns an OK result without checking anything itself.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            RegisterRequestEvent((a_sender) =>
            {
                return Controller.Insert(a_sender as BaseAtivoEntity);
            }, YodaViewAutoSaveRule.Insert);

            RegisterRequestEvent((a_sender) =>
            {
                this.LayoutViewEdit.Layout.UpdateUI(() =>
                {
                    if (!this.GetCurrent().KeyIsNull())
                    {
                        BaseAtivoEntity entity = Controller.RetriveByID(this.GetCurrent());
                        OnChangedCurrent(entity);
                        UpdateEntity();
                        Watcher.NotifyChange(ObserverEvent.TargetContext.ChangeCurrent, entity);
                    }
                });
                return new APIResultSet() { Codigo = "OK" };
            }, YodaViewAutoSaveRule.AfterInsert);

            RegisterRequestEvent((a_sender) =>
            {
                return Controller.Update(a_sender as BaseAtivoEntity);
            }, YodaViewAutoSaveRule.Update);

            RegisterRequestEvent((a_sender) =>
            {
                return Controller.Delete(a_sender as BaseAtivoEntity);
            }, YodaViewAutoSaveRule.Delete);

        }

        /// <summary>
        /// Reloads the current record from storage, reruns OnChangedCurrent with it to refresh
        /// permissions, attributes and the menu, and tells watchers that the current record
        /// changed.
        /// </summary>
        private void UpdateEntity()
        {
            BaseAtivoEntity entity = Controller.RetriveByID(this.GetCurrent());
            OnChangedCurrent(entity);
            Watcher.NotifyChange(ObserverEvent.TargetContext.ChangeCurrent, entity);

        }

        /// <summary>
        /// Each Push ties a control and message to a predicate that returns true when the rule is
        /// broken, as the null or empty checks show. No rules are added for Delete.
        /// </summary>
        public override YodaValidator<BaseAtivoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<BaseAtivoEntity> Validator = base.GetValidator(a_autoSaveAction);

            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                Validator.Push(this.le_grupoempresarial, x => (x.grupoempresarial_id == null || x.grupoempresarial_id == Guid.Empty), "O Grupo Empresarial é obrigatório");
                Validator.Push(this.le_estabelecimento, x => (x.estabelecimento == null || x.estabelecimento == Guid.Empty), "O Estabelecimento é obrigatório");
                Validator.Push(this.le_produto, x => (x.produto == null || x.produto == Guid.Empty), "O produto é obrigatório");
                // Broken when the product defines attributes but no values exist, or when a
                // required attribute of type Componente has no component id.
                Validator.Push(this.le_produto, x => ((Atributos != null && Atributos.Count > 0) && (AtivoAtributos == null || AtivoAtributos.Count == 0)) || AtivoAtributos.Exists(y => y.Atributo.tipo == TipoAtributo.Componente && y.Atributo.obrigatorio == true && (y.id_componente == null || y.id_componente == Guid.Empty)), "Existem atributos obrigatórios");
                // Only a suffix shorter than six characters fails: "123" fails, while null passes
                // this rule.
                Validator.Push(this.te_numeroserie, x => x.sufixo_numero_serie != null && x.sufixo_numero_serie.Length < 6, "O número de série deve conter 6 caracteres.");

                Validator.Push(this.le_localdeestoque, x => (x.localdeestoque == null || x.localdeestoque == Guid.Empty), "O Local de Estoque é obrigatório");
            }

            return Validator;
        }
        /// <summary>
        /// The product lookup lists only products with both controlaativolocacao and locacao set to
        /// true. The stock-location lookup gets its filter later, from the establishment handler.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            GrupoEmpresarialLookup = new GrupoEmpresarialViewLookup(this, this.le_grupoempresarial, this.te_grupoempresarial);

            EstabelecimentoEntity EstabelecimentoEntity = new EstabelecimentoEntity();
            this.EstabelecimentoLookup = new EstabelecimentoLeanViewLookup(this, this.le_estabelecimento, this.te_estabelecimento);

            this.ProdutoLookup = new ProdutoViewLookup(this, this.le_produto, this.te_produto);
            ProdutoEntity ProdutoEntity = new ProdutoEntity();
            ProdutoLookup.PushConstraint(ProdutoEntity.Property(x => x.controlaativolocacao), new YodaViewGetCurrentValue(() => { return true; }), true);
            this.ProdutoLookup.PushConstraint(ProdutoEntity.Property(x => x.locacao), new YodaViewGetCurrentValue(() => { return true; }), true);
            this.LocalDeEstoqueLookup = new LocalDeEstoqueViewLookup(this, le_localdeestoque, te_localdeestoque);


        }

        public override string GetCaption()
        {
            return "Equipamento";
        }

        /// <summary>
        /// The product change handler is attached through the framework's register and unregister
        /// pair; unregistering clears every event on the product lookup.
        /// </summary>
        public override void RegisterAndUnregisterEvents()
        {
            base.RegisterAndUnregisterEvents();

            SetRegisterEvent(
                delegate ()
                {
                    if (this.ProdutoLookup != null)
                    {
                        ProdutoLookup.RegisterEventOnChanged(EventProdutoOnChanged);
                    }
                }
            );

            SetUnregisterEvent(
                delegate ()
                {
                    ProdutoLookup.ClearEvents();
                }
            );
        }

        /// <summary>
        /// Leaves objetoservicobase unset, so AtualizaAtributos falls back to the current entity's
        /// value.
        /// </summary>
        private void EventProdutoOnChanged(ProdutoEntity a_entity)
        {
            AtualizaAtributos(a_produto: a_entity.produto);
        }

        /// <summary>
        /// Loads the product's attribute definitions, then shows the attributes button only when
        /// there are any. It rebuilds AtivoAtributos from the stored values of this asset, keeps
        /// those matching one of the product's attributes, and adds a new entry for each attribute
        /// still missing. Example: the product defines A and B and stored values exist for A and C;
        /// A is kept, C is dropped and B is created.
        /// </summary>
        private void AtualizaAtributos(Guid? a_produto, Guid? a_objetoservicobase = null)
        {
            var atributoController = new AtributoController();
            Atributos = atributoController.GetAtributosByProduto(a_produto);

            btn_inseriratributos.UpdateUI(
                delegate ()
                {
                    this.ShowHideControl(this.btn_inseriratributos, Atributos == null || Atributos.Count == 0);
                }
                );


            AtivoAtributos = new List<AtivoAtributoEntity>();
            if (Atributos != null && Atributos.Count > 0)
            {

                // An explicit objetoservicobase takes precedence over the current entity's value.
                Guid? objetoservicobase = a_objetoservicobase ?? GetCurrent().objetoservicobase;

                // Esse retorno vem com os atributos antigos do objeto de serviço, mas com o id do produto antigo.
                AtivoAtributos = new YodaRepository<AtivoAtributoEntity>(false).RetriveAll(x => x.objetoservico == objetoservicobase, null, false)
                    // Fazendo join com os atributos deste produto, retornando somente os corretos.
                    .Join(Atributos, atributos_antigos => atributos_antigos.id_atributo, atributos_corretos => atributos_corretos.atributo, (atributos_antigos, atributos_corretos) => atributos_antigos).ToList();

                if (AtivoAtributos == null) AtivoAtributos = new List<AtivoAtributoEntity>();

                //Verificando atributos que estão faltando.
                foreach (var Atributo in Atributos)
                {
                    var AtivoAtributo = AtivoAtributos.Find(x => x.id_atributo == Atributo.atributo);
                    if (AtivoAtributo == null)
                    {
                        AtivoAtributo = new AtivoAtributoEntity();
                        AtivoAtributo.ativoatributo = Guid.NewGuid();
                        AtivoAtributo.id_atributo = Atributo.atributo;
                        // Value needs objetoservicobase to be set whenever a missing attribute
                        // must be created; with null it throws InvalidOperationException.
                        AtivoAtributo.objetoservico = objetoservicobase.Value;
                        AtivoAtributos.Add(AtivoAtributo);
                    }
                    // Each value is linked to its definition, because the validator and the dialog
                    // read tipo and obrigatorio from it.
                    AtivoAtributo.Atributo = Atributo;
                }
            }
        }
    }
}
