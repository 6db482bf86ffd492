/*
 * Builds the editors, buttons, tab pages, panels and summary grid of the NegocioEntity edit view,
 * each through the LayoutControlComponentDesigner factories, and stores them in fields of this
 * partial class. CreateComponents first lets the YodaViewEdit base create its own components. It
 * then builds these controls, sets limits such as masks, maximum lengths and spin ranges, and
 * attaches the class's click and change handlers. The summary grid gets two inline handlers: one
 * draws the number cell of receivable rows as a link, and the other turns a click on a row's Ações
 * or número cell into an action for that row's document type. Those actions launch an installed
 * companion executable with session arguments, open a viewer, or show a modal edit form.
 * System.Linq is imported for the FirstOrDefault call on the log query.
 */
using System.Linq;

namespace Dalnovio.Feature.Negocio
{
    public partial class NegocioViewEdit : Dalnovio.Framework.Yoda.YodaViewEdit<NegocioEntity>
    {
        /// <summary>
        /// Populates the view's control fields in one pass. base.CreateComponents runs first, so
        /// the base view's components exist before these are built. The delivery and billing
        /// address sub-layouts are built near the end through their own CreateComponents calls.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();

            //Dados Gerais
            this.le_estabelecimento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.le_estabelecimentosolicitante = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.le_tabela_preco_categoria = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.le_vendedor = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            this.te_vendedor = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_estabelecimento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_estabelecimentosolicitante = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);

            this.le_areanegocio = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_areanegocio = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);

            this.le_areanegocioestado = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            // Unlike the other search lookups in this method, the client lookup is created with
            // false as its factory flag.
            this.le_cliente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(false);
            this.te_cliente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);

            this.le_tabela_de_preco = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            this.te_numero = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
            // When te_numero holds no value it shows the null text <Automático> instead of an
            // empty box; te_contrato gets the same null text just below.
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().ConfigureEditNullText(this.te_numero, "<Automático>");

            this.te_contrato = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().ConfigureEditNullText(this.te_contrato, "<Automático>");
            
            this.de_inicio = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.DateEdit().Create(true);
            this.de_conclusao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.DateEdit().Create(true);

            // All four CalcEdits keep the factory defaults; no range, mask or precision is set for
            // them here.
            this.ce_valorestimado = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();
            this.ce_percentual = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();
            this.ce_desconto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();
            this.ce_comissao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();

            //Detalhe
            this.tc_geral = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().Create();
            // Every tab page built in this method, including those with detalhe in their field
            // names, is added to tc_geral through CreateTab; tc_detalhe receives none here.
            this.tc_detalhe = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().Create();

            this.te_mensagem_de_alerta = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);

            this.te_tabela_de_preco = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);

            //Projeto
            this.le_projeto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_projeto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);

            this.te_nome_obra = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            // Caps the work name at 150 characters as it is typed.
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().SetMaxLength(this.te_nome_obra, 150);

            // The business-area state lookup starts disabled, and nothing in this method enables
            // it.
            this.le_areanegocioestado.Enabled = false;

            this.le_pessoafisica = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_pessoafisica = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_pessoafisica_mensagem_de_alerta = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);

            // cb_versao is built over the Periodo enum, the same type used for cb_periodo further
            // down.
            this.cb_versao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.ComboBox().Create<Periodo>(false, true);


            //Botões
            this.btn_gerar_revisao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Gerar Revisão", null);
            this.btn_imprimir_proposta = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Imprimir Proposta", null);
            this.sb_cria_versao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Criar Versão", null);
            // Clicking Criar Versão runs GeraVersao; the revision and print-proposal buttons above
            // are created with a null handler and get no Click handler in this method.
            this.sb_cria_versao.Click += new System.EventHandler(this.GeraVersao);
            this.panel_itens = new DevExpress.XtraEditors.PanelControl();
            this.panel_itemMontagem = new DevExpress.XtraEditors.PanelControl();
            // Both panels fill their parent once placed, but they are only created and docked
            // here; unlike panel_emails at the end, neither is added to a tab page in this method.
            this.panel_itens.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_itemMontagem.Dock = System.Windows.Forms.DockStyle.Fill;

            //Adicionar Desconto
            this.btn_aplicar_desconto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Aplicar Desconto", null);
            this.btn_aplicar_desconto.Click += new System.EventHandler(EventDescontoOnClick);

            //Dados Gerais
            this.de_validade = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.DateEdit().Create(true);

            // Created with no caption and disabled, so its click route to EventProcessarOnClick
            // only matters after other code of the view sets Enabled to true.
            this.btn_processar = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton(null, true);
            this.btn_processar.Click += new System.EventHandler(EventProcessarOnClick);
            this.btn_processar.Enabled = false;

            this.btn_cancelar = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Encerrar", null);
            this.btn_cancelar.Click += new System.EventHandler(this.EventCancelarOnClick);

            this.btn_ficha_informacao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Ficha de Informação", null);
            this.btn_ficha_informacao.Click += new System.EventHandler(EventFichaOnClick);

            // tc_geral receives two tab pages captioned Resumo: this one and tp_geral_resumo_pos
            // further down. They are separate fields.
            this.tp_geral_resumo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_geral, "Resumo");

            //Checkboxes
            this.ce_processa_primeira_renovacao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CheckEdit().Create("");
            this.ce_processa_primeira_locacao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CheckEdit().Create("");
            this.ck_os_virtual = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CheckEdit().Create("");
            this.ck_autorizacao_pendente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CheckEdit().Create("");
            this.ck_gerar_titulo_periodo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CheckEdit().Create("");
            this.ck_itens_variaveis = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CheckEdit().Create("");

            //Produto
            this.lc_produto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LabelControl().Create(false);
            // Builds a new 12-point bold Font from the label's current family, so only the size
            // and style change. The client and patient labels below take their family from
            // lc_produto, and the project label takes it from itself.
            this.lc_produto.Font = new System.Drawing.Font(this.lc_produto.Font.FontFamily, 12, System.Drawing.FontStyle.Bold);
            // The picture editor starts with the Atention image from the ResourceImage singleton;
            // the client, project and patient picture editors start with the same image.
            this.pe_produto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.PictureEdit().CreateEdit(Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Resource.ResourceImage>.GetInstance().ViewEdit().Atention());


            this.bt_produtoadd = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton(Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Resource.ResourceImage>.GetInstance().ViewEdit().Add(), true);
            // A DevExpress LookAndFeel.Style only takes effect once UseDefaultLookAndFeel is
            // false, so both lines are needed for the flat look. UseBackColor lets an Appearance
            // back color apply. The three search buttons below repeat this same setup.
            this.bt_produtoadd.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.bt_produtoadd.LookAndFeel.UseDefaultLookAndFeel = false;
            this.bt_produtoadd.Appearance.Options.UseBackColor = true;
            this.bt_produtoadd.Click += new System.EventHandler(this.EventProdutoOnClick);

            //Cliente
            this.lc_cliente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LabelControl().Create(false);
            this.lc_cliente.Font = new System.Drawing.Font(this.lc_produto.Font.FontFamily, 12, System.Drawing.FontStyle.Bold);
            this.pe_cliente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.PictureEdit().CreateEdit(Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Resource.ResourceImage>.GetInstance().ViewEdit().Atention());
            this.bt_clientesearch = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton(Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Resource.ResourceImage>.GetInstance().ViewEdit().Search(), true);
            this.bt_clientesearch.Click += new System.EventHandler(this.EventClienteOnClick);
            this.bt_clientesearch.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.bt_clientesearch.LookAndFeel.UseDefaultLookAndFeel = false;
            this.bt_clientesearch.Appearance.Options.UseBackColor = true;

            //Paciente
            this.lc_paciente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LabelControl().Create(false);
            this.lc_paciente.Font = new System.Drawing.Font(this.lc_produto.Font.FontFamily, 12, System.Drawing.FontStyle.Bold);

            //Projeto
            this.pe_projeto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.PictureEdit().CreateEdit(Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Resource.ResourceImage>.GetInstance().ViewEdit().Atention());
            this.lc_projeto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LabelControl().Create(false);
            this.lc_projeto.Font = new System.Drawing.Font(this.lc_projeto.Font.FontFamily, 12, System.Drawing.FontStyle.Bold);
            this.bt_projetosearch = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton(Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Resource.ResourceImage>.GetInstance().ViewEdit().Search(), true);
            this.bt_projetosearch.Click += new System.EventHandler(this.EventProjetoOnClick);
            this.bt_projetosearch.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.bt_projetosearch.LookAndFeel.UseDefaultLookAndFeel = false;
            this.bt_projetosearch.Appearance.Options.UseBackColor = true;

            //Paciente

            this.pe_paciente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.PictureEdit().CreateEdit(Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Resource.ResourceImage>.GetInstance().ViewEdit().Atention());
            this.bt_pacientesearch = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton(Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Resource.ResourceImage>.GetInstance().ViewEdit().Search(), true);
            this.bt_pacientesearch.Click += new System.EventHandler(this.EventPacienteOnClick);
            this.bt_pacientesearch.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.bt_pacientesearch.LookAndFeel.UseDefaultLookAndFeel = false;
            this.bt_pacientesearch.Appearance.Options.UseBackColor = true;

            //Consultar Frete
            this.bt_consultafrete = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton(null, true);
            // The button is created with no caption argument, so its Consultar text is assigned
            // afterwards.
            this.bt_consultafrete.Text = "Consultar";
            this.bt_consultafrete.Click += new System.EventHandler(EventConsultaFreteOnClick);

            this.te_cepconsultafrete = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
            // Forces the postcode input into the pattern 00.000-000, with digits in the zero
            // positions and a fixed dot and dash.
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().ConfigureMask(this.te_cepconsultafrete, "00.000-000");

            //Total
            this.te_Totalizador = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LabelControl().Create(false);
            // The total is shown as a right-aligned, bold, 10-point label that widens horizontally
            // with its text inside the layout control.
            this.te_Totalizador.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.te_Totalizador.Font = new System.Drawing.Font(this.te_Totalizador.Font.FontFamily, 10, System.Drawing.FontStyle.Bold);
            this.te_Totalizador.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.te_Totalizador.AutoSizeInLayoutControl = true;
            //Desconto
            this.lc_desconto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LabelControl().Create(false);
            this.lc_desconto.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;

            //Aba Resumo
            this.tp_geral_resumo_pos = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_geral, "Resumo");

            //Aba Itens
            this.tp_detalhe_item = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_geral, "Itens");

            //Grid
            this.grid_resumo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridControl().Create("Documentos Gerados", System.Windows.Forms.DockStyle.Fill);
            // This is the view that both inline handlers below query with GetRow. The grid itself
            // is captioned Documentos Gerados and fills its container.
            this.view_resumo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridView().Create(this.grid_resumo, "");
            // Both grid handlers ask the view for the ResumoPedidoEntity behind e.RowHandle, so
            // the summary grid must be bound to ResumoPedidoEntity rows.
            view_resumo.RowCellClick += (Sender, e) =>
            {

                // id is filled only when the row has a registro value. Rows without one leave the
                // handler before any column is examined, so no action or link opens for them.
                System.Guid id = System.Guid.Empty;

                var item = this.view_resumo.GetRow(e.RowHandle) as ResumoPedidoEntity;
                if (item.registro.HasValue)
                {
                    id = item.registro.Value;
                }
                else
                {
                    return;
                }

                // Actions are chosen by column caption here but by FieldName for numero below.
                // Changing the Ações caption of the acoes column would therefore stop every action
                // in this branch.
                if (e.Column.Caption == "Ações")
                {
                    // The DANFE folder sits under the installation path, and the DocumentoFiscal
                    // branch opens a fixed pdf.pdf inside it. The path is built by plain
                    // concatenation, so the installation path must end with a separator.
                    string caminho_Danfe = this.ConfigController().RetornaPathInstalacao() + @"Arquivos\DANFEs\";
                    // This is the shared argument tail: a leading space, the session user's code,
                    // a space and the decoded connection password. Each case below puts a module
                    // description in front and adds the database name and the row id in its own
                    // way.
                    string parametro = " " + Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Database.DataBaseSessionSingleton>.GetInstance().GetSession().User.Codigo + " " +
                        Dalnovio.Common.Utils.MiscelaniaCriprografia.Descodificar(Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Database.DataBaseConnSingleton>.GetInstance().GetConn().Password);
                    // The row type chooses the action. Types not listed, and any break taken
                    // early, leave the click without effect.
                    switch (item.tipo)
                    {
                        case TipoLinhaResumo.DocumentoFiscal:
                            string filename = caminho_Danfe + @"pdf.pdf";
                            // Emission runs when the cell text equals the Emitir enum name, or
                            // whenever the row's situacao is Rejeitado, whatever the Ações cell
                            // shows.
                            if (e.CellValue as string == Dalnovio.Common.Utils.ModulosIntegracao.Emitir.ToString() || item.situacao == "Rejeitado")
                            {
                                Dalnovio.Feature.NotaEletronica.NotaEletronicaEntity nota;
                                // The note controller is disposed right after the single lookup by
                                // id.
                                using (var notaController = new Dalnovio.Feature.NotaEletronica.NotaEletronicaController())
                                {
                                    nota = notaController.RetriveOne(x => x.id == id);
                                }
                                if (nota != null)
                                {
                                    // A note whose entry/exit date is before today, for example
                                    // yesterday, stops here with an error. The break leaves the
                                    // switch, so the Estoque executable is never launched for it.
                                    if (nota.dataentradasaida < System.DateTime.Today)
                                    {
                                        Dalnovio.Common.Utils.GUI.ErrorMessage("Não é possível emitir com data 'Entrada / Saída' " +
                                            "menor que a data atual. Altere o valor no sistema Estoque SQL");
                                        break;
                                    }
                                }
                                else
                                {
                                    // A note that cannot be found also ends the case with an error
                                    // and launches nothing.
                                    Dalnovio.Common.Utils.GUI.ErrorMessage("'Id' da NFe não foi encontrado. Entre em contato com o suporte");
                                    break;
                                }
                                // The arguments become the Emitir description, user code, decoded
                                // password, database name and note id, with one space between each
                                // part. For a description E, user U, password P and database D
                                // this gives "E U P D id".
                                parametro = Dalnovio.Common.Utils.Enumerations.GetEnumDescription(Dalnovio.Common.Utils.ModulosIntegracao.Emitir) + parametro + " " + Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Database.DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao.DataBase + " " + id.ToString();
                                // The executable path is the installation path followed directly
                                // by the Estoque description.
                                Executar_linhadecomando(this.ConfigController().RetornaPathInstalacao() + Dalnovio.Common.Utils.Enumerations.GetEnumDescription(Dalnovio.Common.Utils.ApplicationTypeExe.Estoque)
                                    , parametro);
                                Dalnovio.Feature.NotaEletronica.Log_NotaEletronicaEntity log;
                                using (var log_ctrl = new Dalnovio.Feature.NotaEletronica.Log_NotaEletronicaController())
                                {
                                    // Reads the note's log entries ordered by data, with true
                                    // passed as the ordering flag, and keeps the first one. The
                                    // check below decides whether anything is shown.
                                    log = log_ctrl.RetriveAll(x => x.id_docfis == id, (x) => x.data, true).FirstOrDefault();
                                }
                                // log?.acao yields null when no entry exists, so the comparison is
                                // false and neither the message nor the refresh happens.
                                if (log?.acao == "Emissão")
                                {
                                    // The message box is raised through UpdateUI on grid_resumo.
                                    // Refresh_Resumo_PosProcessamento then runs with the entity
                                    // returned by GetCurrent().
                                    Dalnovio.Framework.Yoda.YodaExtensionControl.UpdateUI(this.grid_resumo, () => { Dalnovio.Common.Utils.GUI.InfoMessage(log.mensagem); });
                                    Refresh_Resumo_PosProcessamento(GetCurrent());
                                }
                            }
                            else if (e.CellValue as string == "Visualizar DANFE")
                            {
                                // Viewing adds DANFE to the tail and calls the Estoque executable
                                // through the overload that also takes the id. It then opens
                                // pdf.pdf with the shell, and any failure to open it, such as a
                                // missing file, shows a not-found error.
                                parametro = parametro + " DANFE";
                                Executar_linhadecomando(this.ConfigController().RetornaPathInstalacao() + Dalnovio.Common.Utils.Enumerations.GetEnumDescription(Dalnovio.Common.Utils.ApplicationTypeExe.Estoque)
                                    , id, parametro);
                                try
                                {
                                    System.Diagnostics.Process.Start(filename);
                                }
                                catch
                                {
                                    Dalnovio.Common.Utils.GUI.ErrorMessage("Não foi possível localizar o arquivo especificado!");
                                }
                            }
                            break;
                        // Both receivable row types share this branch, which starts the Finanças
                        // executable with Boleto arguments.
                        case TipoLinhaResumo.TituloAntecipado:
                        case TipoLinhaResumo.Titulo1Recorrencia:
                            string params_;
                            // The final arguments are a space, the Boleto description, the tail,
                            // the database name, a space, the id and TRUE. For description B, user
                            // U, password P and database D this gives " B U P D id TRUE".
                            parametro = " " + Dalnovio.Common.Utils.Enumerations.GetEnumDescription(Dalnovio.Common.Utils.ModulosIntegracao.Boleto) + parametro + " " +
                            Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Database.DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao.DataBase + " ";
                            string local = this.ConfigController().RetornaPathInstalacao();
                            string fullpath = local + Dalnovio.Common.Utils.Enumerations.GetEnumDescription(Dalnovio.Common.Utils.ApplicationTypeExe.Financas);
                            params_ = parametro + id.ToString() + @" TRUE";
                            // The loading form wraps only the Start call. Start returns once the
                            // process is launched and nothing waits for it to exit, so the form
                            // closes at once.
                            Dalnovio.Common.Utils.Carregando carregando = new Dalnovio.Common.Utils.Carregando();
                            carregando.Show();

                            System.Diagnostics.Process processo = new System.Diagnostics.Process();
                            processo.StartInfo.FileName = fullpath;
                            processo.StartInfo.Arguments = params_;
                            processo.StartInfo.CreateNoWindow = false;
                            processo.EnableRaisingEvents = true;
                            processo.Start();

                            carregando.Close();
                            break;
                        case TipoLinhaResumo.OrdemDeServiço:
                            // The entity is built with only its ordemservico key for RetriveByID,
                            // and the entity that call returns is what VisualizarOS displays.
                            var ordemservico = new Dalnovio.Feature.OrdemServico.OrdemServicoEntity { ordemservico = id };
                            ordemservico = ControllerOS.RetriveByID(ordemservico);
                            ControllerOS.VisualizarOS(ordemservico);
                            break;
                        case TipoLinhaResumo.FichaInformacao:
                            // A space is added after the Ficha description and the tail also
                            // begins with one, giving two spaces before the user code. After that
                            // come the password, the database name and the id.
                            parametro = Dalnovio.Common.Utils.Enumerations.GetEnumDescription(Dalnovio.Common.Utils.ModulosIntegracao.Ficha) + " " + parametro + " " + Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Database.DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao.DataBase + " " + id.ToString();
                            string path_processo = this.ConfigController().RetornaPathInstalacao() + Dalnovio.Common.Utils.Enumerations.GetEnumDescription(Dalnovio.Common.Utils.ApplicationTypeExe.CRM);
                            carregando = new Dalnovio.Common.Utils.Carregando();
                            carregando.Show();
                            // The CRM executable is launched through Process.Start with the path
                            // and arguments, and the code does not wait for it to finish.
                            System.Diagnostics.Process.Start(path_processo, parametro);
                            carregando.Close();
                            break;
                        case TipoLinhaResumo.NotaAtivacao:
                            // The invoice layout is read from the current entity's AreaNegocio, so
                            // this branch needs GetCurrent() to return an entity with AreaNegocio
                            // set.
                            var controller_fatura = new Dalnovio.Feature.Contrato.FaturaLocacaoController();
                            controller_fatura.VisualizarFatura(id, GetCurrent().AreaNegocio.layout_fatura_locacao);
                            break;
                        case TipoLinhaResumo.Contrato:
                            // Shows the contract proposal for the row id through the business-area
                            // controller, which is disposed after the call.
                            using (var action = new Dalnovio.Feature.AreaNegocio.AreaNegocioController())
                            {
                                action.VisualizarPropostaCRM(Dalnovio.Common.Utils.ModulosIntegracao.Contrato, id);
                            }
                            break;
                        default:
                            break;
                    }

                }
                else if (e.Column.FieldName == "numero")
                {
                    // A click on the número cell opens a receivable form only for the two row
                    // types whose number CustomDrawCell styles as a link; every other type ignores
                    // the click.
                    if (item.tipo == TipoLinhaResumo.NotaAtivacao
                        || item.tipo == TipoLinhaResumo.Titulo1Recorrencia)
                    {
                        // Loads the TituloEntity by the row id and shows it modally in a
                        // TituloViewEdit configured in Web layout mode.
                        Dalnovio.Feature.Financeiro.TituloEntity titulo = new Dalnovio.Feature.Financeiro.TituloController().RetriveOne(x => x.id == id);
                        var viewEdit = Dalnovio.Framework.Yoda.YodaLayoutViewDesigner.ConfigureLayoutViewEdit(new Dalnovio.Feature.Financeiro.TituloViewEdit(), Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web, titulo);
                        viewEdit.ShowModal();
                    }
                }
            };

            //documentogerado
            this.documentogerado = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridView().CreateColumn(this.view_resumo, "Documentos Gerados", "documentogerado");
            this.documentogerado.Visible = true;

            //numero
            this.numero = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridView().CreateColumn(this.view_resumo, "Número", "numero");
            // The click handler finds this column by its numero field name, so that name must keep
            // matching the property the grid binds to.
            this.numero.Visible = true;

            //situacao
            this.situacao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridView().CreateColumn(this.view_resumo, "Situação", "situacao");
            this.situacao.Visible = true;

            //acoes
            this.acoes = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridView().CreateColumn(this.view_resumo, "Ações", "acoes");
            // The click handler finds this column by its Ações caption rather than its acoes field
            // name.
            this.acoes.Visible = true;

            // Row-level back colors for even, odd, focused, selected and hidden-selection rows are
            // switched off, and focused-row appearance is disabled, so no row-state color is
            // applied over the cells.
            this.view_resumo.Appearance.EvenRow.Options.UseBackColor = false;
            this.view_resumo.Appearance.OddRow.Options.UseBackColor = false;
            this.view_resumo.Appearance.FocusedRow.Options.UseBackColor = false;
            this.view_resumo.Appearance.SelectedRow.Options.UseBackColor = false;
            this.view_resumo.Appearance.HideSelectionRow.Options.UseBackColor = false;

            this.view_resumo.OptionsSelection.EnableAppearanceFocusedRow = false;

            this.view_resumo.Columns["documentogerado"].AppearanceCell.Options.UseForeColor = true;
            // Documentos Gerados cells are drawn in white, bold Arial 10 on RGB(66, 139, 202). The
            // Ações cells use that same blue as underlined text, and CustomDrawCell reuses it for
            // linked numbers.
            this.view_resumo.Columns["documentogerado"].AppearanceCell.ForeColor = System.Drawing.Color.White;
            this.view_resumo.Columns["documentogerado"].AppearanceCell.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.view_resumo.Columns["documentogerado"].AppearanceCell.BackColor = System.Drawing.Color.FromArgb(66, 139, 202);
            this.view_resumo.Columns["acoes"].AppearanceCell.Options.UseForeColor = true;
            this.view_resumo.Columns["acoes"].AppearanceCell.ForeColor = System.Drawing.Color.FromArgb(66, 139, 202);
            this.view_resumo.Columns["acoes"].AppearanceCell.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Underline);

            this.view_resumo.CustomDrawCell += (Sender, e) =>
            {
                // This uses the same row-handle-to-row lookup as the click handler. The
                // number is drawn as a link only on the row types that the click handler opens as
                // receivables.
                var item = this.view_resumo.GetRow(e.RowHandle) as ResumoPedidoEntity;
                if (item.tipo == TipoLinhaResumo.NotaAtivacao
                    || item.tipo == TipoLinhaResumo.Titulo1Recorrencia)
                {
                    // e.Cell is cast to GridCellInfo to reach its column and appearance. Only the
                    // numero cell of these rows is restyled.
                    var cell_info = (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo)e.Cell;

                    if (cell_info.Column.FieldName == "numero")
                    {
                        cell_info.Appearance.ForeColor = System.Drawing.Color.FromArgb(66, 139, 202);
                        cell_info.Appearance.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Underline);
                    }
                }
            };

            //Aba Dados Gerais
            this.tp_geral_dadosgerais = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_geral, "Dados Gerais");
            this.de_prazo_minimo_devolucao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.DateEdit().Create(true);

            //Aba Observações Gerais
            this.tp_etapas_projeto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_geral, "Observações Gerais");
            this.de_datadeentrega = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.DateEdit().Create(true);
            this.de_datavencimento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.DateEdit().Create(true);
            this.cb_periodo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.ComboBox().Create<Periodo>(false, true);
            this.le_tabela_preco_de_entrega = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_tabela_preco_de_entrega = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);

            this.cb_tipoValor = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.ComboBox().Create<TipoNegocioPedido>(false, true);
            // Each change of the value-type combo raises cb_tipovalor_Changed.
            this.cb_tipoValor.EditValueChanged += cb_tipovalor_Changed;

            this.ce_valordeentrega = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();

            this.se_dia_inicio_referencia = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.SpinEdit().Create();
            // Days 1 to 28 exist in every month, February included. SetAsInteger and the
            // two-character limit below keep out fractional or longer input.
            this.se_dia_inicio_referencia.Properties.MinValue = 1;
            this.se_dia_inicio_referencia.Properties.MaxValue = 28;
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.SpinEdit().SetAsInteger(this.se_dia_inicio_referencia);
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().SetMaxLength(this.se_dia_inicio_referencia, 2);

            this.me_observacaodeentrega = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.MemoEdit().Create();

            this.le_formapagamentoprimeiralocacao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_formapagamentoprimeiralocacao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            this.le_modelocontrato = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_modelocontrato = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);

            this.le_modalidadedepagamento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            //Spin Edit prazo de locação
            this.se_prazo_locacao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.SpinEdit().Create();
            // Accepts whole numbers from 0 to 999999 shown with N0 formatting. AllowNullInput lets
            // the user clear the field entirely.
            this.se_prazo_locacao.Properties.IsFloatValue = false;
            this.se_prazo_locacao.Properties.Mask.EditMask = "N0";
            this.se_prazo_locacao.Properties.MaxValue = 999999;
            this.se_prazo_locacao.Properties.MinValue = 0;
            this.se_prazo_locacao.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;


            //Aba Endereco de Entrega
            this.tp_detalhe_endereco_entrega = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_geral, "Endereço de Entrega");

            //Aba Endereco de Cobranca
            this.tp_detalhe_endereco_cobranca = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_geral, "Endereço de Cobrança");

            //Aba Complemento
            this.tp_complemento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_geral, "Complemento");
            this.me_complemento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.MemoEdit().Create();

            this.te_imagem_complemento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            // These CreateSimpleButton calls take the click handler as their second argument
            // instead of a later Click +=, so the image and proposal-file buttons are wired on
            // creation.
            this.btn_imagem_complemento_colar = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Colar", new System.EventHandler(this.EventImagemComplementoColarOnClick));
            this.btn_imagem_complemento_adicionar = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Alterar", new System.EventHandler(this.EventImagemComplementoAdicionarOnClick));
            this.btn_imagem_complemento_remover = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Remover", new System.EventHandler(this.EventImagemComplementoRemoverOnClick));

            this.te_arquivo_proposta = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            this.btn_arquivo_proposta_adicionar = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Alterar", new System.EventHandler(this.EventArquivoPropostaAdicionarOnClick));
            this.btn_arquivo_proposta_remover = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton("Remover", new System.EventHandler(this.EventArquivoPropostaRemoverOnClick));

            // The complement memo accepts up to 20000 characters; the limit is applied through the
            // TextEdit helper.
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().SetMaxLength(this.me_complemento, 20000);
            // The delivery and billing address sub-layouts build their own controls here, after
            // both address tab pages already exist.
            this.EnderecoEntregaViewLayout.CreateComponents();
            this.EnderecoCobrancaViewLayout.CreateComponents();

            //tc_followup
            this.tc_followup = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().Create();

            //Aba Parcelamento
            this.tp_parcelas = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_geral, "Parcelamento");

            //Montagem
            this.tp_detalhe_itemMontagem = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_geral, "Montagem");

            //Aba E-mails
            this.tp_emails = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_geral, "E-mails");
            this.panel_emails = new DevExpress.XtraEditors.PanelControl();
            this.panel_emails.Dock = System.Windows.Forms.DockStyle.Fill;
            // panel_emails fills tp_emails and is the only panel this method places inside a tab
            // page.
            this.tp_emails.Controls.Add(this.panel_emails);
        }
    }
}
