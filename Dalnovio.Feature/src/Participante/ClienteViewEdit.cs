/*
 * Builds and runs the client edit form: identification fields on top and a tab control below, with
 * a general tab, an embedded main-address editor and three child browsers for phones, contacts and
 * business areas. The base class calls the overrides here to create controls, lay them out, bind
 * them by property name to a ClienteEntity, add validation rules and route insert, update and
 * delete requests to ClienteController. The qualification combo switches the document field
 * between CPF and CNPJ handling. On a new record, leaving the document field looks up a client
 * with that document and loads it. The CNPJ button fills name, email and address from
 * ConsultaCnpjApiClient.
 */
using System;
using System.Linq;
using DevExpress.XtraTab;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Feature.InformacaoAdicional;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Common.Utils.source.ConsultaCnpj;
using Dalnovio.Common.Utils;
using DevExpress.XtraTreeList.Nodes;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.ClienteAreaNegocio;

namespace Dalnovio.Feature.Participante
{
    /// <summary>
    /// Edit view for ClienteEntity. The constructor only creates the controller and the sub-views;
    /// controls exist only after CreateComponents, so overrides that touch te_ or tp_ fields depend
    /// on the base class calling CreateComponents first.
    /// </summary>
    public class ClienteViewEdit : YodaViewEdit<ClienteEntity>
    {
        #region Controller

        /// <summary>
        /// Single controller for every persistence call on this form: lookup by document, load by
        /// id, insert, update, delete and patient generation.
        /// </summary>
        ClienteController Controller { get; set; }

        #endregion

        #region Lookup

        /// <summary>
        /// Search lookup for the business type, built in ConfigureLookups over le_tiponegocio and
        /// te_tiponegocio and bound to "TipoNegocio" in Bind, so it must exist before Bind runs.
        /// </summary>
        AreaNegocioViewLookup TipoNegocioLookup { get; set; }
        
        #endregion

        #region Master Detalhe

        #region Geral

        #region Controls
        /// <summary>
        /// Read-only client code. It is not entered by the user; the AfterInsert request copies the
        /// stored "pessoa" value into it.
        /// </summary>
        TextEdit te_codigo { get; set; }
        TextEdit te_razao_social { get; set; }
        TextEdit te_nome_fantasia { get; set; }
        ComboBoxEdit cb_qualificacao { get; set; }
        TextEdit te_documento { get; set; }
        TextEdit te_identidade { get; set; }
        TextEdit te_orgao_emissor { get; set; }
        DateEdit de_nascimento { get; set; }
        TextEdit te_email { get; set; }
        /// <summary>
        /// Second email entry. It is compared with te_email in GetValidator, and pasting into it is
        /// blocked by NotAllowPasting.
        /// </summary>
        TextEdit te_confirmacao_email { get; set; }
        
        /// <summary>
        /// Tab control that holds every detail page. GetLayout adds it as the last layout row.
        /// </summary>
        XtraTabControl tc_detalhe { get; set; }

        SimpleButton btn_gerarpaciente { get; set; }
        SimpleButton bt_consultarCnpj { get; set; }

        SearchLookUpEdit le_tiponegocio { get; set; }
        TextEdit te_tiponegocio { get; set; }
      
        #endregion

        #region Layout Geral

        TableLayoutControlDesigner LayoutDetalheGeral { get; set; }
        XtraTabPage tp_detalhe_geral { get; set; }

        TextEdit te_inscricao_estadual { get; set; }
        TextEdit te_inscricao_municipal { get; set; }
        TextEdit te_mensagem_de_alerta { get; set; }
        MemoEdit me_observacao { get; set; }

        #endregion

        #region Endereços

        XtraTabPage tp_detalhe_endereco_principal { get; set; }
        /// <summary>
        /// Nested address editor. Its create, lookup, event, layout and bind steps are called from
        /// this form's matching overrides, so it works only when those overrides call it.
        /// </summary>
        EnderecoViewEdit EnderecoPrincipalViewLayout { get; set; }

        #endregion

        #region Telefone
        XtraTabPage tp_detalhe_telefone { get; set; }
        #endregion

        #region Contatos
        XtraTabPage tp_detalhe_contato { get; set; }
        #endregion

        #region Negócios
        XtraTabPage tp_detalhe_areanegocio { get; set; }
        #endregion

        #endregion

        #region Detalhe

        /// <summary>
        /// Child browsers shown on the phone, business-area and contact tabs.
        /// RegisterDetailsConstraints filters them by the current client's id.
        /// </summary>
        TelefoneViewBrowserEditDetail TelefoneViewDetail { get; set; }
        ClienteAreaNegocioViewBrowserEditDetail ClienteAreaNegocioViewDetail { get; set; }
        ContatoViewBrowserEditDetail ContatoViewDetail { get; set; }

        #endregion

        #endregion


        #region Eventos

        /// <summary>
        /// Adds the qualification switch and the paste block to the base events, then lets the
        /// address editor register its own events.
        /// </summary>
        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            this.cb_qualificacao.SelectedIndexChanged += new System.EventHandler(this.EventTipoIdentificacaoSelectedIndexChanged);
            this.te_email.PreviewKeyDown += NotAllowPasting;
            this.te_confirmacao_email.PreviewKeyDown += NotAllowPasting;
            EnderecoPrincipalViewLayout.RegisterDefaultEvents();
        }

        public override void OnChangedCurrent(ClienteEntity a_entity)
        {
            base.OnChangedCurrent(a_entity);
        }

        /// <summary>
        /// The register and unregister actions use the same LoadCliente delegate, so the framework
        /// can detach exactly the handler it attached.
        /// </summary>
        public override void RegisterAndUnregisterEvents()
        {
            base.RegisterAndUnregisterEvents();
            this.SetRegisterEvent(() =>
            {
                this.te_documento.LostFocus += LoadCliente;
            });
            this.SetUnregisterEvent(() =>
            {
                this.te_documento.LostFocus -= LoadCliente;
            });
        }

        /// <summary>
        /// Any index except 0 gets the CPF mask and label and disables the CNPJ query; index 0 gets
        /// the other mask, the CNPJ label and an enabled query button. Each branch passes opposite
        /// true/false flags to ShowHideControl for the same five controls.
        /// </summary>
        private void EventTipoIdentificacaoSelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cb_qualificacao.SelectedIndex != 0)
            {
                LayoutControlComponentDesigner.TextEdit()
                    .ConfigureMask(te_documento, "000.000.000-00");
                this.ShowHideControl(te_nome_fantasia, true);
                this.ShowHideControl(te_identidade, false);
                this.ShowHideControl(te_orgao_emissor, false);
                this.ShowHideControl(de_nascimento, false);
                this.ShowHideControl(btn_gerarpaciente, false);
                this.SetItemText(this.te_documento, "CPF");
                this.bt_consultarCnpj.Enabled = false;
            }
            else
            {
                LayoutControlComponentDesigner.TextEdit()
                   .ConfigureMask(te_documento, "AA.AAA.AAA/AAAA-00");
                this.ShowHideControl(te_nome_fantasia, false);
                this.ShowHideControl(te_identidade, true);
                this.ShowHideControl(te_orgao_emissor, true);
                this.ShowHideControl(de_nascimento, true);
                this.ShowHideControl(btn_gerarpaciente, true);
                this.SetItemText(this.te_documento, "CNPJ");
                this.bt_consultarCnpj.Enabled = true;
            }
            // Separate from the index test, and based on the enum value: only PessoaFisicaGeral
            // enables the birth date, and the same value disables both registration numbers. The
            // null check stops the cast from failing while the combo is empty.
            if (this.cb_qualificacao.EditValue != null)
            {
                this.de_nascimento.Enabled = (Qualificacao)this.cb_qualificacao.EditValue == Qualificacao.PessoaFisicaGeral;
                this.te_inscricao_estadual.Enabled = !((Qualificacao)this.cb_qualificacao.EditValue == Qualificacao.PessoaFisicaGeral);
                this.te_inscricao_municipal.Enabled = !((Qualificacao)this.cb_qualificacao.EditValue == Qualificacao.PessoaFisicaGeral);
            }
        }

        /// <summary>
        /// PreviewKeyDown fires before the editor handles Ctrl+V, so clearing the clipboard here
        /// leaves the paste nothing to insert. Note that this clears the clipboard for the whole
        /// session, not just for this field.
        /// </summary>
        private void NotAllowPasting(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.V)
                Clipboard.Clear();
        }

        #endregion

        #region Métodos Básicos

        /// <summary>
        /// caption goes to the base view unchanged; null is allowed as the default.
        /// </summary>
        public ClienteViewEdit(String caption = null)
            : base(caption)
        {
            Controller = new ClienteController();
            EnderecoPrincipalViewLayout = new EnderecoViewEdit();
            TelefoneViewDetail = new TelefoneViewBrowserEditDetail();
            ContatoViewDetail = new ContatoViewBrowserEditDetail();
            ClienteAreaNegocioViewDetail = new ClienteAreaNegocioViewBrowserEditDetail();
        }

        public override YodaController<ClienteEntity> GetController()
        {
            return Controller;
        }

        #endregion

        #region Layout

        /// <summary>
        /// The business-type lookup needs le_tiponegocio and te_tiponegocio, which CreateComponents
        /// creates.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            TipoNegocioLookup = new AreaNegocioViewLookup(this, le_tiponegocio, te_tiponegocio);
            EnderecoPrincipalViewLayout.ConfigureLookups();
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            // Created with false, like te_tiponegocio; the "<Automático>" null text is shown until
            // the insert assigns a code.
            this.te_codigo = LayoutControlComponentDesigner.TextEdit().Create(false);
            LayoutControlComponentDesigner.TextEdit().ConfigureEditNullText(te_codigo, "<Automático>");
            this.te_razao_social = LayoutControlComponentDesigner.TextEdit().Create(true);
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_razao_social, 150);
            this.te_nome_fantasia = LayoutControlComponentDesigner.TextEdit().Create(true);
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_nome_fantasia, 150);
            // Combo filled from the Qualificacao enum, so the selected index follows the enum's
            // item order.
            this.cb_qualificacao = LayoutControlComponentDesigner.ComboBox().Create<Qualificacao>(false, true);
            this.te_documento = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.te_identidade = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.te_orgao_emissor = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.de_nascimento = LayoutControlComponentDesigner.DateEdit().Create(true);
            this.te_email = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.te_confirmacao_email = LayoutControlComponentDesigner.TextEdit().Create(true);

            this.tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();

            this.btn_gerarpaciente = LayoutControlComponentDesigner.Button().CreateSimpleButton();
            this.btn_gerarpaciente.Text = "Gerar Paciente";
            this.btn_gerarpaciente.Click += this.EventGerarPacienteOnClick;

            this.bt_consultarCnpj = LayoutControlComponentDesigner.Button().CreateSimpleButton();
            this.bt_consultarCnpj.Text = "Consultar";
            this.bt_consultarCnpj.Click += this.EventConsultarCnpjOnClick;
            // Starts disabled; only the index-0 branch of the qualification handler enables it.
            this.bt_consultarCnpj.Enabled = false;

            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_identidade, 20);

            {
                this.le_tiponegocio = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
                this.te_tiponegocio = LayoutControlComponentDesigner.TextEdit().Create(false);
            }


            {
                // Tab order follows creation order: main address, general, phones, contacts,
                // business area.
                this.tp_detalhe_endereco_principal = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Endereço Principal");
                EnderecoPrincipalViewLayout.CreateComponents();
            }
            {//Geral
                this.tp_detalhe_geral = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Geral");

                // GetLayoutDetalheGeral assigns new instances to these same four fields, so after
                // GetLayout runs, the fields refer to the controls placed on the general tab.
                this.te_inscricao_estadual = LayoutControlComponentDesigner.TextEdit().Create(true);
                this.te_inscricao_municipal = LayoutControlComponentDesigner.TextEdit().Create(true);
                this.te_mensagem_de_alerta = LayoutControlComponentDesigner.TextEdit().Create(true);
                this.me_observacao = LayoutControlComponentDesigner.MemoEdit().Create();
            }

            this.tp_detalhe_telefone = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Telefones");

            this.tp_detalhe_contato = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Contatos");

            this.tp_detalhe_areanegocio = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Área Negócio");

        }

        /// <summary>
        /// Runs only for a record not yet saved (id is Guid.Empty). Example: typing
        /// "12.345.678/0001-90" gives "12345678000190" after OnlyAlphaNumeric. If a client in the
        /// group has that document, it is reloaded in full by id, made current, and watchers get
        /// ChangeDocumentNumberOnForm.
        /// </summary>
        private void LoadCliente(object sender, EventArgs e)
        {
            if(this.GetCurrent().id == System.Guid.Empty)
            {
                var documentoValido = this.te_documento.Text.OnlyAlphaNumeric();
                // A blank or all-punctuation document skips the lookup entirely.
                if (String.IsNullOrEmpty(documentoValido))
                {
                    return;
                }
                var cliente = this.Controller.LocalizarPorDocumentoNoGrupo(documentoValido);
                if (cliente != null)
                {
                    cliente = this.Controller.RetriveByID(cliente);
                    this.SetCurrent(cliente);
                    this.Watcher.NotifyChange(Framework.Yoda.YodaWatcherEventType.ChangeDocumentNumberOnForm, cliente.Documento);
                }


            }
        
        }

        /// <summary>
        /// The configuration flag picks which query routine ConsultarCnpj uses. The raw masked text
        /// is passed, and the control values are overwritten with no prompt.
        /// </summary>
        private void EventConsultarCnpjOnClick(object sender, EventArgs e)
        {
            try
            {
                var usaNovaRotina = new ConfiguracoesController().getConfigurationBool(LocacoesConfig.UtilizaNovaRotina, Aplicacoes.Indefinido);
                var consultaCnpj = ConsultaCnpjApiClient.ConsultarCnpj(this.te_documento.Text, usaNovaRotina);

                this.te_razao_social.Text = consultaCnpj.Nome;
                this.te_nome_fantasia.Text = consultaCnpj.Fantasia;
                this.te_email.Text = consultaCnpj.Email;
                this.EnderecoPrincipalViewLayout.te_cep.Text = consultaCnpj.Cep;
                // The CEP is set before PreencherEndereco, and number and complement are written
                // after it, so those two end up with the API values whatever PreencherEndereco
                // does to the address fields.
                this.EnderecoPrincipalViewLayout.PreencherEndereco();
                this.EnderecoPrincipalViewLayout.te_numero.Text = consultaCnpj.Numero;
                this.EnderecoPrincipalViewLayout.te_complemento.Text = consultaCnpj.Complemento;

            }
            catch (InvalidOperationException)
            {
                //Não faz nada
            }
            catch(ArgumentException ex)
            {
                // Argument errors from the query are shown to the user; invalid-operation errors
                // are ignored with no message.
                GUI.AlertMessage(ex.Message);
            }
        }

        private void EventGerarPacienteOnClick(object sender, EventArgs e)
        {
            // Only PessoaJuridicaGeral is refused; every other qualification, including an unsaved
            // record, goes to GerarPaciente, and its result decides between the error and success
            // messages.
            if (this.GetCurrent().qualificacao != Qualificacao.PessoaJuridicaGeral)
            {
                var resultado = this.Controller.GerarPaciente(this.GetCurrent());
                if (resultado.HasError())
                {
                    GUI.ErrorMessage(resultado.Mensagem);
                }
                else
                {
                    GUI.InfoMessage("Paciente gerado com sucesso!");
                }
            }
            else
            {
                GUI.AlertMessage("Não é possível gerar paciente a partir de pessoa jurídica!");
            }
            
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Eight rows, matching the eight GetRow chains below. In each row the start columns
            // and spans fit within twelve columns, for example 1+3, 4+3, 7+2 and 9+4 on the
            // document row.
            LayoutViewEdit.AddRows(8);
            LayoutViewEdit
                //LINHA 0
                    .GetRow()
                    .NewItem(this.btn_gerarpaciente, 9, 4)
                    .BackToRow()
                    .BackToLayoutControl()
                //LINHA 1
                    .GetRow()
                    .NewItem(this.cb_qualificacao, 1, 3).SetItemText("Qualificação")
                    .BackToRow()
                    .NewItem(this.te_documento, 4, 3).SetItemText("Documento")
                    .BackToRow()
                    .NewItem(this.bt_consultarCnpj, 7, 2)
                    .BackToRow()
                    .NewItem(this.te_codigo, 9, 4).SetItemText("Código")
                    .BackToRow()
                    .BackToLayoutControl()
                //LINHA 2
                    .GetRow()
                    .NewItem(this.te_razao_social, 1).SetItemText("Nome")
                    .BackToRow()
                    .BackToLayoutControl()
                //LINHA 3
                    .GetRow()
                    .NewItem(this.te_nome_fantasia, 1).SetItemText("Nome Fantasia")
                    .BackToRow()
                    .BackToLayoutControl()
                //LINHA 4
                    .GetRow()
                    .NewItem(this.te_identidade, 1, 4).SetItemText("Identidade")
                    .BackToRow()
                    .NewItem(this.te_orgao_emissor, 5, 4).SetItemText("Orgão Emissor")
                    .BackToRow()
                    .NewItem(this.de_nascimento, 9, 4).SetItemText("Nascimento")
                    .BackToRow()
                    .BackToLayoutControl()
                //LINHA 5
                    .GetRow()
                    .NewItem(this.te_email, 1).SetItemText("E-mail")
                    .BackToRow()
                    .BackToLayoutControl()
                //LINHA 6
                    .GetRow()
                    .NewItem(this.te_confirmacao_email, 1).SetItemText("Confirmação de e-mail")
                    .BackToRow()
                    .BackToLayoutControl()
                //LINHA 7
                    .GetRow()
                    .NewItem(this.tc_detalhe, 1, true)
                    .BackToRow()
                    .BackToLayoutControl()
                    .Build();

                // The detail tabs get their layouts after the main layout is built, because both
                // methods add controls to tab pages created in CreateComponents.
                this.GetLayoutDetalheGeral();
                this.GetLayoutDetalheEnderecos();

            return LayoutViewEdit;
        }

        /// <summary>
        /// Ties each child browser to its tab so the base view can load it for a_entity.
        /// </summary>
        public override void RegisterDetails(ClienteEntity a_entity)
        {
            base.RegisterDetails(a_entity);
            this.RegisterDetail(tp_detalhe_telefone, this.TelefoneViewDetail);
            this.RegisterDetail(tp_detalhe_contato, this.ContatoViewDetail);
            this.RegisterDetail(tp_detalhe_areanegocio, this.ClienteAreaNegocioViewDetail);
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            var telefone = new TelefoneEntity();
            // The constraint value is a lambda, so the id is read from the current record each
            // time it is evaluated, not fixed at registration. Phones and contacts filter on
            // "id_pessoa", business areas on "cliente".
            this.TelefoneViewDetail.PushConstraint("id_pessoa", () => this.GetCurrent().id, true);
            var contato = new ContatoEntity();
            this.ContatoViewDetail.PushConstraint("id_pessoa", () => this.GetCurrent().id, true);
            var clienteareanegocio = new ClienteAreaNegocioEntity();
            this.ClienteAreaNegocioViewDetail.PushConstraint("cliente", () => this.GetCurrent().id, true);
        }

        private void GetLayoutDetalheEnderecos()
        {
            // Embeds the address editor's whole layout control as the single child of the address
            // tab.
            this.tp_detalhe_endereco_principal.Controls.Add(EnderecoPrincipalViewLayout.GetLayout().Layout);


        }

        private void GetLayoutDetalheGeral()
        {
            this.te_inscricao_estadual = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.te_inscricao_municipal = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.te_mensagem_de_alerta = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.me_observacao = LayoutControlComponentDesigner.MemoEdit().Create();

            // Four-row table for the general tab. Its rows use columns 1+6 and 7+6, a full-width
            // alert field, and the memo at column 1, span 12, with a fourth argument of 3.
            this.LayoutDetalheGeral = new TableLayoutControlDesigner(4, true);

            this.LayoutDetalheGeral
                //Linha 0
                    .GetRow()
                    .NewItem(this.te_inscricao_estadual, 1, 6).SetItemText("Inscrição Estadual")
                    .BackToRow()
                    .NewItem(this.te_inscricao_municipal, 7, 6).SetItemText("Inscrição Municipal")
                    .BackToRow()
                    .BackToLayoutControl()
                //Linha 1
                    .GetRow()
                    .NewItem(this.te_mensagem_de_alerta, 1).SetItemText("Mensagem de Alerta")
                    .BackToRow()
                    .BackToLayoutControl()
                //Linha 2
                    .GetRow()
                    .NewItem(this.me_observacao, 1, 12, 3).SetItemText("Observação")
                    .BackToRow()
                    .BackToLayoutControl()
                    .Build();

            this.tp_detalhe_geral.Controls.Add(LayoutDetalheGeral.Layout);
        }

        #endregion

        #region BIND

        /// <summary>
        /// Each string must match a ClienteEntity property name exactly, including the mixed casing
        /// of "Documento", "TipoNegocio" and "EnderecoPrincipal".
        /// </summary>
        public override void Bind(ClienteEntity a_entity)
        {
            base.Bind(a_entity);
            this.BindTo(this.te_codigo, "pessoa");
            this.BindTo(this.te_razao_social, "nome");
            this.BindTo(this.te_nome_fantasia, "nomefantasia");
            this.BindTo(this.cb_qualificacao, "qualificacao");
            this.BindTo(this.te_documento, "Documento");
            this.BindTo(this.te_identidade, "identidade");
            this.BindTo(this.te_orgao_emissor, "orgaoemissor");
            this.BindTo(this.de_nascimento, "nascimento");
            this.BindTo(this.te_email, "email");
            this.BindTo(this.te_confirmacao_email, "confirmacao_email");

            this.BindTo(TipoNegocioLookup, "TipoNegocio");

            BindDetailGeral(a_entity);
            
            // The address editor binds its own controls through this view to the nested
            // EnderecoPrincipal object, not to the client itself.
            this.EnderecoPrincipalViewLayout.Bind(this, "EnderecoPrincipal");

          
        }

        /// <summary>
        /// Binds the general-tab controls; a_entity is not read here, since BindTo works on the
        /// view's current binding.
        /// </summary>
        public void BindDetailGeral(ClienteEntity a_entity)
        {
            this.BindTo(this.te_inscricao_estadual, "inscricaoestadual");
            this.BindTo(this.te_inscricao_municipal, "inscricaomunicipal");
            this.BindTo(this.te_mensagem_de_alerta, "mensagem_de_alerta");
            this.BindTo(this.me_observacao, "observacao");
        }

        #endregion

        #region Operações

        /// <summary>
        /// Each request is tied to a save stage; Insert, Update and Delete pass the sender cast to
        /// ClienteEntity straight to the controller.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            RegisterRequestEvent(a_sender => Controller.Insert(a_sender as ClienteEntity), YodaViewAutoSaveRule.Insert);

            // After an insert, rereads the record from the database to get the stored "pessoa"
            // code and copies it into the current entity. A missing row returns an ERRO result
            // with "Registro não encontrado".
            RegisterRequestEvent(a_sender =>
            {
                var clienteBanco = Controller.RetriveByID(this.GetCurrent());
                if (clienteBanco == null) return new Dalnovio.API.APIResultSet { Codigo = "ERRO", Mensagem = "Registro não encontrado" };
                this.GetCurrent().pessoa = clienteBanco.pessoa;
                // Control.Invoke runs the refresh on te_codigo's UI thread, so this request can
                // run off that thread. ParserFrom updates the control from the entity's new value.
                this.te_codigo.Invoke(
                    new MethodInvoker(() => {
                        this.ParserFrom(te_codigo);
                    }));
                
                return new Dalnovio.API.APIResultSet { Codigo = "OK" };
            }, YodaViewAutoSaveRule.AfterInsert);

            RegisterRequestEvent(a_sender => Controller.Update(a_sender as ClienteEntity), YodaViewAutoSaveRule.Update);

            RegisterRequestEvent(a_sender => Controller.Delete(a_sender as ClienteEntity), YodaViewAutoSaveRule.Delete);
        }

        #endregion

        #region Validação

        /// <summary>
        /// Each Push predicate returns true when the value is invalid, which triggers the message
        /// on that control. Delete requests skip every rule here and keep only the base
        /// validator's.
        /// </summary>
        public override YodaValidator<ClienteEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                validator.Push(this.te_razao_social, p => (p.nome == null) || (p.nome == string.Empty), "A razão social é obrigatória");
                // PessoaFisicaGeral needs 11 characters that pass IsCpf; any other qualification
                // needs 14 that pass IsCnpj. Example: an 11-character document on
                // PessoaJuridicaGeral fails at the length check before any digit test. A null
                // document always fails.
                validator.Push(te_documento, p => (p.Documento == null) || ((p.Documento.Length != 14) && (p.qualificacao != Qualificacao.PessoaFisicaGeral)) ||
                                                    ((p.Documento.Length != 11) && (p.qualificacao == Qualificacao.PessoaFisicaGeral)) ||
                                                       ((p.Documento.Length == 14) && (p.qualificacao != Qualificacao.PessoaFisicaGeral) && !Dalnovio.Common.Utils.MiscelaniaValida.IsCnpj(p.Documento)) ||
                                                       ((p.Documento.Length == 11) && (p.qualificacao == Qualificacao.PessoaFisicaGeral) && !Dalnovio.Common.Utils.MiscelaniaValida.IsCpf(p.Documento)), "O documento é inválido");
                validator.Push(te_confirmacao_email, p => ((p.email != null) && (p.email != string.Empty)) && ((p.email != p.confirmacao_email)), "A confirmação de email está incorreta");

                // Address rules read EnderecoPrincipal fields but attach their messages to the
                // nested editor's controls, so the error shows on the address tab. Null and empty
                // strings both fail.
                validator.Push(this.EnderecoPrincipalViewLayout.le_tipo_logradouro, p => (p.EnderecoPrincipal.tipologradouro == null) || (p.EnderecoPrincipal.tipologradouro == string.Empty), "O tipo logradouro é inválido");
                validator.Push(this.EnderecoPrincipalViewLayout.te_logradouro, p => (p.EnderecoPrincipal.logradouro == null) || (p.EnderecoPrincipal.logradouro == string.Empty), "O logradouro é inválido");
                validator.Push(this.EnderecoPrincipalViewLayout.te_numero, p => (p.EnderecoPrincipal.numero == null) || (p.EnderecoPrincipal.numero == string.Empty), "O número é inválido");
                validator.Push(this.EnderecoPrincipalViewLayout.te_bairro, p => (p.EnderecoPrincipal.bairro == null) || (p.EnderecoPrincipal.bairro == string.Empty), "O bairro é inválido");
                validator.Push(this.EnderecoPrincipalViewLayout.te_cep, p => (p.EnderecoPrincipal.cep == null) || (p.EnderecoPrincipal.cep == string.Empty), "O CEP é inválido");
                validator.Push(this.EnderecoPrincipalViewLayout.le_municipio, p => (p.EnderecoPrincipal.ibge == null) || (p.EnderecoPrincipal.ibge == string.Empty), "O município é obrigatório");
            }
            return validator;
        }

        #endregion
    }
}
