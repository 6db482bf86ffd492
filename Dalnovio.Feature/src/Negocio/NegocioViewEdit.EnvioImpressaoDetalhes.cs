/*
 * Handles the deal edit screen's proposal and contract actions: checks and sends proposal or
 * contract e-mails, opens an attached proposal file, or builds and previews the proposal report
 * from the current record. Also links the detail grids to the record, reacts to value-type
 * changes, recalculates the delivery total from the proposal's offer lines, and builds the screen
 * layout. Nearly every method reads the record through GetCurrent(), so the open document's ids
 * drive each query. The detail filters and callbacks set in RegisterDetailsConstraints are
 * lambdas, so each call reads the record as it stands at that moment. Stage ordering for the
 * report uses the shared listOrd field, which must be reset before Ordena runs.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTab;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.ConfiguracaoEmail;
using Dalnovio.Feature.Followup;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Relatorios;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace Dalnovio.Feature.Negocio
{
    public partial class NegocioViewEdit : YodaViewEdit<NegocioEntity>
    {
        /// <summary>
        /// Sends the proposal as module Ficha through the shared sending flow.
        /// </summary>
        private void EnviarPropostaEmail(object sender, EventArgs e)
        {
            EnviarPropostaContrato(ModulosIntegracao.Ficha);
        }

        /// <summary>
        /// Keeps the contract-model and reference-day fields in step with the value type. For an
        /// addendum with the combo locked, the value is first reset to the record's
        /// tiponegociopedido, or its default when that is null.
        /// </summary>
        private void cb_tipovalor_Changed(object sender, EventArgs e)
        {
            if (!cb_tipoValor.Enabled && base.GetCurrent().aditivo)
                cb_tipoValor.EditValue = base.GetCurrent().tiponegociopedido.GetValueOrDefault();
            // Field states change only when a business area is set and the combo is editable.
            if (this.GetCurrent().AreaNegocio != null)
            {
                if (cb_tipoValor.Enabled)
                {
                    // A "Fixo" or empty value type takes no contract model, so the model is
                    // cleared as well as disabled.
                    if (cb_tipoValor.Text == "Fixo" || cb_tipoValor.Text == "")
                    {
                        le_modelocontrato.Enabled = false;
                        le_modelocontrato.EditValue = null;
                    }
                    else
                    {
                        le_modelocontrato.Enabled = true;
                    }

                    if (cb_tipoValor.Text == "Fixo")
                    {
                        se_dia_inicio_referencia.Enabled = true;

                       // Only an empty or zero day is replaced. A day the user already typed is
                       // kept, and the area's diainicioreferencia is used only as a default.
                       if ( se_dia_inicio_referencia.Text == "" || se_dia_inicio_referencia.Text == "0")
                        {
                            se_dia_inicio_referencia.Text = this.GetCurrent().AreaNegocio.diainicioreferencia.ToString();
                        }
                            
                    }
                    else
                    {
                        // Other value types have no reference day, so it is locked and forced to
                        // "0".
                        se_dia_inicio_referencia.Enabled = false;
                        se_dia_inicio_referencia.Text = "0";
                    }
                }
            }
        }

        /// <summary>
        /// Sends the contract as module Contrato through the same flow as the proposal.
        /// </summary>
        private void EnviarContratoEmail(object sender, EventArgs e)
        {
            EnviarPropostaContrato(ModulosIntegracao.Contrato);
        }

        /// <summary>
        /// Requires a saved record with a keyed proposal and a non-empty proposal option. It then
        /// runs ValidarPreenchimentoProposta, which can stop the send. Next it opens any attached
        /// file, looks up the user's e-mail setup and opens FormEmail for the given module.
        /// </summary>
        private void EnviarPropostaContrato(ModulosIntegracao a_modulo)
        {
            if (YodaExtensionEntity.KeyIsNull(base.GetCurrent()) || base.GetCurrent().Proposta == null || YodaExtensionEntity.KeyIsNull(base.GetCurrent().Proposta))
                GUI.AlertMessage("Para visualizar a proposta é necessário gravar o documento.");
            else if (base.GetCurrent().Proposta.propostaopcao == Guid.Empty)
                GUI.AlertMessage("É necessário salvar o pedido antes de enviar o e-mail.");
            else
            {
                if (!ValidarPreenchimentoProposta())
                    return;

                // An attached file is written to the temp folder under its bare file name, so a
                // path stored in nome_arquivo is dropped. It is then opened through the shell. A
                // failure to open only shows an error and the e-mail flow goes on.
                if (base.GetCurrent().ArquivoProposta != null)
                {
                    ArquivoPropostaEntity arquivo = base.GetCurrent().ArquivoProposta;

                    string path = Path.Combine(Path.GetTempPath(), Path.GetFileName(arquivo.nome_arquivo));
                    System.IO.File.WriteAllBytes(path, arquivo.dados);

                    System.Diagnostics.ProcessStartInfo p = new System.Diagnostics.ProcessStartInfo(path);
                    try
                    {
                        System.Diagnostics.Process comp = new System.Diagnostics.Process();
                        comp.StartInfo = p;
                        comp.Start();
                    }
                    catch
                    {
                        GUI.ErrorMessage("O sistema operacional não tem associação para imprimir ou abrir o tipo do arquivo.");
                    }
                }

                var parametros = Enumerations.GetEnumDescription(ModulosIntegracao.Ficha) + " " + SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Codigo
                + " " + MiscelaniaCriprografia.Descodificar(SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().Password)
                + " " + SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao.DataBase
                + " " + base.GetCurrent().Proposta.propostaopcao.ToString();

                // Takes the first e-mail setup whose usuario matches the logged-in user's Id.
                // Without one the send stops with an alert.
                var t_usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
                var configEmailController = new ConfiguracaoEmailController();
                var configEmail = configEmailController.RetriveAll(x => x.usuario == t_usuario).FirstOrDefault();
                if (configEmail == null)
                {
                    GUI.AlertMessage("Não foi possível recuperar a configuração de envio de email");
                    return;
                }
                var cliente = this.GetCurrent().id_cliente;
                // The client's contact addresses are joined with commas into one recipient string.
                // Cliente?.email passes null when no client is loaded.
                string emails = string.Join(",", GetEmailsContatos(cliente, this.GetCurrent().Cliente?.email, false));
                // The form gets the proposal option id, not the record id, along with the module
                // and recipients.
                var formEmail = new FormEmail(base.GetCurrent().Proposta.propostaopcao, a_modulo, emails);

                formEmail.CallForm(false, false, true);

            }
        }

        /// <summary>
        /// The controller is disposed by the using block once the preview call returns.
        /// </summary>
        private void VisualizarContratoProposta(ModulosIntegracao a_modulo)
        {
            using (AreaNegocioController controller = new AreaNegocioController())
            {
                controller.VisualizarPropostaCRM(a_modulo, base.GetCurrent().Proposta.propostaopcao);
            }

        }

        private void EventFichaOnClick(object sender, EventArgs e)
        {
        }

        private DataTable GetCustomerData()
        {
            return new DataTable();
        }

        /// <summary>
        /// Shows the loading form, starts the program with the id text followed directly by
        /// parametros with no separator, and waits up to 12 seconds. A process still running after
        /// that is killed, and the loading form is closed either way.
        /// </summary>
        private void Executar_linhadecomando(string path, Guid id, string parametros)
        {
            var carregando = new Carregando();
            carregando.Show();
            var processo = System.Diagnostics.Process.Start(path, id.ToString() + parametros);
            if (!processo.WaitForExit(12000))
            {
                if (!processo.HasExited)
                {
                    processo.Kill();
                }
            }
            carregando.Close();
        }

        /// <summary>
        /// Same as the overload above but passes parametros alone and waits only 5 seconds before
        /// killing the process.
        /// </summary>
        private void Executar_linhadecomando(string path, string parametros)
        {
            var carregando = new Carregando();
            carregando.Show();
            var processo = System.Diagnostics.Process.Start(path, parametros);
            if (!processo.WaitForExit(5000))
            {
                if (!processo.HasExited)
                {
                    processo.Kill();
                }
            }
            carregando.Close();
        }

        /// <summary>
        /// Attaches the items, project stages, instalments, assembly items and e-mail grids to
        /// their panels.
        /// </summary>
        public override void RegisterDetails(NegocioEntity a_entity)
        {
            base.RegisterDetails(a_entity);

            RegisterDetail(this.panel_itens, this.ItemViewDetail);

            RegisterDetail(this.tp_etapas_projeto, this.EtapaProjetoViewDetail);

            RegisterDetail(this.tp_parcelas, this.ParcelaViewBrowserEditDetail);

            RegisterDetail(this.panel_itemMontagem, ItemMontagemViewDetail);

            // The e-mail tab is enabled only for a non-null entity with a saved documento. In that
            // case the detail gets the id before it is registered.
            if (a_entity is object && a_entity.documento != System.Guid.Empty)
            {
                this.EmailViewDetail.documento = a_entity.documento;
                this.tp_emails.PageEnabled = true;
            }
            else
            {
                this.tp_emails.PageEnabled = false;
            }
            RegisterDetail(this.panel_emails, EmailViewDetail);
            ConfigurarEmailDetail();
        }

        #region geracao de DataTable Proposta
        /// <summary>
        /// Opens the attached proposal file if there is one. Otherwise it asks for print options
        /// and fills the three tables of PropostaEstub from the record. It then shows Proposta.rdlc
        /// in a preview dialog.
        /// </summary>
        public void EventImprimirOnClick(object Sender, EventArgs e)
        {
            if (base.GetCurrent().ArquivoProposta != null)
            {
                ArquivoPropostaEntity arquivo = base.GetCurrent().ArquivoProposta;

                string path = Path.Combine(Path.GetTempPath(), Path.GetFileName(arquivo.nome_arquivo));
                System.IO.File.WriteAllBytes(path, arquivo.dados);

                System.Diagnostics.ProcessStartInfo p = new System.Diagnostics.ProcessStartInfo(path);
                // The file is started only when the shell offers an "Open" verb for its type,
                // compared without case. Otherwise an error is shown and nothing is launched.
                if (p.Verbs.Contains("Open", StringComparer.OrdinalIgnoreCase)) p.Verb = "Open";
                else
                {
                    GUI.ErrorMessage("O sistema operacional não tem associação para imprimir ou abrir o tipo do arquivo.");
                    return;
                }

                System.Diagnostics.Process comp = new System.Diagnostics.Process();
                comp.StartInfo = p;
                comp.Start();
            }
            else
            {
                OpcoesImprProposta opcoes = new OpcoesImprProposta();
                opcoes.ShowDialog();

                // Closing the options dialog with cancel ends the print before any data is loaded.
                if (opcoes.cancelou)
                    return;

                Microsoft.Reporting.WinForms.LocalReport report = new Microsoft.Reporting.WinForms.LocalReport();
                PropostaEstub propostaEstub = new PropostaEstub();

                var obj_endereco_entrega = base.GetCurrent().Proposta?.EnderecoEntrega;
                string endereco = "";

                // The delivery address is built only when its uf is set. Otherwise the report gets
                // an empty string.
                if (obj_endereco_entrega?.uf != null)
                {
                    endereco = obj_endereco_entrega.TipoLogradouro.descricao + " " + obj_endereco_entrega.logradouro + ", " + obj_endereco_entrega.numero + " - " + obj_endereco_entrega.bairro + " " + obj_endereco_entrega.uf + " - Cep: " + MiscelaniaFormatacao.FormataCep(obj_endereco_entrega.cep);
                }


                string contato = "";
                var contatosClienteController = new ContatoController();
                var id_contato = base.GetCurrent().id_cliente;
                var clienteContatos = contatosClienteController.RetriveAll(x => x.id_pessoa == id_contato);
                ContatoEntity principal = null;
                // Uses the client's contact marked principal. If none is marked, it uses the first
                // contact returned, and with no contacts the name stays empty.
                if (clienteContatos.Count() > 0)
                {
                   principal = clienteContatos.Where(x => x.principal).FirstOrDefault();
                   if (principal == null)
                        principal = clienteContatos[0];
                      
                    contato = principal.nome;
                }


                string enderecoEmpresa = "";
                var empresa = base.GetCurrent().Estabelecimento;
                if (empresa != null)
                {
                    enderecoEmpresa = empresa.TipoLogradouro.descricao + " " + empresa.logradouro + ", " + empresa.numero + " - " + empresa.bairro + ", " + empresa.cidade + " - Cep: " + MiscelaniaFormatacao.FormataCep(empresa.cep);
                }

                // Month and weekday names come from pt-BR and are title-cased. local_data reads as
                // "UF, Weekday, d de Month de yyyy", with the delivery uf in front, or just ", "
                // when there is no delivery address.
                var culture = new System.Globalization.CultureInfo("pt-BR");
                var format = culture.DateTimeFormat;
                var dia = DateTime.Now.Day;
                var ano = DateTime.Now.Year;

                var mes = culture.TextInfo.ToTitleCase(format.GetMonthName(DateTime.Now.Month));
                var data_extenso = culture.TextInfo.ToTitleCase(format.GetDayName(DateTime.Now.DayOfWeek));


                var local_data = obj_endereco_entrega?.uf + ", " + data_extenso + ", " + dia.ToString() + " de " + mes + " de " + ano.ToString();

                string dataValidade = "";
                if (base.GetCurrent().data_validade.HasValue)
                {
                    dataValidade = base.GetCurrent().data_validade.Value.ToString("dd/MM/yyyy");
                }

                string enderecoInstalacao = "";
                // The installation address comes from the project's endereco_id, and Guid.Empty is
                // used when it is null. When no address is found, enderecoInstalacao stays empty.
                Guid end_proj = base.GetCurrent().Projeto.endereco_id.GetValueOrDefault();
                var endereco_instalacao = new EnderecoController().RetriveOne(x => x.endereco == end_proj);
                if (endereco_instalacao != null)
                    enderecoInstalacao = endereco_instalacao.TipoLogradouro.descricao + " " + endereco_instalacao.logradouro + ", " + endereco_instalacao.numero + " - " + endereco_instalacao.bairro + ", " + endereco_instalacao.cidade + " - Cep: " + MiscelaniaFormatacao.FormataCep(endereco_instalacao.cep);


                // The extra image is passed as is unless it is wider than 714 pixels. In that case
                // it is scaled to 714 wide with the height kept in ratio and stored as PNG. For
                // example, 1428x600 becomes 714x300, since 714*600/1428 = 300 with integer
                // division.
                byte[] dados = null;
                if (this.GetCurrent().ImagemComplemento != null)
                {
                    var ms = new MemoryStream(this.GetCurrent().ImagemComplemento.dados);
                    var img = System.Drawing.Image.FromStream(ms);
                    dados = this.GetCurrent().ImagemComplemento.dados;

                    if (img.Width > 714)
                    {
                        Size minimumSize = new Size(714, (714 * img.Height) / img.Width);

                        var bitmap = new Bitmap(img, minimumSize);
                        ms = new MemoryStream();
                        bitmap.Save(ms, ImageFormat.Png);
                        dados = ms.ToArray();
                    }
                }

                // One header row. The company phone becomes "(ddd) " plus the formatted number,
                // and the phone and CNPJ are empty strings when no establishment is set.
                propostaEstub.Proposta.AddPropostaRow(base.GetCurrent().numero, base.GetCurrent().Cliente.nome, endereco, contato, base.GetCurrent().Projeto.nome,
                    empresa?.nomefantasia, local_data, opcoes.produto, base.GetCurrent().complemento, dataValidade, opcoes.etapas, opcoes.complemento, enderecoEmpresa, empresa != null ? "(" +
                    empresa.dddtel + ") " + MiscelaniaFormatacao.FormataTelefone(empresa.telefone) : "",
                    empresa?.email, empresa != null ? MiscelaniaFormatacao.FormataCnpj(empresa.Documento) : "", enderecoInstalacao, dados);

                EtapaProjetoController etapaProjetoController = new EtapaProjetoController();
                PropostaItemOfertaController propostaItemController = new PropostaItemOfertaController();
                var doc = base.GetCurrent().documento;
                var proposta = base.GetCurrent().Proposta?.propostaopcao ?? Guid.Empty;
                List<EtapaProjetoEntity> Etapas = etapaProjetoController.RetriveAll(x => x.documento == doc);
                // listOrd is the field Ordena appends to, so it must be cleared first or stages
                // from an earlier print would repeat.
                listOrd = new List<EtapaProjetoEntity>();
                Ordena(Etapas, Etapas);

                foreach (EtapaProjetoEntity item in listOrd)
                {
                    propostaEstub.Etapas.AddEtapasRow(item.descricao, item.valor, item.titulo);
                }

                // Only offer lines of the current proposal option are printed. Each total is
                // rounded to 2 decimals.
                List<PropostaItemEntity> PropostaItens = propostaItemController.RetriveAll(x => x.id_documento_associado == proposta && x.linha_tipo == TipoLinha.Oferta);
                foreach (PropostaItemEntity item in PropostaItens)
                {
                    propostaEstub.Itens.AddItensRow(item.object_descricao, item.object_quantidade.ToString(), Math.Round(item.ValorTotal, 2), item.object_unidade_descricao);
                }

                // The data source names must match the dataset names declared in Proposta.rdlc, or
                // the report finds no data for them.
                report.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("Proposta", propostaEstub.Proposta));
                report.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("Etapas", propostaEstub.Etapas));
                report.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("Itens", propostaEstub.Itens));
                report.ReportPath = "Proposta.rdlc";

                Visualizador viz = new Visualizador(report);

                viz.ShowDialog();
            }
        }

        /// <summary>
        /// Appends stages to listOrd depth-first, with each stage followed by its sub-stages, found
        /// by etapapai_id equal to its etapaprojeto and searched in listCompl. The Contains check
        /// stops a stage that was reached through its parent from being added again when the outer
        /// list gets to it.
        /// </summary>
        public void Ordena(List<EtapaProjetoEntity> list, List<EtapaProjetoEntity> listCompl)
        {
            // LINQ OrderBy is stable, so this sorts by etapapai_id, and stages with the same
            // parent keep their ordem order.
            list = list.OrderBy(x => x.ordem).OrderBy(x => x.etapapai_id).ToList();
            for (int i = 0; i < list.Count(); i++)
            {
                var listC = listCompl.Where(x => x.etapapai_id == list[i].etapaprojeto).ToList();
                if (!listOrd.Contains(list[i]))
                    listOrd.Add(list[i]);
                if (listC.Count() > 0)
                    Ordena(listC, listCompl);
            }
        }

        public void OrdenaNvl2(List<EtapaProjetoEntity> list)
        {

        }

        /// <summary>
        /// Opens the discount screen.
        /// </summary>
        public void EventDescontoOnClick(object Sender, EventArgs e)
        {
            MontaTelaDesconto();
        }


        #endregion

        #region Métodos de configuração

        /// <summary>
        /// Each detail is filtered by a lambda over the current record, so the filter follows the
        /// record after it is saved or reloaded rather than keeping the id it had here.
        /// </summary>
        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

            var followup = new FollowupEntity();
            FollowupViewDetail.PushConstraint("proposta", () => this.GetCurrent().documento, true);

            var item = new PropostaItemEntity();
            // Items are filtered by the proposal option from ObterPropostaParaFiltroItens and by
            // the offer line type, passed as its int value.
            this.ItemViewDetail.PushConstraint("id_documento_associado", () => this.ObterPropostaParaFiltroItens(), true)
                         .PushConstraint("linha_tipo", () => (int)TipoLinha.Oferta, false);
              


            var etapaprojeto = new EtapaProjetoEntity();
            this.EtapaProjetoViewDetail.PushConstraint("documento", () => this.GetCurrent().documento, true);

            var email = new EmailNegocioEntity();
            this.EmailViewDetail.PushConstraint("documento", () => this.GetCurrent().documento, false);
            // Stops adding e-mails until the record has a documento, showing an alert and
            // returning false.
            this.EmailViewDetail.validarDocumentoSalvo = () =>
            {
                if (this.GetCurrent().documento == System.Guid.Empty)
                {
                    Dalnovio.Common.Utils.GUI.AlertMessage("É necessário salvar o pedido antes de adicionar e-mails");
                    return false;
                }
                return true;
            };

            // After items change, refreshes the summary, the delivery total and the order totals,
            // in that order, and reports success with code "OK".
            this.ItemViewDetail.atualizadetails = () =>
            {
                this.RefreshResumo(base.GetCurrent());                
                this.AtualizaTotalFrete();
                this.AtualizaTotalizadorDePedido(base.GetCurrent());
                return new APIResultSet() { Codigo = "OK"};
            };

            var parcela = new PedidoItemParcelaEntity();
            this.ParcelaViewBrowserEditDetail.PushConstraint("documento", () => this.GetCurrent().documento, true);

            var itemMontagem = new PedidoItemMontagemEntity();
            this.ItemMontagemViewDetail.PushConstraint("documento", () => this.GetCurrent().documento, true);
        }

        /// <summary>
        /// Applies only when prices come from the per-product table and the delivery field exists.
        /// </summary>
        private void AtualizaTotalFrete()
        {
            if (UtilizaTabelaDePrecoPorProduto)
            {
                if (this.ce_valordeentrega != null)
                {
                    var t_proposta = base.GetCurrent().Proposta.propostaopcao;
                    var freteunitario = base.GetCurrent().freteunitario.GetValueOrDefault();
                    // When the record from GetCurrent() has no proposal option yet, base.Current
                    // is tried for both the proposal and the unit-freight flag.
                    if (t_proposta == Guid.Empty)
                    {
                        t_proposta = base.Current.Proposta.propostaopcao;
                        freteunitario = base.Current.freteunitario.GetValueOrDefault();
                    }

                    // The query and assignment run inside UpdateUI on the delivery field. With
                    // freteunitario the items' object_valor_frete_total values are summed,
                    // otherwise object_valor_frete, so two items of 10 and 15 give 25. With no
                    // offer lines the total is 0.
                    this.ce_valordeentrega.UpdateUI(() =>
                    {
                        var itens = new PropostaItemOfertaController().RetriveAll(x => x.id_documento_associado == t_proposta && x.linha_tipo == TipoLinha.Oferta);
                        if (itens != null && itens.Count > 0)
                        {
                            if (freteunitario)
                            {
                                this.ce_valordeentrega.EditValue = itens.Sum(x => x.object_valor_frete_total);
                            }
                            else
                            {
                                this.ce_valordeentrega.EditValue = itens.Sum(x => x.object_valor_frete);
                            }
                        }
                        else
                        {
                            this.ce_valordeentrega.EditValue = 0;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Builds ten rows in order through the fluent builder. BackToRow and BackToLayoutControl
        /// step back up a level so the next item or row can be chained, and Build completes the
        /// main grid. After that the tab sections are laid out, and the base layout runs last.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            base.LayoutViewEdit.AddRows(10)
                .GetRow()
                    .NewItem(this.le_areanegocioestado, 1, 4).SetItemText("Situação").BackToRow()
                    .NewItem(this.btn_processar, 5, 4).BackToRow()
                    .NewItem(this.btn_cancelar, 9, 4).BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(this.le_estabelecimento, 1, 4).SetItemText("Estabelecimento").BackToRow()
                    .NewItem(this.te_estabelecimento, 5, 8).BackToRow()
                    .NewItem(this.le_estabelecimentosolicitante, 9, 4).SetItemText("Estabelecimento Solic.").BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(this.le_areanegocio, 1, 4).SetItemText("Tipo de Negócio").BackToRow()
                    .NewItem(this.te_areanegocio, 5, 4).BackToRow()
                    .NewItem(this.te_numero, 9, 2).SetItemText("Número").BackToRow()
                    .NewItem(this.te_contrato, 11, 2).SetItemText("Contrato").BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.le_vendedor, 1, 4).SetItemText("Vendedor").BackToRow()
                    .NewItem(this.te_vendedor, 5, 6).BackToRow()
                    .NewItem(this.ce_comissao, 11, 2).SetItemText("Comissão").BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(this.de_validade, 1, 4).SetItemText("Validade").BackToRow()
                    .NewItem(this.te_cepconsultafrete, 5, 4).SetItemText("Frete por CEP").BackToRow()
                    .NewItem(this.bt_consultafrete, 9, 4).BackToRow()
                . BackToLayoutControl()
                .GetRow()
                .NewItem(ck_autorizacao_pendente, 1, 5).SetItemText("Autorizar cobrança no Serviços SQL?").BackToRow()
                .NewItem(ck_os_virtual, 5, 5).SetItemText("Entrega sem Viagem").BackToRow()
                .NewItem(ck_gerar_titulo_periodo, 9, 4).SetItemText("Gerar Título por Período").BackToRow()

                .BackToLayoutControl()
                .GetRow()
                    .NewItem(this.ck_itens_variaveis, 1, 4).SetItemText("Itens variáveis").BackToRow()

                .BackToLayoutControl()
                    .GetRow()
                    .NewItem(this.tc_geral, 1).BackToRow()

                .BackToLayoutControl()
                .GetRow()
                    .NewItem(this.te_Totalizador,10,3).SetItemText("",false,false).BackToRow()
                .BackToLayoutControl()
                .Build();

            // The summary, general data, addresses, items, complement and assembly sections are
            // laid out after the main grid has been built.
            GetLayoutGeralResumo();
            GetLayoutGeralResumo_PosProcessamento();
            GetLayoutGeralDadosGerais();
            GetLayoutDetalheEnderecos();
            GetLayoutItens();
            GetLoyoutGeralComplemento();
            GetLayoutItemMontagem();

            base.GetLayout();
            return base.LayoutViewEdit;
        }


        #endregion
    }
}
