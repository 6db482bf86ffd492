/*
 * Provides the edit form for an establishment record. It creates the editors and arranges them in
 * a grid with address and contact tabs. It binds them to entity properties, wires search lookups
 * for company, street type, municipality and default issuer, and validates before saving. The base
 * view drives the calls, and several steps depend on earlier ones: ConfigureLookups passes
 * controls made in CreateComponents, Bind hands those lookup objects to BindTo, and the tab
 * layouts attach to pages also made in CreateComponents. When the current record changes, the
 * serial-number prefix editor is locked or hidden from stored data and configuration, and a
 * decorator registered with the current-record manager fills in the default CT-e series when one
 * exists.
 */
namespace Dalnovio.Feature.EntidadeEmpresarial
{
    using System;
    using System.Windows.Forms;
    using Dalnovio.Common.Utils;
    using Dalnovio.Framework.Yoda;
    using Dalnovio.Framework.TableLayoutControl;


    public partial class EstabelecimentoViewEdit : YodaViewEdit<EstabelecimentoEntity>
    {
        /// <summary>
        /// Single controller returned by GetController and used by the insert and update actions;
        /// OnChangedCurrent, SetSerieEstabelecimentoPadrao and GeraCTe create their own controller
        /// instances instead.
        /// </summary>
        private EstabelecimentoController Controller { get; set; }

        /// <summary>
        /// The lookup objects below stay null until ConfigureLookups builds them, each pairing a
        /// search lookup editor with the text editor beside it; Bind and Init read them, so they
        /// depend on ConfigureLookups having run first.
        /// </summary>
        private EmpresaViewLookup EmpresaLookup { get; set; }

        private Dalnovio.Feature.TabelaPadrao.TipoLogradouroViewLookup TipoLogradouroLookup { get; set; }

        private Dalnovio.Feature.TabelaPadrao.MunicipioViewLookup MunicipioLookup { get; set; }
        
        private Dalnovio.Feature.TabelaPadrao.CNAEViewLookup CNAELookup { get; set; }
        /// <summary>
        /// Backs the "Emitente Padrão" row, which GetLayout adds only when CT-e generation is
        /// configured; Init refreshes it.
        /// </summary>
        private SeriePadraoCteViewLookup EmitentePadraoLookup { get; set; }
        
        public EstabelecimentoViewEdit() : base()
        {
            this.Controller = new EstabelecimentoController();
        }

        public override YodaController<EstabelecimentoEntity> GetController()
        {
            return this.Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            
            this.te_codigo = LayoutControlComponentDesigner.TextEdit().Create();
            this.te_nome_fantasia = LayoutControlComponentDesigner.TextEdit().Create();
            // The combo's items come from the TipoIdenficicacao enum; its selection switches the
            // document mask in EventTipoIdentificacaoSelectedIndexChanged and picks the CPF or
            // CNPJ check in GetValidator.
            this.cb_tipo_identificacao = LayoutControlComponentDesigner.ComboBox().Create<TipoIdenficicacao>();
            this.te_documento = LayoutControlComponentDesigner.TextEdit().Create();
            this.le_empresa = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            this.te_empresa = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_prefixo_numeroserie = LayoutControlComponentDesigner.TextEdit().Create();
            // The series prefix takes at most two characters and, after OnlyNumber, only digits,
            // so a value looks like "07".
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(this.te_prefixo_numeroserie, 2);
            LayoutControlComponentDesigner.TextEdit().OnlyNumber(this.te_prefixo_numeroserie);
            this.te_rntc = LayoutControlComponentDesigner.TextEdit().Create();
            // RNTC is capped at eight characters; no digits-only rule is applied to it.
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(this.te_rntc, 8);


            //Emitente padrão            
            this.le_emitente_padrao = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            this.te_emitente_padrao = LayoutControlComponentDesigner.TextEdit().Create();

            // The tab control is created before its pages because CreateTab attaches each page to
            // it; page contents are filled later by GetLayoutDetalheEndereco and
            // GetLayoutDetalheContato.
            this.tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();
            
            //Aba detalhe > endereço
            this.tp_detalhe_endereco = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Endereço");

            // Each lookup editor has a companion text editor; both go together to the matching
            // view lookup in ConfigureLookups and sit side by side in the address layout.
            this.le_endereco_tipo_logradouro = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            this.te_endereco_tipo_logradouro = LayoutControlComponentDesigner.TextEdit().Create();

            this.te_endereco_logradouro = LayoutControlComponentDesigner.TextEdit().Create();
            this.te_endereco_numero = LayoutControlComponentDesigner.TextEdit().Create();
            this.te_endereco_complemento = LayoutControlComponentDesigner.TextEdit().Create();
            this.te_endereco_bairro = LayoutControlComponentDesigner.TextEdit().Create();
            this.te_endereco_cep = LayoutControlComponentDesigner.TextEdit().Create();

            this.le_endereco_municipio = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            this.te_endereco_municipio = LayoutControlComponentDesigner.TextEdit().Create();

            
            
            // Cidade is a free-text field bound on its own, separate from the municipality lookup;
            // only the municipality is required by the validator.
            this.te_endereco_cidade = LayoutControlComponentDesigner.TextEdit().Create();

            
            //Aba detalhe > contato
            this.tp_detalhe_contato = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Contato");

            this.te_contato_ddd_telefone = LayoutControlComponentDesigner.TextEdit().Create();
            this.te_contato_telefone = LayoutControlComponentDesigner.TextEdit().Create();

            this.te_contato_ddd_fax = LayoutControlComponentDesigner.TextEdit().Create();
            this.te_contato_fax = LayoutControlComponentDesigner.TextEdit().Create();

            this.te_contato_site = LayoutControlComponentDesigner.TextEdit().Create();
            this.te_contato_email = LayoutControlComponentDesigner.TextEdit().Create();
        }

        public override void OnChangedCurrent(EstabelecimentoEntity entity)
        {
            base.OnChangedCurrent(entity);

            // The null check covers calls that arrive before CreateComponents has created the
            // editor.
            if (this.te_prefixo_numeroserie != null)
            {
                // For a saved record the prefix-used flag is re-read from storage by key, so a
                // prefix already consumed locks the editor even if the in-memory copy says
                // otherwise; an unsaved record has no key to query and uses its own flag. Example:
                // stored prefixo_utilizado true gives Enabled false.
                if (!entity.KeyIsNull())
                {
                    var controller = new EstabelecimentoController();
                    var entitystabelecimento = controller.RetriveOne(x => x.estabelecimento == entity.estabelecimento);
                    var prefixo_utilizado = entitystabelecimento.prefixo_utilizado;
                    this.te_prefixo_numeroserie.Enabled = !prefixo_utilizado;
                }
                else
                {
                    this.te_prefixo_numeroserie.Enabled = !entity.prefixo_utilizado;
                }

                var controllerConfiguracoes = new Configuracoes.ConfiguracoesController();
                // Counts configuration rows for this application whose UtilizaPrefixoNumeroSerie
                // value is the text "True"; any match makes this true, no match leaves it false.
                bool preferencia_nao_gerenciar_prefixo = controllerConfiguracoes.RetriveAll(x => x.campo == (int)Configuracoes.LocacoesConfig.UtilizaPrefixoNumeroSerie && x.valor == true.ToString() && x.aplicacao == (int)Configuracoes.Aplicacoes.dalvanixLocacoes).Count > 0;

                // The editor is shown only when no such row exists; one matching row hides it
                // whatever Enabled state was set above.
                this.LayoutViewEdit.ShowHideControl(this.te_prefixo_numeroserie, !preferencia_nao_gerenciar_prefixo);
            }

        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Positioned items take a start column and a width: in the first row 1+5 puts the
            // prefix at column 6, 6+3 puts RNTC at 9, and its width 4 ends at column 12, the same
            // span the other split rows cover (5+7). Items given no position fill the row. Six
            // rows are reserved; the default-issuer row is added only when GeraCTe returns true.
            this.LayoutViewEdit.AddRows(6);

            //Linha 1
            this.LayoutViewEdit.GetRow()
                    .NewItem(this.te_codigo, 1, 5, 1).SetItemText("Código")
                    .BackToRow()
                    .NewItem(this.te_prefixo_numeroserie, 6, 3, 1).SetItemText("Prefixo - Núm Série")
                    .BackToRow()
                    .NewItem(this.te_rntc, 9, 4, 1).SetItemText("RNTC")
                    .BackToRow()
                    .BackToLayoutControl();

            //Linha 2
            this.LayoutViewEdit.GetRow()
                    .NewItem(this.te_nome_fantasia).SetItemText("Razão Social")
                    .BackToRow()
                    .BackToLayoutControl();

            //Linha 3
            this.LayoutViewEdit.GetRow()
                    .NewItem(this.cb_tipo_identificacao, 1, 5, 1).SetItemText("Tipo")
                    .BackToRow()
                    .NewItem(this.te_documento, 6, 7, 1).SetItemText("Documento")
                    .BackToRow()
                    .BackToLayoutControl();

            //Linha 4
            this.LayoutViewEdit.GetRow()
                    .NewItem(this.le_empresa, 1, 5, 1).SetItemText("Empresa")
                    .BackToRow()
                    .NewItem(this.te_empresa, 6, 7, 1)
                    .BackToRow()
                    .BackToLayoutControl();


            // The configuration is read each time the layout is built; when it is false the issuer
            // row is left out, though its lookup is still created and bound.
            if (GeraCTe())
                //Linha 5
                this.LayoutViewEdit.GetRow()
                        .NewItem(this.le_emitente_padrao, 1, 5, 1).SetItemText("Emitente Padrão")
                        .BackToRow()
                        .NewItem(this.te_emitente_padrao, 6, 7, 1)
                        .BackToRow()
                        .BackToLayoutControl();


            
            //Linha 6
            this.LayoutViewEdit.GetRow()
                    .NewItem(this.tc_detalhe)
                    .BackToRow()
                    .BackToLayoutControl()
                    .Build();


            // Tab contents are built after the main grid's Build, and each method adds its
            // finished layout to the tab page created in CreateComponents.
            this.GetLayoutDetalheEndereco();

            this.GetLayoutDetalheContato();

            // Returns the form's own layout designer, now holding the rows added above.
            return this.LayoutViewEdit;
        }


        /// <summary>
        /// Instancia o layout de contato
        /// </summary>
        private void GetLayoutDetalheContato()
        {
            // Four rows are declared for the four GetRow calls below; the telephone and fax rows
            // split the width 3+9 between area code and number.
            this.LayoutDetalheContato = new TableLayoutControlDesigner(4);

            //Linha 1
            this.LayoutDetalheContato.GetRow()
                    .NewItem(this.te_contato_ddd_telefone, 1, 3, 1).SetItemText("DDD Telefone")
                    .BackToRow()
                    .NewItem(this.te_contato_telefone, 4, 9, 1).SetItemText("Telefone")
                    .BackToRow()
                    .BackToLayoutControl();

            //Linha 2
            this.LayoutDetalheContato.GetRow()
                    .NewItem(this.te_contato_ddd_fax, 1, 3, 1).SetItemText("DDD Fax")
                    .BackToRow()
                    .NewItem(this.te_contato_fax, 4, 9, 1).SetItemText("Fax")
                    .BackToRow()
                    .BackToLayoutControl();

            //Linha 3
            this.LayoutDetalheContato.GetRow()
                    .NewItem(this.te_contato_site).SetItemText("Site")
                    .BackToRow()
            .BackToLayoutControl();

            //Linha 4
            this.LayoutDetalheContato.GetRow()
                    .NewItem(this.te_contato_email).SetItemText("E-mail")
                    .BackToRow()
            .BackToLayoutControl()
                    .Build();


            // The built layout control becomes the contact page's child; without this Add the page
            // would show nothing.
            this.tp_detalhe_contato.Controls.Add(this.LayoutDetalheContato.Layout);

        }

        /// <summary>
        /// Instancia o layout de endereco
        /// </summary>
        private void GetLayoutDetalheEndereco()
        {
            // Eight rows are declared for the eight GetRow calls below; the two lookup rows split
            // the width evenly, 6+6, between search editor and its text editor.
            this.LayoutDetalheEndereco = new TableLayoutControlDesigner(8);

            //Linha 1
            this.LayoutDetalheEndereco.GetRow()
                    .NewItem(this.le_endereco_tipo_logradouro, 1, 6, 1).SetItemText("Tipo de Logradouro")
                    .BackToRow()
                    .NewItem(this.te_endereco_tipo_logradouro, 7, 6, 1)
                    .BackToRow()
                    .BackToLayoutControl();

            //Linha 2
            this.LayoutDetalheEndereco.GetRow()
                    .NewItem(this.te_endereco_logradouro, 1).SetItemText("Logradouro")
                    .BackToRow()
                    .BackToLayoutControl();

            //Linha 3
            this.LayoutDetalheEndereco.GetRow()
                    .NewItem(this.te_endereco_numero).SetItemText("Número")
                    .BackToRow()
            .BackToLayoutControl();

            //Linha 4
            this.LayoutDetalheEndereco.GetRow()
                    .NewItem(this.te_endereco_complemento).SetItemText("Complemento")
                    .BackToRow()
            .BackToLayoutControl();

            //Linha 5
            this.LayoutDetalheEndereco.GetRow()
                    .NewItem(this.te_endereco_bairro).SetItemText("Bairro")
                    .BackToRow()
            .BackToLayoutControl();

            //Linha 6
            this.LayoutDetalheEndereco.GetRow()
                    .NewItem(this.te_endereco_cep).SetItemText("CEP")
                    .BackToRow()
            .BackToLayoutControl();

            //Linha 7
            this.LayoutDetalheEndereco.GetRow()
                    .NewItem(this.le_endereco_municipio, 1, 6, 1).SetItemText("Município")
                    .BackToRow()
                    .NewItem(this.te_endereco_municipio, 7, 6, 1)
                    .BackToRow()
            .BackToLayoutControl();

            //Linha 8
            this.LayoutDetalheEndereco.GetRow()
                    .NewItem(this.te_endereco_cidade).SetItemText("Cidade")
                    .BackToRow()
            .BackToLayoutControl()
                    .Build();


            // Places the address layout on the "Endereço" page.
            this.tp_detalhe_endereco.Controls.Add(this.LayoutDetalheEndereco.Layout);
            

        }
        public override void Bind(EstabelecimentoEntity a_entity)
        {
            // The base binding runs first, then each editor is bound by property name; the strings
            // must match the entity's property names as written, mixed case included ("Documento"
            // beside "codigo"), since nothing checks them at compile time.
            base.Bind(a_entity);
            
            this.BindTo(this.te_codigo, "codigo");
            this.BindTo(this.te_nome_fantasia, "nomefantasia");
            this.BindTo(this.cb_tipo_identificacao, "tipoidentificacao");
            this.BindTo(this.te_documento, "Documento");
            // Lookups are bound through their view-lookup objects rather than the raw editors, so
            // this relies on ConfigureLookups having created them.
            this.BindTo(this.EmpresaLookup, "Empresa"); 
            this.BindTo(this.EmitentePadraoLookup, "SerieEstabelecimentoPadrao");
            this.BindTo(this.te_prefixo_numeroserie, "prefixo_num_serie");
            this.BindTo(this.te_rntc, "rntc");

            this.BindTo(this.TipoLogradouroLookup, "TipoLogradouro");
            this.BindTo(this.te_endereco_logradouro, "logradouro");

            this.BindTo(this.te_endereco_numero, "numero");
            this.BindTo(this.te_endereco_complemento, "complemento");
            this.BindTo(this.te_endereco_bairro, "bairro");
            this.BindTo(this.te_endereco_cep, "cep");
            // The municipality lookup binds "Municipio", while the validator tests the entity's
            // ibge field for the required-municipality rule.
            this.BindTo(this.MunicipioLookup, "Municipio");
            this.BindTo(this.te_endereco_cidade, "cidade");
            
            this.BindTo(this.te_contato_ddd_telefone, "dddtel");
            this.BindTo(this.te_contato_telefone, "telefone");
            this.BindTo(this.te_contato_ddd_fax, "dddfax");
            this.BindTo(this.te_contato_fax, "fax");
            this.BindTo(this.te_contato_site, "site");
            this.BindTo(this.te_contato_email, "email");
        }
        
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Each view lookup receives this form plus the search editor and text editor created
            // in CreateComponents, so CreateComponents must already have run.
            this.EmpresaLookup = new EmpresaViewLookup(this, this.le_empresa, this.te_empresa);
            this.TipoLogradouroLookup = new Dalnovio.Feature.TabelaPadrao.TipoLogradouroViewLookup(this, this.le_endereco_tipo_logradouro, this.te_endereco_tipo_logradouro);
            this.MunicipioLookup = new Dalnovio.Feature.TabelaPadrao.MunicipioViewLookup(this, this.le_endereco_municipio, this.te_endereco_municipio);
            this.EmitentePadraoLookup = new SeriePadraoCteViewLookup(this, this.le_emitente_padrao, this.te_emitente_padrao);
        }

        /// <summary>
        /// Only insert and update are mapped to the controller; no delete action is registered on
        /// this form.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            this.RegisterRequestEvent(
                a_sender => this.Controller.Insert(a_sender as EstabelecimentoEntity),
                YodaViewAutoSaveRule.Insert);

            this.RegisterRequestEvent(
                a_sender => this.Controller.Update(a_sender as EstabelecimentoEntity),
                YodaViewAutoSaveRule.Update);

        }

        public override void RegisterDefaultEvents()
        {
            // Base events are registered first. The added handler sets the document mask from the
            // combo: index 0 selects the "AA.AAA.AAA/AAAA-00" mask, any other index the
            // "000.000.000-00" mask.
            base.RegisterDefaultEvents();

            //Registra o evento que controla os campos dados e a máscara do mesmo
            this.cb_tipo_identificacao.SelectedIndexChanged += new EventHandler(EventTipoIdentificacaoSelectedIndexChanged);

        }

        public override YodaValidator<EstabelecimentoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            // Each Push pairs an editor with a predicate that returns true when the value is
            // invalid, plus the message shown; these rules are added only for insert and update,
            // so a delete gets just the base rules.
            var validator = base.GetValidator(a_autoSaveAction);

            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                validator.Push(this.te_codigo, x => x.codigo == null || x.codigo == string.Empty, "O código é obrigatório");
                validator.Push(this.te_nome_fantasia, x => x.nomefantasia == null || x.nomefantasia == string.Empty, "O nome fantasia é obrigatório");
                // The document is checked only when it has 11 or 14 characters, and then by the
                // routine matching the selected type: IsCnpj for PessoaJuridica, IsCpf for
                // PessoaFisica. Example: 11 characters with PessoaJuridica are rejected unless
                // IsCnpj accepts them.
                validator.Push(this.te_documento, x => (x.Documento.Length == 14 || x.Documento.Length == 11) && ((x.tipoidentificacao == TipoIdenficicacao.PessoaJuridica && !MiscelaniaValida.IsCnpj(x.Documento)) || (x.tipoidentificacao == TipoIdenficicacao.PessoaFisica && !MiscelaniaValida.IsCpf(x.Documento))), "O documento é inválido");
                // An empty Guid counts as no company, the same as null.
                validator.Push(this.le_empresa, x => x.empresa == null || x.empresa == Guid.Empty, "A empresa é obrigatória");
                validator.Push(this.le_endereco_municipio, x => x.ibge == null || x.ibge == string.Empty, "O município é obrigatório");   //Município deve ser obrigatório por causa dos documentos de entrada e NFS-e
            }

            return validator;

        }

        /// <summary>
        /// Registered as an entity decorator in AfterCreateControls. Looks up the establishment's
        /// default issuer, then that issuer's default CT-e series, and sets
        /// SerieEstabelecimentoPadrao only when both are found; otherwise the entity keeps the
        /// value it had.
        /// </summary>
        private void SetSerieEstabelecimentoPadrao(IYodaEntity entity)
        {
            var estabelecimento = entity as EstabelecimentoEntity;

            var _EstabelecimentoController = new EstabelecimentoController();

            var emitentePadrao = _EstabelecimentoController.EmitentePadrao(estabelecimento.estabelecimento);
            if (emitentePadrao != null)
            {
                var serieEstabelecimentoPadrao = _EstabelecimentoController.SeriePadraoCte(emitentePadrao.emitente);
                if (serieEstabelecimentoPadrao != null)
                    estabelecimento.SerieEstabelecimentoPadrao = serieEstabelecimentoPadrao;
            }
        }

        protected override void AfterCreateControls()
        {
            // Runs after the base has created its controls, since it needs CurrentRecordManager,
            // cast to the typed manager that exposes RegisterEntityDecorator.
            base.AfterCreateControls();
            (this.CurrentRecordManager as YodaViewEditManagerCurrentRecord<EstabelecimentoEntity>).RegisterEntityDecorator(this.SetSerieEstabelecimentoPadrao);
        }



        public override void Init()
        {
            base.Init();
            // Refresh runs after base initialisation and needs EmitentePadraoLookup from
            // ConfigureLookups.
            this.EmitentePadraoLookup.Refresh();
        }


        /// <summary>
        /// Verifica se a empresa deverá ou não gerar CT-e
        /// </summary>
        private bool GeraCTe()
        {
            // Creates a fresh configuration controller on every call and returns the boolean
            // GeraCte setting; GetLayout calls it once per layout build.
            return new Configuracoes.ConfiguracoesController().getConfigurationBool(Configuracoes.LocacoesConfig.GeraCte);
        }
        
    }
}
