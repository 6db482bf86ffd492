/*
 * Edit form for a shipping document that belongs to a contract. It builds DevExpress editors,
 * places them on a grid layout and binds them to entity fields. It also hosts a tab with a detail
 * browser of shipped items, filtered to the current document. Saving goes through
 * DocumentoEnvioController via auto-save actions registered per rule, and an after-insert step
 * reloads the record to show its generated code. Menu actions confirm or undo the shipment,
 * toggling menu entries and detail buttons, or print a preliminary or final exit document as an
 * RDLC local report built from the current entity plus records fetched through several
 * controllers. Editors are created in CreateComponents and then used by ConfigureLookups,
 * GetLayout and Bind, so those depend on creation having run first.
 */
using Microsoft.Reporting.WinForms;
using Dalnovio.API;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.Projeto;
using Dalnovio.Feature.Relatorios;
using Dalnovio.Feature.TabelaPadrao;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Forms;

using B = DevExpress.XtraBars;
using e = DevExpress.XtraEditors;
using u = DevExpress.XtraTab;


namespace Dalnovio.Feature.Contrato
{
    /// <summary>
    /// Edit view for one DocumentoEnvioEntity. The generic base supplies GetCurrent, BindTo,
    /// RegisterDetail and the layout and menu helpers used throughout.
    /// </summary>
    public class DocumentoEnvioViewEdit : YodaViewEdit<DocumentoEnvioEntity>
    {
        #region Buttons, Lables, GroupBoxs...

        private e.DateEdit de_envio { get; set; }
        private e.DateEdit de_cobranca { get; set; }
        private e.TextEdit te_contrato { get; set; }
        private e.MemoEdit me_observacao { get; set; }
        private e.TextEdit te_nota_remessa { get; set; }
        private e.TextEdit te_conferente_cliente { get; set; }
        private e.TextEdit te_conferente_empresa { get; set; }
        private e.TextEdit te_numero { get; set; }
        private e.TextEdit te_motorista { get; set; }
        private e.TextEdit te_placa { get; set; }
        /// <summary>
        /// Companion text box placed next to the municipality search editor and handed to
        /// MunicipioViewLookup together with it.
        /// </summary>
        private e.TextEdit te_mun { get; set; }
        /// <summary>
        /// Filled from the UF enum in CreateComponents. Inserir_UFCidade sets it from the
        /// municipality chosen in the lookup.
        /// </summary>
        public e.ComboBoxEdit cb_uf { get; set; }
        /// <summary>
        /// Helper counts use digits-only masked spin editors. Their decimal Value is converted to
        /// int when printing.
        /// </summary>
        public e.SpinEdit te_ajudante_empresa { get; set; }
        public e.SpinEdit te_ajudante_cliente { get; set; }
        public e.TextEdit te_transportadora { get; set; }
        public e.TimeEdit te_inicio_hora { get; set; }
        public e.TimeEdit te_termino_hora { get; set; }
        /// <summary>
        /// Its Text is compared with the municipality ibge field when printing, so the printed city
        /// name depends on this text matching that field.
        /// </summary>
        private e.SearchLookUpEdit le_municipio { get; set; }

        // Detalhe
        private u.XtraTabControl tc_detalhe { get; set; }
        /// <summary>
        /// Tab page that hosts the shipped-items detail browser attached in RegisterDetails.
        /// </summary>
        public u.XtraTabPage tp_envio { get; set; }

        #endregion Buttons, Lables, GroupBoxs...

        #region Properties

        /// <summary>
        /// Created once in the constructor and used for insert, update, reload, confirm and undo.
        /// </summary>
        private DocumentoEnvioController Controller { get; set; }
        private ContratoEntity Contrato { get; set; }

        #endregion Properties

        #region Métodos auxiliaries

        /// <summary>
        /// Title returned for this view.
        /// </summary>
        public override string GetCaption()
        {
            return "Documentos Envios";
        }

        /// <summary>
        /// Needs le_municipio and te_mun to exist already, so it relies on CreateComponents having
        /// run. Bind and RegisterDefaultEvents then use the lookup object created here.
        /// </summary>
        public override void ConfigureLookups()
        {
            MunicipioLookup = new Dalnovio.Feature.TabelaPadrao.MunicipioViewLookup(this, le_municipio, te_mun);
        }

        #endregion Métodos auxiliaries

        /// <summary>
        /// The controller and detail browser are created here so they exist before RegisterDetails,
        /// MudaEstadoEnvio and RegisterDetailsConstraints dereference them.
        /// </summary>
        public DocumentoEnvioViewEdit()
            : base("No caption defined.")
        {
            Controller = new DocumentoEnvioController();
            ItemContratoEnvioViewBrowser = new ItemContratoEnvioViewBrowserEditDetail();
        }

        #region Registrando Details

        /// <summary>
        /// Base registration runs first, then the detail browser is attached to the Envios tab
        /// page.
        /// </summary>
        public override void RegisterDetails(DocumentoEnvioEntity a_entity)
        {
            base.RegisterDetails(a_entity);
            RegisterDetail(this.tp_envio, this.ItemContratoEnvioViewBrowser);
        }

        /// <summary>
        /// Detail browser of this shipment's items. MudaEstadoEnvio locks or unlocks its buttons,
        /// and RegisterDetailsConstraints filters it by the current document.
        /// </summary>
        private ItemContratoEnvioViewBrowserEditDetail ItemContratoEnvioViewBrowser;
        /// <summary>
        /// Assigned only in ConfigureLookups. Bind and RegisterDefaultEvents dereference it, so
        /// ConfigureLookups must run before them.
        /// </summary>
        private TabelaPadrao.MunicipioViewLookup MunicipioLookup;// lookup
        #endregion Registrando Details


        #region "Eventos"

        /// <summary>
        /// After the base handling, the menu and detail buttons follow envio_efetivado, with a null
        /// entity treated as not confirmed. The number box then shows the masked code or the
        /// automatic placeholder.
        /// </summary>
        public override void OnChangedCurrent(DocumentoEnvioEntity entity)
        {
            base.OnChangedCurrent(entity);
            // Desabilitando os botoes caso o envio esteja efetivado
            MudaEstadoEnvio(entity != null && entity.envio_efetivado);
            if (entity != null)
            {
                // A code of 0 or less means no generated code has been stored yet, as for a new
                // entry. Once the AfterInsert action copies the code, the masked value is shown
                // instead.
                if (entity.codigo > 0)
                {
                    this.te_numero.Text = entity.codigo_mascarado();
                    this.te_numero.EditValue = entity.codigo_mascarado();
                }
                else
                {
                    this.te_numero.Text = "<Automático>";
                    this.te_numero.EditValue = "<Automático>";
                }
            }
        }

        /// <summary>
        /// Switches between the two shipment states. When confirmed, link 0 of the action popup is
        /// hidden, link 1 is shown and the detail browser is locked; otherwise the reverse. With
        /// the AddItemMenu order in GetLayout, and no earlier links, these are Efetivar Envios and
        /// Desfazer Envios, so inserting menu items before them would toggle different entries.
        /// </summary>
        private void MudaEstadoEnvio(bool efetivado)
        {
            if (efetivado)
            {
                ((B.PopupMenuBase)this.LayoutView.pm_action).ItemLinks[0].Visible = false;
                ((B.PopupMenuBase)this.LayoutView.pm_action).ItemLinks[1].Visible = true;
                // In the confirmed branch the browser flag is set before EnableButtons; in the
                // other branch it is set after.
                ItemContratoEnvioViewBrowser.enablebuttons = false;
                ItemContratoEnvioViewBrowser.EnableButtons(false);
            }
            else
            {
                ((B.PopupMenuBase)this.LayoutView.pm_action).ItemLinks[0].Visible = true;
                ((B.PopupMenuBase)this.LayoutView.pm_action).ItemLinks[1].Visible = false;
                ItemContratoEnvioViewBrowser.EnableButtons(true);
                ItemContratoEnvioViewBrowser.enablebuttons = true;
            }
        }

        #endregion

        #region Create components

        /// <summary>
        /// Every editor used by layout, binding and lookups is created here. Read-only display
        /// boxes such as te_numero and te_contrato are created with false, the entry fields with
        /// true.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();
            te_contrato = LayoutControlComponentDesigner.TextEdit().Create(false);
            de_envio = LayoutControlComponentDesigner.DateEdit().Create(true);
            // New entries default to the current moment; the same is done for the billing date
            // below.
            de_envio.DateTime = DateTime.Now;
            de_cobranca = LayoutControlComponentDesigner.DateEdit().Create(true);
            de_cobranca.DateTime = DateTime.Now;
            me_observacao = LayoutControlComponentDesigner.MemoEdit().Create();
            te_mun = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_nota_remessa = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_conferente_cliente = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_conferente_empresa = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_numero = LayoutControlComponentDesigner.TextEdit().Create(false);
            te_motorista = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_placa = LayoutControlComponentDesigner.TextEdit().Create(true);
            // Caps the vehicle plate at 7 characters, e.g. ABC1234 fits exactly.
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_placa, 7);
            te_ajudante_empresa = LayoutControlComponentDesigner.SpinEdit().Create();
            // The regex \d* accepts only digit strings, so minus signs and decimal separators
            // cannot be typed; an empty entry also matches the pattern.
            te_ajudante_empresa.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            te_ajudante_empresa.Properties.EditMask = @"\d*";
            te_ajudante_cliente = LayoutControlComponentDesigner.SpinEdit().Create();
            te_ajudante_cliente.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            te_ajudante_cliente.Properties.EditMask = @"\d*";
            te_transportadora = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_inicio_hora = LayoutControlComponentDesigner.TimeEdit().Create();
            te_termino_hora = LayoutControlComponentDesigner.TimeEdit().Create();
            // The length helper for TextEdit is applied to the memo, which DevExpress derives from
            // TextEdit, capping observations at 1000 characters.
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(this.me_observacao, 1000);

            // Produtos Enviados
            tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();
            // The tab title shown is Envios; RegisterDetails later puts the detail browser on this
            // page.
            tp_envio = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Envios");

            // Combo items come from the UF enum values.
            cb_uf = LayoutControlComponentDesigner.ComboBox().Create<UF>(true, false);
            le_municipio = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
        }

        #endregion Create components

        #region Requests Actions

        /// <summary>
        /// Three auto-save actions are registered by rule. Insert sends the new document to the
        /// controller. AfterInsert reloads it to pick up the generated code. Update sends changes
        /// to an existing document.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            RegisterRequestEvent(
                new YodaViewAutoSaveAction(
                    (object a_sender) =>
                   {
                       // a_sender is the entity being saved; the controller's result is returned
                       // as the action's outcome.
                       var request = Controller.Insert(a_sender as DocumentoEnvioEntity);
                       return request;
                   }
                    ),
                YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(
                new YodaViewAutoSaveAction(
                    (object a_sender) =>
                    {
                        //Recupera o documento de envio do banco de dados e atualiza o código no registro em edição (current)
                        DocumentoEnvioEntity DocumentoEnvio = this.Controller.RetriveByID(GetCurrent());
                        // If the reload finds nothing, an ERRO result with a not-found message is
                        // returned and the code on screen stays unchanged.
                        if (DocumentoEnvio == null)
                            return new APIResultSet{Codigo= "ERRO", Mensagem="Registro não encontrado"};
                        // Only the generated code is copied into the record being edited, so other
                        // values on screen are kept.
                        GetCurrent().codigo = DocumentoEnvio.codigo;
                        // Only the displayed text is refreshed, through the editor's UpdateUI
                        // helper. OnChangedCurrent shows the same masked code when the record is
                        // displayed again.
                        te_numero.UpdateUI( 
                            () =>
                            {
                                this.te_numero.Text = DocumentoEnvio.codigo_mascarado();
                            });
                        // OK is returned only after the code has been copied and displayed.
                        return new APIResultSet{Codigo = "OK" };

                    }
                    ),
                YodaViewAutoSaveRule.AfterInsert);
            // Update is registered for insert as well; on insert the Insert handler above,
            // registered for exactly that rule, runs instead.
            RegisterRequestEvent(
                new YodaViewAutoSaveAction(
                    (object a_sender) =>
                    {
                        // Sends the edited entity to the controller and returns its result
                        // unchanged.
                        var request = Controller.Update(a_sender as DocumentoEnvioEntity);
                        return request;
                    }
                    ),
                YodaViewAutoSaveRule.Insert | YodaViewAutoSaveRule.Update);
        }

        #endregion Requests Actions

        #region "Layout"

        /// <summary>
        /// Places all editors on the grid, runs the base layout, then appends the four action menu
        /// entries. The order of those entries matters to MudaEstadoEnvio.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            //Personaliza as linhas existentes
            #region Personalizar Linhas e Colunas

            LayoutViewEdit.AddRows(7);

            #endregion Personalizar Linhas e Colunas

            // Each GetRow fills the next row. In NewItem the second argument reads as the start
            // column and the third as the span: row two starts at 1, 4, 7 and 10 with span 3, and
            // row three at 1, 3 … 11 with span 2, both ending at column 12. Observation and the
            // detail tab span all 12 columns with fixed row heights of 80 and 280.
            LayoutViewEdit
                .GetRow()
                    .NewItem(this.te_numero, 1, 3, 1).SetItemText("Número")
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(this.te_conferente_empresa, 1, 3, 1).SetItemText("Conferente Interno")
                    .BackToRow()
                    .NewItem(this.te_conferente_cliente, 4, 3, 1).SetItemText("Conferente Cliente")
                    .BackToRow()
                    .NewItem(this.te_motorista, 7, 3, 1).SetItemText("Motorista")
                    .BackToRow()
                    .NewItem(this.te_transportadora, 10, 3, 1).SetItemText("Transportadora")
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(this.de_envio, 1, 2, 1).SetItemText("Data de envio")
                    .BackToRow()
                    .NewItem(this.de_cobranca, 3, 2, 1).SetItemText("Data de cobrança")
                    .BackToRow()
                    .NewItem(this.te_placa, 5, 2, 1).SetItemText("Placa do Veículo")
                    .BackToRow()
                    .NewItem(this.le_municipio, 7, 2, 1).SetItemText("Município")
                    .BackToRow()
                    .NewItem(this.te_mun, 9, 2, 1).BackToRow()
                    .NewItem(this.cb_uf, 11, 2, 1).SetItemText("UF")
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(this.te_inicio_hora, 1, 2, 1).SetItemText("Horário início")
                    .BackToRow()
                    .NewItem(this.te_termino_hora, 3, 2, 1).SetItemText("Horário término")
                    .BackToRow()
                    .NewItem(this.te_ajudante_empresa, 5, 2, 1).SetItemText("N.° Ajud. Interno")
                    .BackToRow()
                    .NewItem(this.te_ajudante_cliente, 7, 2, 1).SetItemText("N.° Ajud. Cliente")
                    .BackToRow()
                    .NewItem(this.te_nota_remessa, 9, 2, 1).SetItemText("Nota Cliente")
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(this.me_observacao, 1, 12, 1).SetItemText("Observação").SetRowHeight(80).BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(this.tc_detalhe, 1, 12, 1).SetRowHeight(280).SetItemText("", false)
                .BackToRow()
                .BackToLayoutControl().Build();
            // The base layout is applied after the fields are placed and before the custom menu
            // entries are added.
            base.GetLayout();
            // Added first, so with no earlier links it is link 0, which MudaEstadoEnvio hides once
            // the shipment is confirmed.
            base.AddItemMenu(YodaUtilPopupMenu.NewItem("bt_efetivar_envios", "Efetivar Envios", ResourceImage.GetInstance().Feature().TransportSmall(), this.EventEfetivarEnvio, null));
            // Added second, so with no earlier links it is link 1, which MudaEstadoEnvio shows
            // only for a confirmed shipment.
            base.AddItemMenu(YodaUtilPopupMenu.NewItem("bt_desfazer_envios", "Desfazer Envios", ResourceImage.GetInstance().ViewForm().RemoveButton(), this.EventDesfazerEnvio, null));
            base.AddItemMenu(YodaUtilPopupMenu.NewItem("bt_imprimir_saida_preliminar", "Saída Preliminar", ResourceImage.GetInstance().ViewForm().Clear(), this.EventImprimirPreliminar, null));
            base.AddItemMenu(YodaUtilPopupMenu.NewItem("bt_imprimir_documento_saida", "Documento de Saída", ResourceImage.GetInstance().ViewForm().Clear(), this.EventImprimirDefinitivo, null));

            // Returns the same designer instance that was filled above.
            return LayoutViewEdit;
        }

        #endregion "Layout"

        #region Eventos toolbar

        /// <summary>
        /// Confirms the shipment only when ContratoController.PodeEnviar allows it for the contract
        /// id; otherwise an alert says an attachment allowing release is needed. Any exception is
        /// shown as an error message.
        /// </summary>
        public void EventEfetivarEnvio(object Sender, EventArgs e)
        {
            try
            {
                var podeEnviar = new ContratoController().PodeEnviar(GetCurrent().contrato_id);

                if (!podeEnviar)
                {
                    GUI.AlertMessage("Para efetivar os envios, é necessário que o contrato tenha" + Environment.NewLine + "algum anexo que permite a liberação de envio!");
                    return;
                }

                // The view switches to the confirmed state only after the controller call returns
                // without throwing, so a failed call leaves the menu and detail buttons as they
                // were.
                Controller.EfetivarEnvios(GetCurrent());
                MudaEstadoEnvio(true);
                GUI.InfoMessage("Envio efetuado com sucesso!");
            }
            catch (Exception ex)
            {
                GUI.ErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Reverts a confirmed shipment through the controller. On success the view goes back to
        /// the editable state; on an exception only the error message is shown.
        /// </summary>
        public void EventDesfazerEnvio(object Sender, EventArgs e)
        {
            try
            {
                Controller.DesfazerEnvios(GetCurrent());
                MudaEstadoEnvio(false);
                GUI.InfoMessage("Envio desfeito com sucesso!");
            }
            catch (Exception ex)
            {
                GUI.ErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Prints the preliminary exit document. Current editor values are first written into the
        /// object returned by GetCurrent, so the printout reflects what is on screen. Then the
        /// related contract, deal, client, project, establishment and shipped products are fetched,
        /// and the report's Envios and DocumentoSaida tables are filled.
        /// </summary>
        public void EventImprimirPreliminar(object Sender, EventArgs e)
        {
            LocalReport lr = new LocalReport();

            // Relative path to the report definition.
            lr.ReportPath = "DocumentoSaidaPreliminar.rdlc";
            DocumentoSaida ds = new DocumentoSaida();
            //Incluindo dados do formulário para impressão
            DocumentoEnvioEntity DocEnv = GetCurrent();
            DocEnv.conferente_cliente = this.te_conferente_cliente.Text;
            DocEnv.conferente_empresa = this.te_conferente_empresa.Text;
            DocEnv.nota_remessa = this.te_nota_remessa.Text;
            DocEnv.motorista = this.te_motorista.Text;
            DocEnv.placa = this.te_placa.Text;
            // Convert.ToInt32 on the spin's decimal value rounds to the nearest integer with ties
            // to even, e.g. 2.5 becomes 2 and 3.5 becomes 4.
            DocEnv.ajudante_empresa = Convert.ToInt32(this.te_ajudante_empresa.Value);
            DocEnv.ajudante_cliente = Convert.ToInt32(this.te_ajudante_cliente.Value);
            DocEnv.transportadora = this.te_transportadora.Text;
            DocEnv.inicio_hora = this.te_inicio_hora.Time;
            DocEnv.termino_hora = this.te_termino_hora.Time;
            DocEnv.uf = this.cb_uf.Text;
            // The municipality is matched by ibge against the lookup text. When nothing matches,
            // cidEnv stays empty and the city column prints blank.
            MunicipioEntity mun = new YodaRepository<MunicipioEntity>().RetriveOne(x => x.ibge == this.le_municipio.Text);
            string cidEnv = "";
            if (mun != null)
                cidEnv = mun.nome;

            // The lookup chain runs from the contract by id, to deal and proposal by the
            // contract's pedido_id, then to client and project from the deal.
            ContratoEntity contEnt = new ContratoController().RetriveOne(x => x.contrato == DocEnv.contrato_id);
            NegocioEntity neg = new NegocioController().RetriveOne(x => x.documento == contEnt.pedido_id);
            PropostaEntity pe = new PropostaController().RetriveOne(x => x.documento == contEnt.pedido_id);
            ClienteEntity cliEnt = new ClienteController().RetriveOne(x => x.id == neg.id_cliente);
            // Buscar o Projeto do negócio!
            ProjetoEntity projEnt = new ProjetoController().RetriveOne(x => x.projeto == neg.projeto_id);

            // Buscar Descrição do estabelecimento
            EstabelecimentoEntity estbl = neg.Estabelecimento;
            // Buscar PRODUTOS ENVIADOS
            List<ProdutosEnviadosEntity> lstProd = new YodaRepository<ProdutosEnviadosEntity>().RetriveAll(x => x.documentoenvio == DocEnv.documentoenvio);

            // Sum of peso over every shipped product, printed in the header row as the total
            // weight.
            double Peso = 0.0;
            foreach (ProdutosEnviadosEntity pEnt in lstProd)
            {
                // Preliminary rows carry the description, the quantity with no decimals (F0, e.g.
                // 12.6 prints as 13), the code and the unit PEÇA; the third and sixth columns are
                // left empty.
                ds.Envios.AddEnviosRow(
                    pEnt.especificacao,
                    pEnt.quantidade.ToString("F0"),
                    "",
                    pEnt.codigo,
                    "PEÇA",
                    "");
                Peso += pEnt.peso;
            }
            //Adiciona 20 linhas em branco
            for (int x = 1; x <= 20; x++)
            {
                // Blank rows still carry the unit PEÇA in the fifth column.
                ds.Envios.AddEnviosRow(
                    "",
                    "",
                    "",
                    "",
                    "PEÇA",
                    "");
            };

            // The second column holds nota_remessa here, while the final document puts the
            // FormacaoNumeroEstub number there. Date and times come from ToString split on spaces:
            // the part before the first space is the date, and the first five characters after it
            // are HH:mm, e.g. a value rendered as dd/MM/yyyy HH:mm:ss gives the date and HH:mm.
            // The last three columns are captions built from the first word of the establishment's
            // trade name passed through ToCapitalize.
            ds._DocumentoSaida.AddDocumentoSaidaRow(
                                                estbl.descricao,
                                                DocEnv.nota_remessa,
                                                cliEnt.nome,
                                                DocEnv.dataenvio.ToString().Split(' ')[0],
                                                contEnt.codigo,
                                                projEnt.nome,
                                                DocEnv.conferente_empresa,
                                                DocEnv.conferente_cliente,
                                                DocEnv.motorista,
                                                DocEnv.transportadora,
                                                DocEnv.placa,
                                                DocEnv.ajudante_empresa.ToString(),
                                                DocEnv.ajudante_cliente.ToString(),
                                                DocEnv.inicio_hora.ToString().Split(' ')[1].Substring(0, 5),
                                                DocEnv.termino_hora.ToString().Split(' ')[1].Substring(0, 5),
                                                cidEnv,
                                                DocEnv.uf,
                                                Peso,
                                                "Conferente " + estbl.nomefantasia.Split(' ')[0].ToCapitalize() + ":",
                                                "Nº Ajud. " + estbl.nomefantasia.Split(' ')[0].ToCapitalize() + ":",
                                                "Assinatura do Conferente " + estbl.nomefantasia.Split(' ')[0].ToCapitalize());

            // The data source names here must match the dataset names declared in the RDLC file
            // for the tables to be filled.
            lr.DataSources.Add(new ReportDataSource("DocumentoSaida", ds._DocumentoSaida));
            lr.DataSources.Add(new ReportDataSource("Envios", ds.Envios));
            // The viewer is shown modally, so the handler returns only after it is closed.
            var frm = new Visualizador(lr);
            frm.ShowDialog();
        }

        /// <summary>
        /// Builds the printed exit number: S, the last two digits of the shipment year, a slash, a
        /// region digit taken from the first two letters of the contract code, then the masked
        /// code. A year ending in 27 with a contract code starting with SP gives S27/2 followed by
        /// the masked code. Codes shorter than two characters or with other prefixes add no region
        /// digit. A document with codigo 0 returns an empty string.
        /// </summary>
        public string FormacaoNumeroEstub(DocumentoEnvioEntity DocEnv, string codigo_contrato)
        {
            if (DocEnv.codigo == 0)
            {
                return string.Empty;
            }

            string numenv = "S" + DocEnv.dataenvio.Year.ToString().Substring(2, 2);
            numenv += "/";
            if (codigo_contrato.Length >= 2)
            {
                switch (codigo_contrato.Substring(0, 2))
                {
                    case "RJ":
                        numenv += "1";
                        break;
                    case "SP":
                        numenv += "2";
                        break;
                    case "PE":
                        numenv += "3";
                        break;
                    case "DF":
                        numenv += "5";
                        break;
                    default:
                        break;
                }
            }
            numenv += DocEnv.codigo_mascarado();
            return numenv;
        }

        /// <summary>
        /// Final exit document. It gathers the same data as EventImprimirPreliminar, but uses
        /// DocumentoSaida.rdlc, fills every product column, adds no blank rows and puts the
        /// generated exit number in the second header column.
        /// </summary>
        public void EventImprimirDefinitivo(object Sender, EventArgs e)
        {
            LocalReport lr = new LocalReport();

            lr.ReportPath = "DocumentoSaida.rdlc";
            DocumentoSaida ds = new DocumentoSaida();
            //Incluindo dados do formulário para impressão
            DocumentoEnvioEntity DocEnv = GetCurrent();
            DocEnv.conferente_cliente = this.te_conferente_cliente.Text;
            DocEnv.conferente_empresa = this.te_conferente_empresa.Text;
            DocEnv.nota_remessa = this.te_nota_remessa.Text;
            DocEnv.motorista = this.te_motorista.Text;
            DocEnv.placa = this.te_placa.Text;
            DocEnv.ajudante_empresa = Convert.ToInt32(this.te_ajudante_empresa.Value);
            DocEnv.ajudante_cliente = Convert.ToInt32(this.te_ajudante_cliente.Value);
            DocEnv.transportadora = this.te_transportadora.Text;
            DocEnv.inicio_hora = this.te_inicio_hora.Time;
            DocEnv.termino_hora = this.te_termino_hora.Time;
            DocEnv.uf = this.cb_uf.Text;
            MunicipioEntity mun = new YodaRepository<MunicipioEntity>().RetriveOne(x => x.ibge == this.le_municipio.Text);
            string cidEnv = "";
            if (mun != null)
                cidEnv = mun.nome;

            ContratoEntity contEnt = new ContratoController().RetriveOne(x => x.contrato == DocEnv.contrato_id);
            NegocioEntity neg = new NegocioController().RetriveOne(x => x.documento == contEnt.pedido_id);
            PropostaEntity pe = new PropostaController().RetriveOne(x => x.documento == contEnt.pedido_id);
            ClienteEntity cliEnt = new ClienteController().RetriveOne(x => x.id == neg.id_cliente);

            // Buscar o Projeto do negócio!
            ProjetoEntity projEnt = new ProjetoController().RetriveOne(x => x.projeto == neg.projeto_id);

            // Buscar Descrição do estabelecimento
            EstabelecimentoEntity estbl = neg.Estabelecimento;
            // Buscar PRODUTOS ENVIADOS
            List<ProdutosEnviadosEntity> lstProd = new YodaRepository<ProdutosEnviadosEntity>().RetriveAll(x => x.documentoenvio == DocEnv.documentoenvio);

            double Peso = 0.0;
            foreach (ProdutosEnviadosEntity pEnt in lstProd)
            {
                // Columns are the description, the requested quantity with the N format (group
                // separators and the culture's default decimals), the weight with two decimals,
                // the code, the unit PEÇA, and the shipped quantity with no decimals.
                ds.Envios.AddEnviosRow(
                    pEnt.especificacao,
                    pEnt.qtd_solic.ToString("N"),
                    pEnt.peso.ToString("F2"),
                    pEnt.codigo,
                    "PEÇA",
                    pEnt.quantidade.ToString("F0"));
                Peso += pEnt.peso;
            }

            // The number uses the contract's codigo, so the region digit depends on that code's
            // first two letters. An unsaved document prints an empty number.
            string strnumenv = FormacaoNumeroEstub(DocEnv, contEnt.codigo);
            ds._DocumentoSaida.AddDocumentoSaidaRow(
                                                estbl.descricao,
                                                strnumenv,
                                                cliEnt.nome,
                                                DocEnv.dataenvio.ToString().Split(' ')[0],
                                                contEnt.codigo,
                                                projEnt.nome,
                                                DocEnv.conferente_empresa,
                                                DocEnv.conferente_cliente,
                                                DocEnv.motorista,
                                                DocEnv.transportadora,
                                                DocEnv.placa,
                                                DocEnv.ajudante_empresa.ToString(),
                                                DocEnv.ajudante_cliente.ToString(),
                                                DocEnv.inicio_hora.ToString().Split(' ')[1].Substring(0, 5),
                                                DocEnv.termino_hora.ToString().Split(' ')[1].Substring(0, 5),
                                                cidEnv,
                                                DocEnv.uf,
                                                Peso,
                                                "Conferente " + estbl.nomefantasia.Split(' ')[0].ToCapitalize() + ":",
                                                "Nº Ajud. " + estbl.nomefantasia.Split(' ')[0].ToCapitalize() + ":",
                                                "Assinatura do Conferente " + estbl.nomefantasia.Split(' ')[0].ToCapitalize());

            lr.DataSources.Add(new ReportDataSource("DocumentoSaida", ds._DocumentoSaida));
            lr.DataSources.Add(new ReportDataSource("Envios", ds.Envios));
            var frm = new Visualizador(lr);
            frm.ShowDialog();
        }
        #endregion

        #region Eventos

        /// <summary>
        /// Copies the UF of the municipality chosen in the lookup into the UF combo. A null entity
        /// or a missing uf leaves the current UF untouched.
        /// </summary>
        private void Inserir_UFCidade(MunicipioEntity a_entity)
        {
            if (a_entity != null && a_entity.uf != null)
            {
                this.cb_uf.EditValue = a_entity.uf;
            }
        }
        #endregion Eventos

        #region Bind Actions

        /// <summary>
        /// Each editor is bound to the entity property of the given name. The names are strings, so
        /// renaming an entity property needs a matching change here. The municipality is bound
        /// through the lookup object, and te_numero is filled in OnChangedCurrent instead of being
        /// bound.
        /// </summary>
        public override void Bind(DocumentoEnvioEntity a_entity)
        {
            base.Bind(a_entity);
            base.BindTo(this.de_envio, "dataenvio");
            base.BindTo(this.de_cobranca, "datacobranca");
            base.BindTo(this.me_observacao, "observacao");
            base.BindTo(te_nota_remessa, "nota_remessa");
            base.BindTo(te_conferente_empresa, "conferente_empresa");
            base.BindTo(te_conferente_cliente, "conferente_cliente");
            base.BindTo(te_motorista, "motorista");
            base.BindTo(te_placa, "placa");
            base.BindTo(te_ajudante_cliente, "ajudante_cliente");
            base.BindTo(te_ajudante_empresa, "ajudante_empresa");
            base.BindTo(te_transportadora, "transportadora");
            base.BindTo(te_inicio_hora, "inicio_hora");
            base.BindTo(te_termino_hora, "termino_hora");
            base.BindTo(this.cb_uf, "uf");
            base.BindTo(this.MunicipioLookup, "Municipio");
        }

        /// <summary>
        /// Hooks Inserir_UFCidade to municipality changes after the base events. MunicipioLookup
        /// must already exist, so ConfigureLookups has to have run.
        /// </summary>
        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            MunicipioLookup.RegisterEventOnChanged(Inserir_UFCidade);
        }

        #endregion Bind Actions

        #region Details Constraints
        /// <summary>
        /// Restricts the detail browser to rows whose documentoenvio_id equals the current
        /// document's documentoenvio. The value is read through a lambda, so it is taken when the
        /// constraint is applied rather than at registration.
        /// </summary>
        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            EnvioProdutoEntity ent = new EnvioProdutoEntity();
            ItemContratoEnvioViewBrowser.PushConstraint("documentoenvio_id", () => GetCurrent().documentoenvio, true);
        }
        #endregion Details Constraints

    }
}
