/*
 * Provides the WinForms edit screen for a return document tied to a contract, built on the
 * YodaViewEdit base. The base class drives the work through overridden hooks. Controls are created
 * in CreateComponents, placed in GetLayout and bound to entity fields in Bind. Inserts and updates
 * go through DocumentoRetornoController. Four copies of the returned-products browser fill four
 * tabs, and RegisterDetailsConstraints separates them by the document id and by flag conditions.
 * Menu actions confirm or undo the return, which toggles the menu and the products grid, and print
 * either a report built from several related records or an embedded PDF form.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Common.Resource;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.Projeto;
using Dalnovio.Feature.TabelaPadrao;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using Microsoft.Reporting.WinForms;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Contrato
{
    /// <summary>
    /// Edits a DocumentoRetornoEntity. Number and contract fields are filled by code rather than by
    /// binding.
    /// </summary>
    public class DocumentoRetornoViewEdit : YodaViewEdit<DocumentoRetornoEntity>
    {
        #region Components

        private DevExpress.XtraEditors.DateEdit de_retorno { get; set; }
        private DevExpress.XtraEditors.DateEdit de_cobranca { get; set; }
        private DevExpress.XtraEditors.TextEdit te_contrato { get; set; }
        private DevExpress.XtraEditors.TextEdit te_nota { get; set; }
        private DevExpress.XtraEditors.TextEdit te_conferente_empresa { get; set; }
        private DevExpress.XtraEditors.TextEdit te_conferente_cliente { get; set; }
        private DevExpress.XtraEditors.TextEdit te_motorista { get; set; }
        private DevExpress.XtraEditors.TextEdit te_placa { get; set; }
        private DevExpress.XtraEditors.TextEdit te_mun { get; set; }
        /// <summary>
        /// cb_uf is public, and Inserir_UFCidade fills it when a municipality is chosen in the
        /// lookup.
        /// </summary>
        public DevExpress.XtraEditors.ComboBoxEdit cb_uf { get; set; }
        public DevExpress.XtraEditors.SpinEdit te_ajudante_empresa { get; set; }
        public DevExpress.XtraEditors.SpinEdit te_ajudante_cliente { get; set; }
        public DevExpress.XtraEditors.TextEdit te_numero { get; set; }
        public DevExpress.XtraEditors.TextEdit te_transportadora { get; set; }
        public DevExpress.XtraEditors.TimeEdit te_inicio_hora { get; set; }
        public DevExpress.XtraEditors.TimeEdit te_termino_hora { get; set; }
        private DevExpress.XtraEditors.SearchLookUpEdit le_municipio { get; set; }
        private DevExpress.XtraEditors.MemoEdit me_observacao { get; set; }
        /// <summary>
        /// Tab control holding the four detail tabs; each tab page gets its own browser in
        /// RegisterDetails.
        /// </summary>
        private DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_produtos { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_inutilizados { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_troca_peca { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_transformacao { get; set; }
        #endregion

        /// <summary>
        /// Handles insert, update, re-read, confirm and undo calls for the current document.
        /// </summary>
        private DocumentoRetornoController Controller { get; set; }
        /// <summary>
        /// Contract of the current document, reloaded in OnChangedCurrent each time the current
        /// record changes.
        /// </summary>
        private ContratoEntity Contrato { get; set; }
        /// <summary>
        /// The four browsers are the same class and show different rows only because of the
        /// conditions pushed in RegisterDetailsConstraints.
        /// </summary>
        private RetornoProdutoViewBrowserEditDetail RetornoProdutoViewBrowser;
        private RetornoProdutoViewBrowserEditDetail RetornoProdutoInutilizadosViewBrowser;
        private RetornoProdutoViewBrowserEditDetail RetornoProdutoTrocaViewBrowser;
        private RetornoProdutoViewBrowserEditDetail RetornoProdutoTransformacaoViewBrowser;
        /// <summary>
        /// Connects le_municipio and te_mun; it is created in ConfigureLookups and used by Bind and
        /// RegisterDefaultEvents.
        /// </summary>
        private MunicipioViewLookup MunicipioLookup;

        public override string GetCaption()
        {
            return "Documentos de Retorno";
        }

        public override void ConfigureLookups()
        {
            MunicipioLookup = new MunicipioViewLookup(this, le_municipio, te_mun);
        }

        /// <summary>
        /// Creates the controller and the four detail browsers up front, because RegisterDetails
        /// and RegisterDetailsConstraints use these fields.
        /// </summary>
        public DocumentoRetornoViewEdit() : base("No caption defined.")
        {
            this.Controller = new DocumentoRetornoController();
            this.RetornoProdutoViewBrowser = new RetornoProdutoViewBrowserEditDetail();
            this.RetornoProdutoInutilizadosViewBrowser = new RetornoProdutoViewBrowserEditDetail();
            this.RetornoProdutoTrocaViewBrowser = new RetornoProdutoViewBrowserEditDetail();
            this.RetornoProdutoTransformacaoViewBrowser = new RetornoProdutoViewBrowserEditDetail();
        }

        /// <summary>
        /// Pairs each tab page with its browser, so the tab pages from CreateComponents must exist
        /// by this point.
        /// </summary>
        public override void RegisterDetails(DocumentoRetornoEntity a_entity)
        {
            base.RegisterDetails(a_entity);
            base.RegisterDetail(tp_produtos, RetornoProdutoViewBrowser);
            base.RegisterDetail(tp_inutilizados, RetornoProdutoInutilizadosViewBrowser);
            base.RegisterDetail(tp_troca_peca, RetornoProdutoTrocaViewBrowser);
            base.RegisterDetail(tp_transformacao, RetornoProdutoTransformacaoViewBrowser);
        }

        /// <summary>
        /// Refreshes the parts of the screen that are not bound whenever the current record
        /// changes. A null entity stops after the base call.
        /// </summary>
        public override void OnChangedCurrent(DocumentoRetornoEntity entity)
        {
            base.OnChangedCurrent(entity);
            if (entity == null)
                return;
            // Sets the menu and the products grid to match whether this return has already been
            // confirmed.
            MudaEstadoRetorno(entity.efetivado);
            // Looks up the contract by contrato_id to show its code, because te_contrato is not
            // bound to the entity.
            this.Contrato = new ContratoController().RetriveOne(x => x.contrato == entity.contrato_id);
            te_contrato.Text = this.Contrato.codigo;
            if (entity!=null)
                if (entity.codigo > 0)
                {
                    te_numero.Text = entity.codigo_mascarado();
                    te_numero.EditValue = entity.codigo_mascarado();
                }
                else
                {
                    te_numero.Text = "<Automático>";
                    te_numero.EditValue = "<Automático>";
                } 

        }

        /// <summary>
        /// Builds every editor before GetLayout places it. te_contrato and te_numero use
        /// Create(false), unlike the other text edits, and neither is bound in Bind.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();

            te_contrato = LayoutControlComponentDesigner.TextEdit().Create(false);

            te_conferente_cliente = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_conferente_empresa = LayoutControlComponentDesigner.TextEdit().Create(true);

            te_placa = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_motorista = LayoutControlComponentDesigner.TextEdit().Create(true);

            te_numero = LayoutControlComponentDesigner.TextEdit().Create(false);

            te_ajudante_empresa = LayoutControlComponentDesigner.SpinEdit().Create();
            // The RegEx mask \d* accepts only digits, or nothing, in the helper-count spinners.
            te_ajudante_empresa.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            te_ajudante_empresa.Properties.EditMask = @"\d*";

            te_ajudante_cliente = LayoutControlComponentDesigner.SpinEdit().Create();
            te_ajudante_cliente.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            te_ajudante_cliente.Properties.EditMask = @"\d*";

            te_transportadora = LayoutControlComponentDesigner.TextEdit().Create(true);

            te_inicio_hora = LayoutControlComponentDesigner.TimeEdit().Create();
            te_termino_hora = LayoutControlComponentDesigner.TimeEdit().Create();

            te_nota = LayoutControlComponentDesigner.TextEdit().Create(true);

            me_observacao = LayoutControlComponentDesigner.MemoEdit().Create();
            // Limits the observation memo to 1000 characters through the text-edit helper.
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(me_observacao, 1000);

            te_mun = LayoutControlComponentDesigner.TextEdit().Create(true);
            de_retorno = LayoutControlComponentDesigner.DateEdit().Create(true);
            // New screens start with the return date and the billing-end date set to the current
            // date and time.
            de_retorno.DateTime = DateTime.Now;
            de_cobranca = LayoutControlComponentDesigner.DateEdit().Create(true);
            de_cobranca.DateTime = DateTime.Now;

            tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();

            // Tab order here is the order the tabs appear. Each page is paired with a browser in
            // RegisterDetails and filtered in RegisterDetailsConstraints.
            tp_produtos = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Produtos em bom estado");
            tp_inutilizados = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Inutilizados");
            tp_troca_peca = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Troca de Peça");
            tp_transformacao = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Transformação");

            // The UF combo is filled from the UF enum.
            cb_uf = LayoutControlComponentDesigner.ComboBox().Create<UF>(true,false);

            le_municipio = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
        }

        /// <summary>
        /// Registers the handlers the base calls for each auto-save step: Insert, then AfterInsert,
        /// and Update separately.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestEvent((a_sender) =>
            {
                var result = this.Controller.Insert(a_sender as DocumentoRetornoEntity);
                return result;
            }, YodaViewAutoSaveRule.Insert);

            base.RegisterRequestEvent((a_sender) =>
            {
                // Re-reads the record just inserted, because the codigo is only known after the
                // insert.
                var DocumentoRetorno = this.Controller.RetriveByID(this.GetCurrent());

                if (DocumentoRetorno == null)
                {
                    // If the saved record can't be found, an ERRO result is returned and the
                    // number field stays unchanged.
                    return new Dalnovio.API.APIResultSet { Codigo = "ERRO", Mensagem = "Registro não encontrado" };
                }
                else
                {
                    // Copies the new codigo to the current entity, then shows the formatted number
                    // through te_numero.UpdateUI, replacing the placeholder set in
                    // OnChangedCurrent.
                    this.GetCurrent().codigo = DocumentoRetorno.codigo;
                    this.te_numero.UpdateUI(() =>
                    {
                        this.te_numero.Text = DocumentoRetorno.codigo_mascarado();
                    });
                    return new Dalnovio.API.APIResultSet { Codigo = "OK" };
                }
            
                
            }, YodaViewAutoSaveRule.AfterInsert);

            base.RegisterRequestEvent((a_sender) =>
            {
                var result = this.Controller.Update(a_sender as DocumentoRetornoEntity);
                return result;
            }, YodaViewAutoSaveRule.Update);

            
        }

        /// <summary>
        /// Menu handler for "Efetivar Retornos". The UI switches to the confirmed state only if the
        /// controller call returns without throwing. Any exception is shown as an error message,
        /// and the state is left as it was.
        /// </summary>
        public void EventEfetivarRetorno(object Sender, EventArgs e)
        {
            try
            {
                this.Controller.EfetivarRetornos(GetCurrent());
                MudaEstadoRetorno(true);
                GUI.InfoMessage("Retorno efetuado com sucesso!");
            }
            catch (Exception ex)
            {
                GUI.ErrorMessage(ex.Message);
            }

        }

        /// <summary>
        /// Shows action-menu link 0 only when the return is not confirmed and link 1 only when it
        /// is, so at most one of the two is visible. Only the good-condition products browser gets
        /// its buttons switched. The other three tabs stay as they are.
        /// </summary>
        private void MudaEstadoRetorno(bool efetivado)
        {
            LayoutView.pm_action.ItemLinks[0].Visible = !efetivado;
            LayoutView.pm_action.ItemLinks[1].Visible = efetivado;
            RetornoProdutoViewBrowser.enablebuttons = !efetivado;
            RetornoProdutoViewBrowser.EnableButtons(!efetivado);
        }

        /// <summary>
        /// Menu handler for "Desfazer Retornos", the reverse of EventEfetivarRetorno. It unlocks
        /// the UI only after DesfazerRetornos succeeds and reports any exception as an error.
        /// </summary>
        public void EventDesfazerRetorno(object Sender, EventArgs e)
        {
            try
            {
                this.Controller.DesfazerRetornos(GetCurrent());
                MudaEstadoRetorno(false);
                GUI.InfoMessage("Retorno desfeito com sucesso!");
            }
            catch (Exception ex)
            {
                GUI.ErrorMessage(ex.Message);
            }

        }

        /// <summary>
        /// Places items on a grid where each NewItem takes a start column and a span. In the second
        /// row, for example, four items start at columns 1, 4, 7 and 10 with span 3 and together
        /// fill columns 1 to 12. te_mun has no caption and sits at column 9, beside the
        /// municipality lookup. After Build and base.GetLayout, four action-menu entries are added.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(7);

            LayoutViewEdit
               .GetRow()
               .NewItem(te_numero, 1, 3)
                   .SetItemText("Número")
               .BackToRow()
               .BackToLayoutControl()

               .GetRow()
               .NewItem(te_conferente_empresa, 1, 3).SetItemText("Conferente Interno")
               .BackToRow()
               .NewItem(te_conferente_cliente, 4, 3).SetItemText("Conferente Cliente")
               .BackToRow()
               .NewItem(te_motorista, 7, 3).SetItemText("Motorista")
               .BackToRow()
               .NewItem(te_transportadora, 10, 3).SetItemText("Transportadora")
               .BackToRow()
               .BackToLayoutControl()

               .GetRow()
               .NewItem(de_retorno, 1, 2).SetItemText("Data de retorno")
               .BackToRow()
               .NewItem(de_cobranca, 3, 2).SetItemText("Data Fim Cobr.")
               .BackToRow()
               .NewItem(te_placa, 5, 2).SetItemText("Placa do Veículo")
               .BackToRow()
                .NewItem(le_municipio, 7, 2).SetItemText("Município")
               .BackToRow()
               .NewItem(te_mun, 9, 2)
               .BackToRow()
                .NewItem(cb_uf, 11, 2).SetItemText("UF")
               .BackToRow()
               .BackToLayoutControl()

               .GetRow()
               .NewItem(te_inicio_hora, 1, 2).SetItemText("Horário inicio")
               .BackToRow()
               .NewItem(te_termino_hora, 3, 2).SetItemText("Horário termino")
               .BackToRow()
               .NewItem(te_ajudante_empresa, 5, 2).SetItemText("N.° Ajud. Interno")
               .BackToRow()
               .NewItem(te_ajudante_cliente, 7, 2).SetItemText("N.° Ajud. Cliente")
               .BackToRow()

               .NewItem(te_nota, 9, 4).SetItemText("Nota Cliente")
               .BackToRow()
               .BackToLayoutControl()

                .GetRow()
               .NewItem(me_observacao, 1, 12).SetItemText("Observação").SetRowHeight(80)
               .BackToRow()
               .BackToLayoutControl()

                .GetRow()
               .NewItem(tc_detalhe, 1, 12).SetRowHeight(280).SetItemText("", false)
               .BackToRow()
               .BackToLayoutControl()

               .Build();

            // Runs the base layout after this layout has been built, then adds the menu items.
            base.GetLayout();

            // Confirm entry, added first of the four menu items.
            base.AddItemMenu(YodaUtilPopupMenu.NewItem(
                 "bt_efetivar_retornos",
                 "Efetivar Retornos",
                 SimpleSingleton<ResourceImage>.GetInstance().Feature().TransportSmall(),
                 EventEfetivarRetorno), true);

            // Undo entry, added second.
            base.AddItemMenu(YodaUtilPopupMenu.NewItem(
                 "bt_desfazer_retornos",
                 "Desfazer Retornos",
                 SimpleSingleton<ResourceImage>.GetInstance().ViewForm().RemoveButton(),
                 EventDesfazerRetorno), true);

            // Prints the entry document through EventImprimirContratoOnClick.
            base.AddItemMenu(YodaUtilPopupMenu.NewItem(
                 "bt_imprimir_documento_entrada",
                 "Imprimir documento de entrada",
                 SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Clear(),
                EventImprimirContratoOnClick), true);

            // Opens the embedded unloading-form PDF through EventImprimirFormDescargaOnClick.
            base.AddItemMenu(YodaUtilPopupMenu.NewItem(
                 "bt_imprimir_form_descarga",
                 "Imprimir formulário de descarga",
                 SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Clear(),
                EventImprimirFormDescargaOnClick), true);

            return LayoutViewEdit;
        }

        /// <summary>
        /// Builds the printed return number from the letter E, the last two digits of the return
        /// year, a slash, a digit picked from the contract code's first two letters, and
        /// codigo_mascarado(). For example, a year ending in 07 and a contract code starting with
        /// "SP" give "E07/2" followed by the masked code. An unsaved document (codigo 0) gives an
        /// empty string.
        /// </summary>
        public String FormacaoNumeroEstub(DocumentoRetornoEntity DocRet, String codigo_contrato)
        {
            if (DocRet.codigo == 0)
                return String.Empty;

            var numero = "E" + DocRet.dataretorno.Year.ToString().Substring(2, 2);
            numero += "/";
            // Contract codes shorter than two characters, or with a prefix not listed below, add
            // no digit between the slash and the masked code.
            if (codigo_contrato.Length >= 2)
            {
                switch (codigo_contrato.Substring(0, 2))
                {
                    case "RJ": numero += "1"; break;
                    case "SP": numero += "2"; break;
                    case "PE": numero += "3"; break;
                    case "DF": numero += "5"; break;
                }
            }

            numero += DocRet.codigo_mascarado();

            return numero;
        }

        /// <summary>
        /// Copies the embedded PDF into memory and writes it to Descarga.pdf in the current working
        /// directory, replacing any earlier copy. Process.Start then opens that file with whatever
        /// program the system associates with it.
        /// </summary>
        public void EventImprimirFormDescargaOnClick(object Sender, EventArgs e)
        {
            var assembly = Assembly.GetExecutingAssembly().ManifestModule.Assembly;
            var resource = assembly.GetManifestResourceStream("Dalnovio.Feature.source.Relatorios.pdf.FORMULARIO_DESCARGA.pdf");
            var ms = new MemoryStream();

            resource.CopyTo(ms);
            byte[] output = ms.ToArray();

            File.WriteAllBytes("Descarga.pdf", output);
            Process.Start("Descarga.pdf");
        }

        /// <summary>
        /// Builds the entry-document report from the current document and its related records, then
        /// shows it in a modal viewer.
        /// </summary>
        public void EventImprimirContratoOnClick(object Sender, EventArgs e)
        {
            var Relatorio = new LocalReport();
            Relatorio.ReportPath = "DocumentoEntrada.rdlc";
            var dataset = new Dalnovio.Feature.Relatorios.DocumentoEntrada();

            var DocRet = GetCurrent();

            // Copies the editors' values into the current entity first, so edits not yet saved
            // still appear on the printout.
            DocRet.conferente_cliente = te_conferente_cliente.Text;
            DocRet.conferente_empresa = te_conferente_empresa.Text;
            DocRet.nota_retorno = te_nota.Text;
            DocRet.observacao = me_observacao.Text;
            DocRet.motorista = te_motorista.Text;
            DocRet.placa = te_placa.Text;
            DocRet.ajudante_empresa = Convert.ToInt32(te_ajudante_empresa.Value);
            DocRet.ajudante_cliente = Convert.ToInt32(te_ajudante_cliente.Value);
            DocRet.transportadora = te_transportadora.Text;
            DocRet.inicio_hora = te_inicio_hora.Time;
            DocRet.termino_hora = te_termino_hora.Time;
            DocRet.uf = cb_uf.Text;

            // Finds the municipality whose IBGE code equals the lookup's text. If none matches,
            // the location printed is empty.
            var municipio = new YodaRepository<MunicipioEntity>(false).RetriveOne(x => x.ibge == le_municipio.Text);
            var contEnt = new ContratoController().RetriveOne(x => x.contrato == DocRet.contrato_id);

            // Follows the contract's pedido_id to the business record, whose client, project and
            // establishment supply the report header.
            var negocio = new NegocioController().RetriveOne(x => x.documento == contEnt.pedido_id);
            var proposta = new PropostaController().RetriveOne(x => x.documento == contEnt.pedido_id);

            var cliente = new ClienteController().RetriveOne(x => x.id == negocio.id_cliente);
            var projeto = new ProjetoController().RetriveOne(x => x.projeto == negocio.projeto_id);
            var estabelecimento = negocio.Estabelecimento;
            // Loads every item of this return by its document id, not just the rows of one tab, so
            // the report covers all four categories.
            var itens = new YodaRepository<ItensRetornoEntity>(false).RetriveAll(x => x.documentoretorno_id == DocRet.documentoretorno, null, false);
            double pesoTotal = 0;

            foreach (var item in itens)
            {
                // The fifth column combines losses and exchanges. For example, qtd_perda 2 and
                // qtd_troca 3 print as "5".
                dataset.Entradas.AddEntradasRow(
                    item.especificacao,
                    item.codigo,
                    item.qtd_bom.ToString(),
                    item.qtd_cob.ToString(),
                    (item.qtd_perda + item.qtd_troca).ToString(),
                    item.qtd_total.ToString(),
                    item.qtd_inut.ToString()
                    );
                // Totals item weights for the header. The "N" format later prints it with group
                // separators and decimals according to the current culture.
                pesoTotal += item.peso;
            }


            var locEnt = "";
            if (municipio!=null)
             locEnt = municipio.nome;

            var num_retorno = FormacaoNumeroEstub(DocRet, contEnt.codigo);
            // Labels use the first word of the establishment's trade name, passed through
            // ToCapitalize. A name such as "Alfa Beta" gives "Conferente Alfa:".
            var conferente_empresa = "Conferente " + estabelecimento.nomefantasia.Split(' ')[0].ToCapitalize() + ":";
            var ajudante_empresa = "Nº Ajud. " + estabelecimento.nomefantasia.Split(' ')[0].ToCapitalize() + ":";
            var assinatura_resp = "Assinatura Responsável " + estabelecimento.nomefantasia.Split(' ')[0].ToCapitalize();
            var empresa_nome = estabelecimento.nomefantasia.Split(' ')[0].ToCapitalize();




            // The argument order matches the DocumentoEntrada table's columns. The return date
            // keeps only the text before the first space. The start and end times keep the first
            // five characters after the first space, so a value rendered as a date, a space and
            // 08:30:00 yields 08:30.
            dataset._DocumentoEntrada.AddDocumentoEntradaRow(

                    cliente.nome,
                    num_retorno,
                    projeto.nome,
                    contEnt.codigo,
                    DocRet.dataretorno.ToString().Split(new char[]{' '}) [0],
                    DocRet.conferente_empresa,
                    DocRet.conferente_cliente,
                    DocRet.ajudante_empresa.ToString(),
                    DocRet.ajudante_cliente.ToString(),
                    DocRet.inicio_hora.ToString().Split(' ')[1].Substring(0, 5),
                    DocRet.termino_hora.ToString().Split(' ')[1].Substring(0, 5),
                    DocRet.transportadora,
                    DocRet.motorista,
                    DocRet.placa,
                    locEnt,
                    DocRet.uf,
                    DocRet.observacao,
                    estabelecimento.descricao,
                    pesoTotal.ToString("N"),
                    conferente_empresa,
                    ajudante_empresa,
                    assinatura_resp,
                    empresa_nome
                 );

            // The data source names "DocumentoEntrada" and "Entradas" are how the RDLC report
            // finds its two tables.
            Relatorio.DataSources.Add(new ReportDataSource("DocumentoEntrada", dataset._DocumentoEntrada));
            Relatorio.DataSources.Add(new ReportDataSource("Entradas", dataset.Entradas));

            var visualizador = new Dalnovio.Feature.Relatorios.Visualizador(Relatorio);
            visualizador.ShowDialog();

        }

        /// <summary>
        /// Runs when the municipality lookup changes and copies that municipality's UF into the
        /// combo. A null municipality or a null UF leaves the combo unchanged.
        /// </summary>
        private void Inserir_UFCidade(MunicipioEntity a_entity)
        {
            if (a_entity != null && a_entity.uf != null)
            {
                cb_uf.EditValue = a_entity.uf;
            }
        }

        /// <summary>
        /// Binds each editor to the entity property of the given name. te_numero and te_contrato
        /// are left out because OnChangedCurrent fills them.
        /// </summary>
        public override void Bind(DocumentoRetornoEntity a_entity)
        {
            base.Bind(a_entity);

            base.BindTo(de_retorno, "dataretorno");
            base.BindTo(de_cobranca, "datafimcobranca");
            base.BindTo(me_observacao, "observacao");
            base.BindTo(te_nota, "nota_retorno");
            base.BindTo(te_conferente_empresa, "conferente_empresa");
            base.BindTo(te_conferente_cliente, "conferente_cliente");
            base.BindTo(te_motorista, "motorista");
            base.BindTo(te_placa, "placa");
            base.BindTo(te_ajudante_cliente, "ajudante_cliente");
            base.BindTo(te_ajudante_empresa, "ajudante_empresa");
            base.BindTo(te_transportadora, "transportadora");
            base.BindTo(te_inicio_hora, "inicio_hora");
            base.BindTo(te_termino_hora, "termino_hora");
            base.BindTo(cb_uf, "uf");

            // The lookup is bound as a whole to the Municipio property, not through le_municipio
            // or te_mun separately.
            base.BindTo(MunicipioLookup, "Municipio");
        }

        /// <summary>
        /// Relies on MunicipioLookup having been created in ConfigureLookups before this runs.
        /// </summary>
        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();

            MunicipioLookup.RegisterEventOnChanged(this.Inserir_UFCidade);
        }

        /// <summary>
        /// Both dates are required on insert and on any save step other than Update. Updates skip
        /// these two checks.
        /// </summary>
        public override YodaValidator<DocumentoRetornoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);

            if (a_autoSaveAction != YodaViewAutoSaveRule.Update)
            {
                validator.Push(de_retorno, x => x.dataretorno == null, "A data de retorno é obrigatória");
                validator.Push(de_cobranca, x => x.datafimcobranca == null, "A data de fim de cobrança é obrigatória");
            }

            return validator;
        }

        /// <summary>
        /// Filters each detail browser by the current document's id. The good-condition tab shows
        /// rows where all three flags are false. Each of the other tabs shows rows where its own
        /// flag is true.
        /// </summary>
        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            var entity = new RetornoProdutoEntity();

            RetornoProdutoViewBrowser
                .PushConstraint("documentoretorno_id", () => GetCurrent().documentoretorno, true)
                .PushCondition(new YodaExpConditionEquals<OcorrenciaViewEntity>("inutilizado", "false"))
                .PushCondition(new YodaExpConditionEquals<OcorrenciaViewEntity>("troca_peca", "false"))
                .PushCondition(new YodaExpConditionEquals<OcorrenciaViewEntity>("transformacao", "false"));

            // Besides the condition, the flag is also pushed as a constraint with the value
            // "true", so this tab is tied to its flag as well as to the document id.
            RetornoProdutoInutilizadosViewBrowser
                .PushConstraint("documentoretorno_id", () => GetCurrent().documentoretorno, true)
                .PushCondition(new YodaExpConditionEquals<OcorrenciaViewEntity>("inutilizado", "true"))
                .PushConstraint("inutilizado", () => "true", true);

            RetornoProdutoTrocaViewBrowser
                .PushConstraint("documentoretorno_id", () => GetCurrent().documentoretorno, true)
                .PushCondition(new YodaExpConditionEquals<OcorrenciaViewEntity>("troca_peca", "true"))
                .PushConstraint("troca_peca", () => "true", true);

            RetornoProdutoTransformacaoViewBrowser
                .PushConstraint("documentoretorno_id", () => GetCurrent().documentoretorno, true)
                .PushCondition(new YodaExpConditionEquals<OcorrenciaViewEntity>("transformacao", "true"))
                .PushConstraint("transformacao", () => "true", true);
            
        }
    }
}
