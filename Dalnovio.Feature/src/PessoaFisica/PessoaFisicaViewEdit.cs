/*
 * Edits an individual in a form with personal fields, a category lookup, a financial-responsible
 * lookup and a tab control holding the principal address, additional data and phones. The
 * framework drives CreateComponents, ConfigureLookups, GetLayout and Bind. The embedded
 * EnderecoViewEdit is taken through the same steps, so its editors bind to the entity's
 * EnderecoPrincipal and are validated with the person. Saves go through PessoaFisicaController,
 * and after an insert the record is read back to show its stored code. Two buttons act on the
 * current record: one generates a client through the API, the other copies a chosen client's
 * address into the address fields. The file also declares the lookups for categories, individuals
 * and sellers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.TabelaPadrao;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Participante;
using Dalnovio.API;
using Dalnovio.Feature.LGPD;
using Dalnovio.Framework.CoreApplication;
using DevExpress.XtraGrid.Columns;

namespace Dalnovio.Feature.PessoaFisica
{
    public class PessoaFisicaViewEdit : YodaViewEdit<PessoaFisicaEntity>
    {
        /// <summary>
        /// The one controller instance used by GetController, every request handler and the
        /// client-generation button.
        /// </summary>
        private PessoaFisicaController Controller { get; set; }

        #region DEFINN><o dos Componentes do formulario

        private TextEdit te_codigo { get; set; }
        private TextEdit te_nome { get; set; }
        private TextEdit te_cpf { get; set; }
        private ComboBoxEdit cb_sexo { get; set; }
        private TextEdit te_email { get; set; }
        private DateEdit de_data_nascimento { get; set; }
        private ComboBoxEdit cb_categoria { get; set; }
        private CheckEdit ck_bloqueado { get; set; }
        private TextEdit te_identidade { get; set; }
        private TextEdit te_orgaoexpedidor { get; set; }
        private DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }
        private SearchLookUpEdit le_categoria_pessoa_fisica { get; set; }
        private TextEdit te_categoria_pessoa_fisica { get; set; }
        private CalcEdit ce_altura { get; set; }
        private CalcEdit ce_peso { get; set; }
        private SimpleButton btn_gerarcliente { get; set; }
        private SimpleButton btn_copiarendereco { get; set; }
        private TextEdit te_autorizacao { get; set; }

        //Endereco Principal
        private DevExpress.XtraTab.XtraTabPage tp_detalhe_endereco_principal { get; set; }
        /// <summary>
        /// Embedded address editor. Its editors are created, laid out, bound, refreshed and
        /// validated as part of this form, and CopiarEndereco writes into them directly.
        /// </summary>
        private EnderecoViewEdit EnderecoPrincipalViewLayout { get; set; }
        private SearchLookUpEdit le_responsavelfinanceiro { get; set; }

        private DevExpress.XtraTab.XtraTabPage tp_detalhe_enderecos { get; set; }

        private DevExpress.XtraTab.XtraTabPage tp_detalhe_telefone { get; set; }

        #endregion

        #region Lookups

        private TableLayoutControlDesigner LayoutDetalheGeral { get; set; }

        private DevExpress.XtraTab.XtraTabPage tp_detalhe_geral { get; set; }

        #endregion

        private TextEdit te_mensagem_de_alerta { get; set; }
        private MemoEdit me_observacao { get; set; }


        /// <summary>
        /// Detail browser whose constraints limit it to this person's addresses of type 1 with
        /// enderecopadrao 0.
        /// </summary>
        private EnderecoViewBrowserEditDetail EnderecoEntregaViewDetail { get; set; }
        private TelefoneViewBrowserEditDetail TelefoneViewDetail { get; set; }

        /// <summary>
        /// Created in ConfigureLookups and bound in Bind to the CategoriaPessoaFisica navigation
        /// property.
        /// </summary>
        private CategoriaPessoaFisicaViewLookup CategoriaPessoaFisicaLookup { get; set; }
        private ClienteViewLookup ClienteViewLookup { get; set; }

        /// <summary>
        /// Per-field display settings for the participant module, read by preencheCorLGPDComponent
        /// to color editors.
        /// </summary>
        private Dictionary<CampoEnum, CampoModuloEntity> map_campos;

        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            // The embedded address view registers its own events alongside this form's.
            EnderecoPrincipalViewLayout.RegisterDefaultEvents();
        }

        public PessoaFisicaViewEdit(string caption = null)
            : base(caption)
        {
            Controller = new PessoaFisicaController();
            EnderecoPrincipalViewLayout = new EnderecoViewEdit();
            TelefoneViewDetail = new TelefoneViewBrowserEditDetail();
            EnderecoEntregaViewDetail = new EnderecoViewBrowserEditDetail();

            // Requests settings for only three fields: rg, dadosRG and cnpjCpf. A field missing
            // from the returned map keeps its default colors.
            map_campos = new CampoModuloController()
                .getCamposModulos(ModuloEnum.participantes, new CampoEnum[] {
                    CampoEnum.rg,
                    CampoEnum.dadosRG,
                    CampoEnum.cnpjCpf,
                });
        }

        public override YodaController<PessoaFisicaEntity> GetController()
        {
            return Controller;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Also configures the address view's lookups. Both lookups below wrap editors built in
            // CreateComponents, so those editors must already exist.
            EnderecoPrincipalViewLayout.ConfigureLookups();
            CategoriaPessoaFisicaLookup = new CategoriaPessoaFisicaViewLookup(this, le_categoria_pessoa_fisica, te_categoria_pessoa_fisica);
            ClienteViewLookup = new ClienteViewLookup(this, le_responsavelfinanceiro, null);
            // The client lookup is initialized inside UpdateUI on its editor.
            le_responsavelfinanceiro.UpdateUI(() => ClienteViewLookup.Init());
        }

        public override void CreateComponents()
        {
            base.CreateComponents();


            // Left editable. While empty it shows "<Automático>", and the AfterInsert handler
            // fills it with the code stored for the new record.
            te_codigo = LayoutControlComponentDesigner.TextEdit().Create(readOnly: false);
            LayoutControlComponentDesigner.TextEdit().ConfigureEditNullText(te_codigo, "<Automático>");
            te_nome = LayoutControlComponentDesigner.TextEdit().Create();
            te_cpf = LayoutControlComponentDesigner.TextEdit().Create();
            // Masks input as a CPF, 11 digits with separators.
            LayoutControlComponentDesigner.TextEdit().ConfigureMask(te_cpf, "000.000.000-00");
            cb_sexo = LayoutControlComponentDesigner.ComboBox().Create<Sexo>();
            te_email = LayoutControlComponentDesigner.TextEdit().Create();
            de_data_nascimento = LayoutControlComponentDesigner.DateEdit().Create();
            ck_bloqueado = LayoutControlComponentDesigner.CheckEdit().Create("Bloqueado");
            te_identidade = LayoutControlComponentDesigner.TextEdit().Create();
            te_orgaoexpedidor = LayoutControlComponentDesigner.TextEdit().Create();

            tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();

            ck_bloqueado = LayoutControlComponentDesigner.CheckEdit().Create("Bloqueado");

            ce_peso = LayoutControlComponentDesigner.CalcEdit().Create();
            ce_altura = LayoutControlComponentDesigner.CalcEdit().Create();

            this.btn_gerarcliente = LayoutControlComponentDesigner.Button().CreateSimpleButton();
            this.btn_gerarcliente.Text = "Gerar Responsável Financeiro";
            // The click generates a client from the current record. See EventGerarClienteOnClick.
            this.btn_gerarcliente.Click += new EventHandler(this.EventGerarClienteOnClick);

            te_autorizacao = LayoutControlComponentDesigner.TextEdit().Create();
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_autorizacao, 20);

            this.btn_copiarendereco = LayoutControlComponentDesigner.Button().CreateSimpleButton("Copiar Endereço");
            this.btn_copiarendereco.Click += new EventHandler(this.CopiarEndereco);

            le_responsavelfinanceiro = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();

            le_categoria_pessoa_fisica = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            te_categoria_pessoa_fisica = LayoutControlComponentDesigner.TextEdit().Create(readOnly: false);

            // Each CreateTab adds a page to tc_detalhe in the order called: principal address,
            // additional data, phones.
            tp_detalhe_endereco_principal = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Endereço Principal");
            // The address view builds its editors here, before GetLayoutDetalheEnderecos puts its
            // layout on this tab.
            EnderecoPrincipalViewLayout.CreateComponents();

            tp_detalhe_geral = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Dados Adicionais");
            te_mensagem_de_alerta = LayoutControlComponentDesigner.TextEdit().Create();
            me_observacao = LayoutControlComponentDesigner.MemoEdit().Create();

            //Telefones
            tp_detalhe_telefone = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Telefones");

            // Coloring runs after the three editors exist. They cover identity, issuing data and
            // CPF.
            preencheCorLGPDComponent(CampoEnum.rg, te_identidade);
            preencheCorLGPDComponent(CampoEnum.dadosRG, te_orgaoexpedidor);
            preencheCorLGPDComponent(CampoEnum.cnpjCpf, te_cpf);
        }

        /// <summary>
        /// Recolors only when the field is in map_campos and its alteracor flag is set, otherwise
        /// the editor is left as is. The stored background and text colors are converted through
        /// ConversorCorDelphi, which also receives the editor's current color.
        /// </summary>
        private void preencheCorLGPDComponent(CampoEnum campo, BaseEdit component)
        {
            if (this.map_campos.ContainsKey(campo)
                  && this.map_campos[campo].alteracor)
            {
                component.BackColor = ConversorCorDelphi.SetarCorDoDelphiEmColor(component.BackColor, this.map_campos[campo].corfundo);
                component.ForeColor = ConversorCorDelphi.SetarCorDoDelphiEmColor(component.ForeColor, this.map_campos[campo].cortexto);
            }
        }

        public override void OnChangedCurrent(PessoaFisicaEntity a_entity)
        {
            base.OnChangedCurrent(a_entity);
            // Only for a record with no key, meaning a new one, the address view refreshes its
            // municipality.
            if (a_entity.KeyIsNull())
            {
                EnderecoPrincipalViewLayout.RefreshMunicipio();
            }
        }

        private void CopiarEndereco(Object sender, EventArgs e)
        {
            // Reads the client chosen in the responsible lookup. With nothing chosen, nothing is
            // copied and only the lookup text is cleared at the end.
            Object result = ClienteViewLookup.GetCurrent();

            if (result != null)
            {
                ClienteEntity clienteEntity = (ClienteEntity)result;
                using (ClienteController clienteController = new ClienteController())
                {
                    // Reloads the client by id through ClienteController, disposed by the using
                    // block, to get its principal address.
                    clienteEntity = clienteController.RetriveByID(clienteEntity);
                    
                    // An empty address id is treated as no address found, and an alert is shown
                    // instead.
                    if (clienteEntity.EnderecoPrincipal.endereco != Guid.Empty)
                    {
                        // Copies only when the address view reports its fields empty. Otherwise an
                        // alert refuses to overwrite what was typed.
                        if (EnderecoPrincipalViewLayout.FieldsisEmpty())
                        {
                            this.EnderecoPrincipalViewLayout.le_tipo_logradouro.Text = clienteEntity.EnderecoPrincipal.tipologradouro;
                            this.EnderecoPrincipalViewLayout.te_logradouro.Text = clienteEntity.EnderecoPrincipal.logradouro;
                            this.EnderecoPrincipalViewLayout.te_numero.Text = clienteEntity.EnderecoPrincipal.numero;
                            this.EnderecoPrincipalViewLayout.te_bairro.Text = clienteEntity.EnderecoPrincipal.bairro;

                            this.EnderecoPrincipalViewLayout.te_cep.Text = clienteEntity.EnderecoPrincipal.cep;

                            // The municipality is built from the client's ibge code, city and uf,
                            // then selected in the municipality lookup through UpdateUI.
                            MunicipioEntity MunicipioEntity = new MunicipioEntity();
                            MunicipioEntity.ibge = clienteEntity.EnderecoPrincipal.ibge;
                            MunicipioEntity.nome = clienteEntity.EnderecoPrincipal.cidade;
                            MunicipioEntity.uf = clienteEntity.EnderecoPrincipal.uf;

                            this.EnderecoPrincipalViewLayout.le_municipio.UpdateUI(() =>
                            {
                                this.EnderecoPrincipalViewLayout.MunicipioLookup.SetCurrent(MunicipioEntity);
                            });

                            this.EnderecoPrincipalViewLayout.cb_uf.Text = clienteEntity.EnderecoPrincipal.uf;
                            this.EnderecoPrincipalViewLayout.te_cidade.Text = clienteEntity.EnderecoPrincipal.cidade;

                            this.EnderecoPrincipalViewLayout.te_complemento.Text = clienteEntity.EnderecoPrincipal.complemento;
                            this.EnderecoPrincipalViewLayout.te_referencia.Text = clienteEntity.EnderecoPrincipal.referencia;
                        }
                        else
                        {
                            GUI.AlertMessage("Por segurança, não é possível alterar o endereço se os campos já estiverem preenchidos");
                        }
                    }
                    else
                    {
                        GUI.AlertMessage("Não foi possível localizar o endereço do responsável financeiro");
                    }
                }
            }

            // Runs on every path, including when no client was chosen, and clears the responsible
            // lookup.
            this.le_responsavelfinanceiro.UpdateUI(() =>
            {
                this.le_responsavelfinanceiro.Text = null;
            });
        }

        private void EventGerarClienteOnClick(object sender, EventArgs e)
        {
            // Sends the current record to GerarCliente. An error shows the API message, and
            // success shows a confirmation.
            APIResultSet result = this.Controller.GerarCliente(this.GetCurrent());
            if (result.HasError())
            {
                GUI.ErrorMessage(result.Mensagem);
            }
            else
            {
                GUI.InfoMessage("Responsável financeiro gerado com sucesso!");
            }
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Reserves seven rows for the seven GetRow calls below: the button; category, code and
            // authorization; name and CPF; identity, issuer, height, weight and sex; birth date
            // and email; the responsible lookup with the copy button; and the tab control.
            this.LayoutViewEdit.AddRows(7);
            this.LayoutViewEdit
              .GetRow()
                    .NewItem(btn_gerarcliente, 8, 5, 1)
                 .BackToRow()
              .BackToLayoutControl()

              .GetRow()
                    .NewItem(le_categoria_pessoa_fisica, 1, 3, 1).SetItemText("Categoria")
                  .BackToRow()
                    .NewItem(te_codigo, 4, 3, 1).SetItemText("Código")
                  .BackToRow()
                    .NewItem(te_autorizacao, 7, 6, 1).SetItemText("Autorização")
                  .BackToRow()
              .BackToLayoutControl()


              .GetRow()
                    .NewItem(te_nome, 1, 9, 1).SetItemText("Nome")
                 .BackToRow()
                    .NewItem(te_cpf, 10, 3, 1).SetItemText("CPF")
                 .BackToRow()
              .BackToLayoutControl()

              .GetRow()
                    .NewItem(te_identidade, 1, 3, 1).SetItemText("Identidade")
                 .BackToRow()
                    .NewItem(te_orgaoexpedidor, 4, 3, 1).SetItemText("Emissor")
                 .BackToRow()
                    .NewItem(ce_altura, 7, 2, 1).SetItemText("Altura(m)")
                 .BackToRow()
                    .NewItem(ce_peso, 9, 2, 1).SetItemText("Peso(kg)")
                 .BackToRow()
                    .NewItem(cb_sexo, 11, 2, 1).SetItemText("Sexo")
                 .BackToRow()
              .BackToLayoutControl()

              .GetRow()
                    .NewItem(de_data_nascimento, 1, 3, 1).SetItemText("Data Nasc.")
                 .BackToRow()
                    .NewItem(te_email, 4, 9, 1).SetItemText("Email")
                 .BackToRow()
              .BackToLayoutControl()

              .GetRow()
                    .NewItem(le_responsavelfinanceiro, 4, 6, 1).SetItemText("Selecione o Responsável")
                 .BackToRow()
                    .NewItem(this.btn_copiarendereco, 10, 3, 1)
                 .BackToRow()
              .BackToLayoutControl()

              .GetRow()
                    .NewItem(tc_detalhe, 1)
                 .BackToRow()
              .BackToLayoutControl()
              .Build();

            // Fills the tabs after the main layout is built: the address view's layout goes into
            // the first tab and the additional data into the second. The phones tab is filled
            // through RegisterDetails.
            this.GetLayoutDetalheEnderecos();
            this.GetLayoutDetalheGeral();

            return this.LayoutViewEdit;
        }

        public override void RegisterDetails(PessoaFisicaEntity a_entity)
        {
            base.RegisterDetails(a_entity);
            // Puts the phone detail browser on the phones tab. Its rows are filtered by
            // RegisterDetailsConstraints.
            this.RegisterDetail(this.tp_detalhe_telefone, this.TelefoneViewDetail);
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            // Constraint values are lambdas, so GetCurrent() is read each time they are evaluated
            // and always follows the person currently shown.
            this.TelefoneViewDetail
              .PushConstraint
              (
                "id_pessoafisica",
                () => GetCurrent().pessoafisica
              );

            // Limits addresses to this person, tipoendereco 1 and enderecopadrao 0. The default
            // address, flagged 1, is edited in the first tab instead.
            this.EnderecoEntregaViewDetail
              .PushConstraint
              (
                "id_pessoafisica",
                () => GetCurrent().pessoafisica
              )
              .PushConstraint
              (
                "tipoendereco",
                () => 1, false
              )
              .PushConstraint
              (
                "enderecopadrao",
                () => 0, false
              );
        }

        private void GetLayoutDetalheEnderecos()
        {
            this.tp_detalhe_endereco_principal.Controls.Add(this.EnderecoPrincipalViewLayout.GetLayout().Layout);
        }

        private void GetLayoutDetalheGeral()
        {
            // A separate designer for the additional-data tab, with the alert message on one row
            // and the observation memo below it.
            this.LayoutDetalheGeral = new TableLayoutControlDesigner(4);

            this.LayoutDetalheGeral
                .GetRow()
                 .NewItem(this.te_mensagem_de_alerta, 1).SetItemText("Mensagem de Alerta")
                 .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                 .NewItem(this.me_observacao, 1, 12, 3).SetItemText("Observação")
                 .BackToRow()
                .BackToLayoutControl()
                .Build();

            this.tp_detalhe_geral.Controls.Add(this.LayoutDetalheGeral.Layout);
        }

        public override void Bind(PessoaFisicaEntity a_entity)
        {
            base.Bind(a_entity);

            // These strings are property names of PessoaFisicaEntity. For example, te_identidade
            // binds to numerorg and te_orgaoexpedidor to orgaoexpedidorrg.
            base.BindTo(this.te_codigo, "codigo");
            base.BindTo(this.te_nome, "nome");
            base.BindTo(this.te_cpf, "cpf");
            base.BindTo(this.cb_sexo, "sexo");
            base.BindTo(this.te_email, "email");
            base.BindTo(this.de_data_nascimento, "datanascimento");
            // The category is bound through the lookup to the navigation property, not to the
            // categoriapessoafisica Guid.
            base.BindTo(this.CategoriaPessoaFisicaLookup, "CategoriaPessoaFisica");
            base.BindTo(this.te_identidade, "numerorg");
            base.BindTo(this.te_orgaoexpedidor, "orgaoexpedidorrg");
            base.BindTo(this.ck_bloqueado, "bloqueado");
            base.BindTo(this.ce_altura, "altura");
            base.BindTo(this.ce_peso, "peso");
            base.BindTo(this.te_autorizacao, "autorizacao");

            this.BindToDetailGeral(a_entity);
            // The address view binds its editors under the EnderecoPrincipal path of this form's
            // entity.
            this.EnderecoPrincipalViewLayout.Bind<PessoaFisicaEntity>(this, "EnderecoPrincipal");
        }

        public void BindToDetailGeral(PessoaFisicaEntity a_entity)
        {
            base.BindTo(this.te_mensagem_de_alerta, "mensagem_de_alerta");
            base.BindTo(this.me_observacao, "observacao");
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestEvent(a_sender => { return Controller.Insert(a_sender as PessoaFisicaEntity); }, YodaViewAutoSaveRule.Insert);

            // Runs after an insert. It reads the current record back by key to get the code stored
            // on save. If the record is not found, it returns an ERRO result with "Registro não
            // encontrado".
            base.RegisterRequestEvent(a_sender =>
            {
                PessoaFisicaEntity pessoafisicaEntity = Controller.RetriveByID(GetCurrent());

                if (pessoafisicaEntity == null)
                {
                    return new APIResultSet() { Codigo = "ERRO", Mensagem = "Registro não encontrado" };
                }

                GetCurrent().codigo = pessoafisicaEntity.codigo;

                // Control.Invoke runs ParserFrom on the thread that owns te_codigo, as WinForms
                // requires when a control is touched from another thread.
                te_codigo.Invoke(new MethodInvoker(delegate () { this.ParserFrom(te_codigo); }));

                return new APIResultSet() { Codigo = "OK" };
            }, YodaViewAutoSaveRule.AfterInsert);

            base.RegisterRequestEvent(a_sender => { return Controller.Update(a_sender as PessoaFisicaEntity); }, YodaViewAutoSaveRule.Update);
            base.RegisterRequestEvent(a_sender => { return Controller.Delete(a_sender as PessoaFisicaEntity); }, YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<PessoaFisicaEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<PessoaFisicaEntity> validator = base.GetValidator(a_autoSaveAction);
            // A delete skips all field checks. Each Push pairs an editor with a predicate that is
            // true when the value is invalid.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // CPF is optional: null or empty passes. Otherwise its character count must be 11,
                // so "12345678901" passes while "123.456.789-01" (14 characters) fails. The
                // address checks require a non-empty street type, street, number, district, CEP
                // and ibge code in EnderecoPrincipal.
                validator
                    .Push(this.le_categoria_pessoa_fisica, x => x.categoriapessoafisica == null || x.categoriapessoafisica == Guid.Empty, "O categoria é obrigatória")
                    .Push(this.te_nome, x => x.nome == null || x.nome == String.Empty, "O nome é obrigatório")
                    .Push(this.te_cpf, x => x.cpf != null && x.cpf != String.Empty && x.cpf.Count() != 11, "O CPF é inválido")
                    .Push(this.cb_sexo, x => x.sexo == null, "O sexo é obrigatório")

                    .Push(this.EnderecoPrincipalViewLayout.le_tipo_logradouro, x => x.EnderecoPrincipal.tipologradouro == null || x.EnderecoPrincipal.tipologradouro == String.Empty, "O tipo logradouro é inválido")
                    .Push(this.EnderecoPrincipalViewLayout.te_logradouro, x => x.EnderecoPrincipal.logradouro == null || x.EnderecoPrincipal.logradouro == String.Empty, "O logradouro é inválido")
                    .Push(this.EnderecoPrincipalViewLayout.te_numero, x => x.EnderecoPrincipal.numero == null || x.EnderecoPrincipal.numero == String.Empty, "O número é inválido")
                    .Push(this.EnderecoPrincipalViewLayout.te_bairro, x => x.EnderecoPrincipal.bairro == null || x.EnderecoPrincipal.bairro == String.Empty, "O bairro é inválido")
                    .Push(this.EnderecoPrincipalViewLayout.te_cep, x => x.EnderecoPrincipal.cep == null || x.EnderecoPrincipal.cep == String.Empty, "O CEP é inválido")
                    .Push(this.EnderecoPrincipalViewLayout.le_municipio, x => x.EnderecoPrincipal.ibge == null || x.EnderecoPrincipal.ibge == String.Empty, "O município é obrigatório");

            }

            return validator;
        }
    }

    /// <summary>
    /// Category lookup that lists codigo and descricao. These names must match
    /// CategoriaPessoaFisicaEntity properties.
    /// </summary>
    public class CategoriaPessoaFisicaViewLookup : Dalnovio.Framework.Yoda.YodaViewLookup<CategoriaPessoaFisicaEntity>
    {
        public CategoriaPessoaFisicaViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "descricao" })
        {
        }
    }

    /// <summary>
    /// Lookup over the slim individual view that lists codigo and nome.
    /// </summary>
    public class PessoaFisicaSimpleViewLookup : Dalnovio.Framework.Yoda.YodaViewLookup<PessoaFisicaSimpleEntity>
    {
        public PessoaFisicaSimpleViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "nome" })
        {
        }
    }

    /// <summary>
    /// Lookup over the full individual entity that lists codigo and nome.
    /// </summary>
    public class PessoaFisicaViewLookup : Dalnovio.Framework.Yoda.YodaViewLookup<PessoaFisicaEntity>
    {
        public PessoaFisicaViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "nome" })
        {
        }
    }

    /// <summary>
    /// Seller lookup over VendedorEntity that lists codigo and nome.
    /// </summary>
    public class VendedorViewLookup : Dalnovio.Framework.Yoda.YodaViewLookup<VendedorEntity>
    {
        public VendedorViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "nome" })
        {
        }
    }
}
