using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.Projeto;
using Dalnovio.Feature.Followup;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Feature.PessoaFisica;
using DevExpress.XtraEditors.Repository;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.InformacaoAdicional;
using DevExpress.Utils;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.ClienteAreaNegocio;
using Dalnovio.Feature.OrdemServico;
using System.Windows.Forms;
using Dalnovio.API;
using System.Data.Entity.Validation;
using System.ComponentModel.DataAnnotations;
using Dalnovio.Feature.Financeiro;



namespace Dalnovio.Feature.Negocio
{
    public partial class NegocioViewEdit : YodaViewEdit<NegocioEntity>
    {
        private bool RefreshingResumo = false;

        private bool bloquearInadimplente = false;

        /// <summary>
        /// Read right after EventClienteOnChanged in EventClienteOnClick; when true the chosen
        /// client is not written to the order.
        /// </summary>
        private bool ClienteInadimplente = false;

        private bool PedidoProcessado = false;

        private List<EtapaProjetoEntity> listOrd = new List<EtapaProjetoEntity>();



        /// <summary>
        /// Método responsável por inicializar os controles de interface do usuário.
        /// </summary>
        public NegocioViewEdit()
            : base("No caption defined.")
        {
            Controller = new NegocioController();
            ControllerOS = new OrdemServicoController();

            FollowupViewDetail = new FollowupViewBrowserEditDetail();
            EmailViewDetail = new NegocioEmailsViewBrowserEditDetail();
            ItemViewDetail = new PropostaItemViewBrowserEditDetail();
            EtapaProjetoViewDetail = new EtapaProjetoViewBrowserEditDetail();

            EnderecoEntregaViewLayout = new EnderecoViewEdit();
            EnderecoCobrancaViewLayout = new EnderecoViewEdit();

            ItemMontagemViewDetail = new PedidoItemMontagemViewBrowserEditDetail();
            ParcelaViewBrowserEditDetail = new PedidoItemParcelaViewBrowserEditDetail();

        }

        public NegocioViewEdit(NegocioEntity entity)
            : this()
        {

            SetCurrent(entity);
        }

        public override YodaController<NegocioEntity> GetController()
        {
            return Controller;
        }

        /// <summary>
        /// Picks a client for the order. An operation (id_operacao) must be known first, taken from
        /// the business-area lookup when one is selected. The client is rejected if it fails the
        /// business-area link rule or, for transfer orders, the branch rule.
        /// </summary>
        private void EventClienteOnClick(object sender, EventArgs e)
        {
            ClienteEntity Cliente;

            // The lookup wins over a value already on the order, so changing the area and then
            // picking a client uses the new area.
            if (AreaNegocioLookup.GetCurrent() != null)
                GetCurrent().id_operacao = ((AreaNegocioEntity)AreaNegocioLookup.GetCurrent()).proposta_operacao;

            if (GetCurrent().id_operacao == null)
            {
                GUI.AlertMessage("Selecione o tipo de negócio");
                return;
            }

            // The modal fills this instance in place; an id still Guid.Empty afterwards means
            // nothing was chosen.
            Cliente = new ClienteEntity();

            try
            {

                ClienteViewBrowser cb = new ClienteViewBrowser();

                // Transfer orders only list clients that are branches, narrowed by the order's
                // documento.
                if (NegocioSrv.PedidoDeTransferencia(Current))
                    cb.PushCondition(ClienteSrv.ConditionClientesFiliais(GetCurrent().documento));

                YodaLayoutViewDesigner.ShowBrowserModalSelect<ClienteViewBrowser>(Cliente, sender_ =>
                {
                    return true;
                }, YodaViewLayoutMode.Web, cb);

            }
            catch (Exception ex)
            {
                // Any failure while opening the browser ends the click with the order unchanged.
                return;
            }

            if (Cliente.id != Guid.Empty)
            {
                NegocioEntity negocio = GetCurrent();

                // The setting counts as on only when its stored valor equals true.ToString(), that
                // is "True".
                bool isUtilizaMultiSegmento = ConfigController().RetriveAll(x => (x.campo == (int)LocacoesConfig.FiltraResposavelFinanceiroPorTipoDeNegocio) && (x.valor == true.ToString()) && (x.aplicacao == (int)Aplicacoes.dalvanixLocacoes)).Count > 0;

                // With this setting on, the client must be linked to the order's id_operacao; the
                // branch rule below is then not checked.
                if (isUtilizaMultiSegmento)
                {
                    bool isFilte = new ClienteAreaNegocioController().RetriveAll(x => (x.cliente == Cliente.id) && (x.areanegocio == negocio.id_operacao)).Count > 0;

                    if (!isFilte)
                    {
                        GUI.AlertMessage("O cliente escolhido não é do tipo de negócio do Pedido");
                        return;
                    }
                }
                else if (NegocioSrv.PedidoDeTransferencia(negocio) && !ClienteSrv.ClienteFilial(Cliente, negocio))
                {
                    GUI.AlertMessage("O cliente escolhido precisa ser uma filial do estabelecimento do Pedido.");
                    return;
                }

                // Runs before the client is assigned, so an overdue-client result can stop the
                // change below.
                EventClienteOnChanged(Cliente);

                if (ClienteInadimplente)
                    return;

                negocio.id_cliente = Cliente.id;
                negocio.Cliente = Cliente;

                // An empty Guid is normalised to null, the value the product click checks for a
                // missing price table.
                if (negocio.id_tabela_de_preco == null || (negocio.id_tabela_de_preco) == (Guid.Empty))
                    negocio.id_tabela_de_preco = null;

                ClienteLookup.SetCurrent(Cliente, false);

                le_cliente.EditValue = Cliente.pessoa;
                te_cliente.Text = Cliente.nomefantasia;

                // Saves before the suggestions and totals read the order.
                ForceRequestAction(YodaViewAutoSaveRule.Update);
                EventCliente_Sugere_OnChanged(Cliente);


                AtualizaTotalizadorDePedido(negocio);
            }
        }

        /// <summary>
        /// Picks the patient and saves it at once through Controller.Update; on error the message
        /// is shown and no suggestion or refresh follows.
        /// </summary>
        private void EventPacienteOnClick(object sender, EventArgs e)
        {
            PessoaFisicaEntity Paciente = new PessoaFisicaEntity();

            YodaLayoutViewDesigner.ShowBrowserModalSelect<PessoaFisicaViewBrowser>(Paciente, sender_ =>
            {
                return true;
            }, YodaViewLayoutMode.Web);

            if (Paciente.pessoafisica != Guid.Empty)
            {
                NegocioEntity negocio = GetCurrent();

                negocio.pessoafisica = Paciente.pessoafisica;
                negocio.PessoaFisica = Paciente;                

                APIResultSet rs = Controller.Update(negocio);

                if (rs.HasError())
                {
                    GUI.ErrorMessage(rs.Mensagem);
                    return;
                }
                
                EventPessoaFisica_Sugere_OnChanged(Paciente);

                Watcher.NotifyChange(YodaViewNotifyState.Current, GetCurrent());
                AtualizaTotalizadorDePedido(negocio);
            }
        }

        private void EventProjetoOnClick(object sender, EventArgs e)
        {
            ProjetoEntity Projeto = new ProjetoEntity();

            YodaLayoutViewDesigner.ShowBrowserModalSelect<ProjetoViewBrowser>(Projeto, sender_ =>
            {
                return true;
            }, YodaViewLayoutMode.Web);

            if (Projeto.projeto != Guid.Empty)
            {
                NegocioEntity negocio = GetCurrent();

                negocio.projeto_id = Projeto.projeto;
                negocio.Projeto = Projeto;

                // The address is suggested before Update so it is saved in the same call.
                SugereEndereco(negocio, TipoPersonagem.Projeto);

                APIResultSet rs = Controller.Update(negocio);

                if (rs.HasError())
                {
                    GUI.ErrorMessage(rs.Mensagem);
                    return;
                }

                Watcher.NotifyChange(YodaViewNotifyState.Current, GetCurrent());

                AtualizaTotalizadorDePedido(negocio);
            }
        }

        /// <summary>
        /// Items need a saved order (documento set), a passing valida() and a price table; each
        /// missing one stops here with a message.
        /// </summary>
        private void EventProdutoOnClick(object sender, EventArgs e)
        {
            if (GetCurrent().documento == Guid.Empty)
            {
                GUI.AlertMessage("É necessário salvar o pedido antes de adicionar os produtos");
                return;
            }
            if (!valida())
            {
                return;
            }

            CategoriaProdutoAtivoEntity cp = new CategoriaProdutoAtivoEntity();
            if (GetCurrent().id_tabela_de_preco == null)
            {
                GUI.AlertMessage("Para verificar os preços a tabela de preço deve ser preenchida");
                return;;
            }

            // Areas that inform the family add a blank offer line edited in a modal; the others
            // pick a product from the browser.
            if (GetCurrent().AreaNegocio.informa_familia)
            {
                var propostaitemofertaViewEdit = new PropostaItemOfertaViewEdit();

                PropostaItemEntity novoPropostaItem = new PropostaItemEntity();
                novoPropostaItem.object_quantidade = 1;
                novoPropostaItem.object_codigo = "";
                novoPropostaItem.object_descricao = "";
                novoPropostaItem.object_valor_desconto = 0;
                novoPropostaItem.object_valor_unitario = 0;
                // Items hang off the proposal option, not the order itself.
                novoPropostaItem.id_documento_associado = GetCurrent().Proposta.propostaopcao;
                novoPropostaItem.linha_tipo = TipoLinha.Oferta;

                propostaitemofertaViewEdit.SetCurrent<PropostaItemEntity>(novoPropostaItem);

                YodaLayoutViewDesigner.ConfigureLayoutViewEdit(propostaitemofertaViewEdit, YodaViewLayoutMode.Web, novoPropostaItem)
                    .ShowModal();

                RefreshResumo(GetCurrent());

                ItemViewDetail.Refresh();

                AtualizaTotalizadorDePedido(GetCurrent());
            }
            else
            {

                CategoriaProdutoAtivoViewBrowser browser;

                browser = new CategoriaProdutoAtivoViewBrowser();

                var estabelecimento = ConfigController().RetornaEstabelecimento(GetCurrent().id_estabelecimento, GetCurrent().estabelecimentosolicitante);

                // PARAM1 is the establishment chosen by RetornaEstabelecimento; PARAM2 the order
                // date as year-month-day text; both are quoted.
                browser.PushParameter("PARAM1", estabelecimento.ToQuotedStr());

                browser.PushParameter("PARAM2", GetCurrent().datadonegocio.ToString("yyyy-MM-dd").ToQuotedStr());

                // The value carries an OR, so products with this price table or with none are
                // listed; it depends on the alias t1 in the generated query.
                browser.PushCondition(new YodaExpConditionEquals<CategoriaProdutoAtivoEntity>("tabela_de_preco", "'" + GetCurrent().id_tabela_de_preco + "' or t1.tabela_de_preco is null "));

                TabelaDePrecoController tabelaController = new TabelaDePrecoController();

                // id_tabela_de_preco cannot be null here; the check above returns first.
                var tabelaDePrecoAtual = tabelaController.RetrieveById(GetCurrent().id_tabela_de_preco.Value);

                if (tabelaDePrecoAtual != null)
                {
                    browser.SetMensagemFiltroTabelaDePreco(String.Format("Filtrando produtos pela tabela de preço: {0} - {1}", tabelaDePrecoAtual.codigo, tabelaDePrecoAtual.descricao));
                }

                YodaLayoutViewDesigner.ShowBrowserModalSelect<CategoriaProdutoAtivoViewBrowser>(cp, sender_ =>
                {
                    return true;
                }, YodaViewLayoutMode.Web, browser);

                // A row without an offer is not a sellable product. The hint appears only when
                // some row was picked, not when the modal was closed empty.
                if ((cp.oferta == null) || (cp.oferta == Guid.Empty))
                {
                    if (!YodaExtensionEntity.KeyIsNull(cp))
                    {
                        GUI.InfoMessage("Selecione um produto analítico.");
                    }
                }
                else
                {
                    // A zero or negative balance needs confirmation; declining adds nothing.
                    if (cp.quantidade <= 0)
                        if (!GUI.QuestionMessage("Não há saldo para este produto. Gostaria de continuar mesmo assim?"))
                            return;

                    // New lines start with quantity 1, no discount and the browser row's price.
                    PropostaItemEntity pi = new PropostaItemEntity();
                    pi.object_quantidade = 1;
                    pi.object_codigo = cp.codigo;
                    pi.object_descricao = cp.descricao;
                    pi.object_valor_desconto = 0;

                    pi.object_valor_unitario = cp.valor;
                    pi.id_documento_associado = GetCurrent().Proposta.propostaopcao;
                    pi.linha_tipo = TipoLinha.Oferta;
                    pi.linha_object = cp.oferta;

                    PropostaItemOfertaController pic = new PropostaItemOfertaController();

                    APIResultSet result = pic.Insert(pi);

                    if (result.HasError())
                    {
                        GUI.ErrorMessage(result.Mensagem);
                        return;
                    }

                    RefreshResumo(GetCurrent());

                    ItemViewDetail.Refresh();

                    AtualizaTotalizadorDePedido(GetCurrent());
                }
            }
        }

        /// <summary>
        /// Shows the order total. Family mode sums by documento; otherwise a non-empty proposal
        /// option and the delivery control are required. Nothing is shown while AreaNegocio is
        /// null.
        /// </summary>
        private void AtualizaTotalizadorDePedido(NegocioEntity negocio)
        {
            if (negocio.AreaNegocio == null) return;

            if (te_Totalizador != null)
            {
                if (negocio.AreaNegocio.informa_familia)
                {
                    if (negocio != null && te_Totalizador != null)
                    {
                        YodaExtensionControl.UpdateUI(te_Totalizador,
                        () =>
                        {
                            te_Totalizador.Text = "Valor total: " + new PropostaItemFaturamentoController().RecuperaValorTotalPropostaPorFamilia(negocio.documento).ToString("F2");
                            te_Totalizador.Refresh();
                        });
                    }
                }
                else if (negocio != null && negocio.Proposta?.propostaopcao != null && te_Totalizador != null && negocio.Proposta.propostaopcao != Guid.Empty && ce_valordeentrega != null)
                {
                    YodaExtensionControl.UpdateUI(te_Totalizador,
                        () =>
                        {
                            // Freight is recalculated before the total is read.
                            AtualizaTotalFrete();

                            var totalPedido = new decimal();

                            if (ConfigController().getConfigurationBool(LocacoesConfig.UtilizaPaciente))
                            {
                                // Items plus delivery: the control's value unless it is zero, then
                                // the stored valordeentrega. Example: items 100.00, control 0,
                                // stored 15.50 give "Valor total: 115.50" ("115,50" under a
                                // comma-decimal culture).
                                totalPedido = new PropostaItemFaturamentoController().RecuperaValorTotalProposta(negocio.Proposta.propostaopcao);

                                totalPedido += ce_valordeentrega.Value == 0 ? negocio.valordeentrega : ce_valordeentrega.Value;
                            }
                            else
                            {
                                totalPedido = new PropostaItemFaturamentoController().RecuperaValorProposta(negocio.Proposta.propostaopcao);
                            }

                            te_Totalizador.Text = "Valor total: " + totalPedido.ToString("F2");

                            te_Totalizador.Refresh();
                        });

                }
            }
        }

        //Início Método ImagemComplementos

        private void EventImagemComplementoColarOnClick(object sender, EventArgs e)
        {
            ImagemComplementoEntity ic = new ImagemComplementoEntity();
            ImagemComplementoController ic_controler = new ImagemComplementoController();
            // Pasted images are always stored as PNG, whatever the clipboard held.
            MemoryStream ms = new MemoryStream();

            if (!Clipboard.ContainsImage())
            {
                GUI.ErrorMessage("O conteúdo da área de transferência não é uma imagem.");
                return;
            }

            // Runs before documento is read for the link.
            ForceRequestAction(YodaViewAutoSaveRule.Update);

            var img = Clipboard.GetImage();
            img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);

            ic.negocio_id = GetCurrent().documento;
            ic.descricao = "Imagem Colada";
            ic.dados = ms.ToArray();

            var dr = ic_controler.Insert(ic);

            if (dr.HasError())
            {
                GUI.ErrorMessage(dr.Mensagem);
            }
            else
            {
                GUI.InfoMessage("Imagem salva.");
            }

            NotifyCurrent();
        }

        private void EventImagemComplementoAdicionarOnClick(object sender, EventArgs e)
        {
            OpenFileDialog open = new OpenFileDialog();
            open.Filter = "Imagem|*.bmp;*.jpg;*.jpeg;*.png"; ;
            // Saving happens in the FileOk handler, so cancelling the dialog stores nothing.
            open.FileOk += new System.ComponentModel.CancelEventHandler(EventImagemComplementoSalvarOnClick);
            open.ShowDialog();
        }

        private void EventImagemComplementoRemoverOnClick(object sender, EventArgs e)
        {
            ImagemComplementoEntity ic = new ImagemComplementoEntity();
            ImagemComplementoController ic_controler = new ImagemComplementoController();

            ForceRequestAction(YodaViewAutoSaveRule.Update);
            ic.negocio_id = GetCurrent().documento;

            var dr = ic_controler.Delete(ic);

            if (dr.HasError())
            {
                GUI.ErrorMessage(dr.Mensagem);
            }
            else
            {
                GUI.InfoMessage("Imagem removida.");
            }
            NotifyCurrent();
        }

        private void EventImagemComplementoSalvarOnClick(object sender, EventArgs e)
        {
            ImagemComplementoEntity ic = new ImagemComplementoEntity();
            ImagemComplementoController ic_controler = new ImagemComplementoController();

            // sender is the dialog because this handler is attached to its FileOk.
            string filename = ((OpenFileDialog)sender).FileName;

            ic.negocio_id = GetCurrent().documento;
            // Only the last backslash segment is kept: "C:\imgs\peca.png" becomes "Arquivo:
            // peca.png". The full path is still what gets read below.
            ic.descricao = "Arquivo: " + filename.Split('\\')[filename.Split('\\').Length - 1];
            ic.dados = System.IO.File.ReadAllBytes(filename);


            var dr = ic_controler.Insert(ic);

            if (dr.HasError())
            {
                GUI.ErrorMessage(dr.Mensagem);
            }
            else
            {
                GUI.InfoMessage("Imagem salva.");
            }

            NotifyCurrent();
        }


        //final método ImagemComplementos


        //Início Método ArquivoProposta

        private void EventArquivoPropostaAdicionarOnClick(object sender, EventArgs e)
        {
            OpenFileDialog open = new OpenFileDialog();
            open.Filter = "Documento|*.docx;*.doc;*.pdf"; ;
            open.FileOk += new System.ComponentModel.CancelEventHandler(EventArquivoPropostaSalvarOnClick);
            open.ShowDialog();
        }

        private void EventArquivoPropostaRemoverOnClick(object sender, EventArgs e)
        {
            // Without a saved key there is no documento to delete by.
            if (GetCurrent().KeyIsNull())
            {
                GUI.AlertMessage("É preciso gravar a proposta antes de incluir o anexo.");
                return;
            }

            ArquivoPropostaEntity ap = new ArquivoPropostaEntity();
            ArquivoPropostaController ap_controler = new ArquivoPropostaController();

            ap.negocio_id = GetCurrent().documento;

            var dr = ap_controler.Delete(ap);

            if (dr.HasError())
            {
                GUI.ErrorMessage(dr.Mensagem);
            }
            else
            {
                GUI.InfoMessage("Proposta personalizada removida.");
                YodaExtensionControl.UpdateUI(te_arquivo_proposta,
                    () =>
                    {
                        te_arquivo_proposta.Text = "";
                    }); ;
            }
        }

        private void EventArquivoPropostaSalvarOnClick(object sender, EventArgs e)
        {
            ArquivoPropostaEntity a_entity;

            // The attachment is keyed by documento, so the order must be saved first.
            if (GetCurrent().KeyIsNull())
            {
                GUI.AlertMessage("É preciso gravar a proposta antes de incluir o anexo.");
                return;
            }
            else
            {
                a_entity = new ArquivoPropostaEntity();
            }

            ArquivoPropostaController a_controler = new ArquivoPropostaController();
            string filename = ((OpenFileDialog)sender).FileName;

            a_entity.negocio_id = GetCurrent().documento;
            // Same last-segment rule as the image description, without the prefix.
            a_entity.nome_arquivo = filename.Split('\\')[filename.Split('\\').Length - 1];
            a_entity.dados = System.IO.File.ReadAllBytes(filename);

            var dr = a_controler.Insert(a_entity);

            if (dr.HasError())
            {
                GUI.ErrorMessage(dr.Mensagem);
            }
            else
            {
                GUI.InfoMessage("Proposta personalizada salva.");
                // The field shows the name only after a successful insert.
                YodaExtensionControl.UpdateUI(te_arquivo_proposta,
                    () =>
                    {
                        te_arquivo_proposta.Text = a_entity.nome_arquivo;
                    }); ;
            }
        }
        //Fim Método ArquivoProposta
    }
}
