/*
 * Manages service orders (OS) for the desktop client. Simple operations build an API request from
 * the entity and send it through a new APIController, while other methods query PostgreSQL
 * directly through the shared DataBaseConnSingleton connection. The creation flows load an order
 * (NegocioEntity) and fill a new OS, either with PreencheOS or with Entrega_Extra's own setup.
 * They then pick a type with PreencheTipoOrdemServico, insert the OS, add its items through the
 * API, delete the OS when an item fails, and open OrdemServicoViewEdit.
 * BaixarEntregaAutomaticamente chains GetOsByContrato, ConfirmarTodosOsItens,
 * AtribuirAtivoAoItemOrdemServico and Close. The query methods return flags, comma lists or entity
 * lists for the screens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Participante;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Feature.PessoaFisica;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.source.OrdemServico.exceptions;
using System.Linq.Expressions;
using Dalnovio.Feature.Viagem;
using Dalnovio.Feature.OrdemExpedicao;
using Dalnovio.Feature.Produto;
using Npgsql;

namespace Dalnovio.Feature.OrdemServico
{
    /// <summary>
    /// RetriveByID and RetriveAll come from YodaController. RetriveByID is overridden below to
    /// attach the address, so every call to it on this controller, including the one in
    /// GetCategoria, returns the OS with Endereco loaded when an address row exists.
    /// </summary>
    public class OrdemServicoController : YodaController<OrdemServicoEntity>
    {
        /// <summary>
        /// Insere OS
        /// </summary>
        /// <param name="a_entity"></param>
        /// <returns></returns>
        public APIResultSet Insert(OrdemServicoEntity a_entity)
        {
            // Each API wrapper creates its own APIController inside a using block, so the
            // controller is disposed after the call even if ExecuteAPI throws. The APIResultSet is
            // returned as received, and callers decide what to do with it through HasError.
            using (APIController _Controller = new APIController())
            {
                // The OS id is not generated here. Entrega_Extra and PreencheOS assign
                // Guid.NewGuid before calling Insert, so the same id can be used afterwards for
                // the item requests and for Delete.
                return _Controller.ExecuteAPI(a_entity.ParserToOrdemServicoNovoAPI());
            }
        }

        /// <summary>
        /// Atualiza OS
        /// </summary>
        /// <param name="a_entity"></param>
        /// <returns></returns>
        public APIResultSet Update(OrdemServicoEntity a_entity)
        {
            using (APIController _Controller = new APIController())
            {
                // Sends the current state of the whole entity as an alter request. Close relies on
                // this to store unsaved edits before closing.
                return _Controller.ExecuteAPI(a_entity.ParserToOrdemServicoAlterarAPI());
            }
        }

        /// <summary>
        /// Substitui o endereço da OS nas oss e nos titulos.
        /// </summary>
        /// <param name="a_entity"></param>
        /// <returns></returns>
        public APIResultSet ReplicarEnderecoNoPedido(OrdemServicoEntity a_entity)
        {
            // The address is copied to the order, so an OS without an order is refused before
            // calling the API.
            if (a_entity.negocio_id == null || a_entity.negocio_id == Guid.Empty)
            {
                // This error result is built locally, so the API is never called for an OS without
                // an order. Only Codigo and Mensagem are filled.
                return new APIResultSet
                {
                    Codigo = "ERRO",
                    Mensagem = "OS sem pedido vinculado para replicar o endereço."
                };
            }

            // Only the delivery address is sent. The billing address goes as an empty EnderecoAPI,
            // and ignorar_bloqueio_os is set to true. a_entity.Endereco must be loaded, for
            // example by RetriveByID, because ParserToEnderecoAPI is called on it directly.
            // Because of the check above, the ?? fallback to Guid.Empty is never reached.
            var api = new Dalnovio.Feature.Negocio.NegocioAtualizarEnderecoAPI()
            {
                documento = a_entity.negocio_id ?? Guid.Empty,
                enderecoentrega = a_entity.Endereco.ParserToEnderecoAPI(),
                enderecocobranca = new EnderecoAPI(),
                ignorar_bloqueio_os = true,
            };

            using (APIController _Controller = new APIController())
            {
                return _Controller.ExecuteAPI(api);
            }
        }

        /// <summary>
        /// Exclui OS
        /// </summary>
        /// <param name="a_entity"></param>
        /// <returns></returns>
        public APIResultSet Delete(OrdemServicoEntity a_entity)
        {
            using (APIController _Controller = new APIController())
            {
                // The creation flows call this to remove an OS that was inserted but whose items
                // could not be added.
                return _Controller.ExecuteAPI(a_entity.ParserToOrdemServicoExcluirAPI());
            }
        }

        /// <summary>
        /// Gera OS de RA
        /// </summary>
        /// <param name="a_entity"></param>
        /// <returns></returns>
        public APIResultSet GeraOsRaPorFamilia(OrdemServicoEntity a_entity)
        {
            using (APIController _Controller = new APIController())
            {
                // The request is built by ParserToOrdemServicoRaAPI from the entity as it stands.
                // The API result is returned unchanged.
                return _Controller.ExecuteAPI(a_entity.ParserToOrdemServicoRaAPI());
            }
        }


        /// <summary>
        /// Fecha OS
        /// </summary>
        /// <param name="a_entity"></param>
        /// <returns></returns>
        public APIResultSet Close(OrdemServicoEntity a_entity, DevolucoesAntecipadasEntity a_devolucao = null)
        {
            // Pending edits are saved first; if saving fails, the close is not sent and the update
            // error is returned.
            var _result = this.Update(a_entity);
            if (_result.HasError()) return _result;
            using (APIController _Controller = new APIController())
            {
                // a_devolucao defaults to null and is only handed to ParserToOrdemServicoCloseAPI.
                // BaixarEntregaAutomaticamente calls Close without it.
                return _Controller.ExecuteAPI(a_entity.ParserToOrdemServicoCloseAPI(a_devolucao));
            }
        }


        /// <summary>
        /// cte is the id of the ns.df_docfis row and os is the OS id. Both are inserted into the
        /// SQL text through ToQuotedStr.
        /// </summary>
        public void SalvarCTe(string cte, Guid os)
        {
            // Both updates run in one OpenSQL call, in this order. The second one reads
            // d.contrato, which the first has just written, so swapping them would copy the
            // document's previous contract code into the titles. Titles that already hold a
            // non-empty contratos value keep it.
            try
            {
                // Links the fiscal document to the OS and takes the contract from the OS, or from
                // its order when the OS has none.
                SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().OpenSQL(@"
                    update ns.df_docfis
                    set id_documento_vinculado = " + os.ToQuotedStr() + @",
                        contrato = (
                            select coalesce(os_.contrato_id, neg.id_contrato)
                            from servicos.ordensservicos os_
                            left join crm.negocios neg on neg.documento = os_.negocio_id
                            where os_.ordemservico = " + os.ToQuotedStr() + @"
                        )
                    where id = " + cte.ToQuotedStr() + @";

                    update financas.titulos t
                    set contratos = c.codigo
                    from ns.df_docfis d
                    join financas.contratos c on c.contrato = d.contrato
                    where d.id = " + cte.ToQuotedStr() + @"
                      and t.id_docfis = d.id
                      and coalesce(t.contratos, '') = ''");
            }
            catch (Exception ex)
            {
                // Errors are shown in an alert and not rethrown. The method returns nothing, so
                // the caller cannot see whether the link was stored.
                GUI.AlertMessage(ex.Message);
            }
        }

        /// <summary>
        /// expedicao_item is matched against the ra_item column of
        /// servicos.vw_painelexpedicao_triagem. The subquery is compared with =, so it must yield
        /// at most one row; PostgreSQL raises an error on more. When it yields none, the comparison
        /// is null and no OS item is updated.
        /// </summary>
        public void ConcluirRecepcao(Guid expedicao_item)
        {
            try
            {
                // The RA item is mapped to its asset through the triage view, and that asset's OS
                // items are marked received (Sim).
                SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().OpenSQL(String.Format(@"
                    update servicos.ordensservicosobjetosservicos 
                    set situacao_entregaretirada = {0}
                    where objetoservicobase_id = 
                    (
                        select objetoservicobase FROM servicos.vw_painelexpedicao_triagem where ra_item = {1}
                    )", (int)SituacaoViagemAtivoBase.Sim, expedicao_item.ToQuotedStr()));
            }
            catch (Exception ex)
            {
                // Errors are shown in an alert and swallowed, the same as in SalvarCTe.
                GUI.AlertMessage(ex.Message);
            }
        }



        public bool TodosOsItensRecebidos(Guid os)
        {
            bool todosItensRecebidos = false;
            try
            {
                // The connection is taken from the singleton's GetDBConnection, opened here and
                // disposed by the using block when the method leaves it.
                using (Npgsql.NpgsqlConnection conn = (Npgsql.NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection())
                {
                    Npgsql.NpgsqlCommand command = new Npgsql.NpgsqlCommand();
                    conn.Open();
                    // Items whose situacao_entregaretirada is null are not counted, because <>
                    // with null is not true in SQL. They therefore do not stop the result from
                    // being true.
                    command = new Npgsql.NpgsqlCommand(String.Format(@"
	                    select count(*)
	                    from servicos.ordensservicosobjetosservicos  osos
	                    where osos.ordemservico_id = {0}
	                    and situacao_entregaretirada <> {1}
                       ", os.ToQuotedStr(), (int)SituacaoViagemAtivoBase.Sim), conn);

                    using (Npgsql.NpgsqlDataReader myreader = command.ExecuteReader())
                    {
                        while (myreader.Read())
                        {
                            // A count of zero means no item is in a state other than Sim. This is
                            // also true when the OS has no items. On an error, the method returns
                            // false.
                            todosItensRecebidos = myreader.GetInt32(0) == 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GUI.AlertMessage(ex.Message);
            }
            return todosItensRecebidos;
        }

        /// <summary>
        /// Each call uses up a number. ns.series.proximo advances by one even if the caller later
        /// discards the value. For example, if proximo is 41, the row becomes 42 and "42" is
        /// returned.
        /// </summary>
        public string RecuperarProximoNumeroDoDocumentoDaSerie(Guid serie)
        {
            string numero = "";
            try
            {
                using (Npgsql.NpgsqlConnection conn = (Npgsql.NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection())
                {
                    Npgsql.NpgsqlCommand command = new Npgsql.NpgsqlCommand();
                    conn.Open();
                    // The increment and the read happen in one statement, so the value returned is
                    // the number after the increment. If the series is not found or the query
                    // fails, the result is "".
                    command = new Npgsql.NpgsqlCommand(@"update ns.series set proximo = proximo + 1 where serie = " + serie.ToQuotedStr() + @" returning proximo::text", conn);

                    using (Npgsql.NpgsqlDataReader myreader = command.ExecuteReader())
                    {
                        while (myreader.Read())
                        {
                            // GetString works because RETURNING casts proximo to text. When no
                            // series row matches, the loop never runs and numero stays "".
                            numero = myreader.GetString(0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GUI.AlertMessage(ex.Message);
            }
            return numero;
        }

        /// <summary>
        /// The OS must be linked to an order whose operation has a business type configuration.
        /// Both lookup results are dereferenced directly, so a missing order or configuration
        /// throws out of this method.
        /// </summary>
        public bool PossuiNFeGerada(OrdemServicoEntity a_entity)
        {
            var t_Negocio = new NegocioController().RetriveOne(x => x.documento == a_entity.negocio_id);
            var configuracaoPedido = new AreaNegocioController().RetriveOne(x => x.proposta_operacao == t_Negocio.id_operacao);

            // When the order's business type does not issue NFe, the user is told and the method
            // returns false.
            if (configuracaoPedido.crianota == false)
            {
                GUI.AlertMessage("Configuração para emissão de NFe não habilitada no tipo de negócio.");
                return false;
            }
            bool retorno = false;

            // A single connection serves both queries below. It is opened once, and the reader is
            // closed before the second command runs, because an Npgsql connection allows only one
            // open reader at a time.
            Npgsql.NpgsqlConnection conn = (Npgsql.NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            Npgsql.NpgsqlCommand command = new Npgsql.NpgsqlCommand();
            Npgsql.NpgsqlDataReader reader = null;
            // The OS id is quoted once here and reused in both SQL strings.
            string strOS = a_entity.ordemservico.ToString().ToQuotedStr();

            conn.Open();

            // A row is kept when any df_linhas line has the OS item as its idorigemlinha. The
            // sinal IN (0, 1) filter sits in the condition of a left join, so it does not remove
            // rows; it only decides which note is joined.
            string sql = @"select distinct 
                        	osos.ordemservicoobjetoservico, 
                        	p.codigo, 
                        	p.especificacao,	
                            COALESCE(obs.numero_serie, '') as equipamento,
                        	df_linha_original.id_docfis as sinal
                        from servicos.ordensservicosobjetosservicos osos  
                        join estoque.produtos p                     on (p.produto = osos.produto_id)  
                        left join ns.df_linhas df_linha_original 	on (df_linha_original.idorigemlinha = osos.ordemservicoobjetoservico )  					  
                        left join ns.df_docfis nota_sinal_original  on (nota_sinal_original.id = df_linha_original.id_docfis and nota_sinal_original.sinal IN (0, 1))  
					    left join estoque.ra_itens ri 		        on ( ri.ordemservicoobjetoservico = osos.ordemservicoobjetoservico )
					    left join servicos.objetosservicosbase obs  on ( obs.objetoservicobase = COALESCE(osos.objetoservicobase_id, ri.objetoservicobase) )
                        where df_linha_original.df_linha is not null
                        and osos.ordemservico_id = " + strOS;

            command = new Npgsql.NpgsqlCommand(sql, conn);
            reader = command.ExecuteReader();

            // Any row means at least one OS item has a fiscal note line. The columns are not read;
            // only the presence of a row is checked.
            retorno = reader.HasRows;
            reader.Close();

            // Verificar se existe NFEs geradas, caso contrário, validar de forma alternativa
            if (!retorno)
            {
                // The fallback counts notes linked to the OS through
                // servicos.ordensservicos_docfis, and only notes with sinal 0 or 1 are counted.
                string sqlNFES = @"
                    SELECT COUNT(*) 
                    FROM servicos.ordensservicos_docfis osdoc
                    JOIN ns.df_docfis nota ON nota.id = osdoc.docfis_id
                    WHERE osdoc.ordemservico_id = " + strOS + @"
                    AND nota.sinal IN (0, 1)";

                command = new Npgsql.NpgsqlCommand(sqlNFES, conn);
                // COUNT(*) returns bigint in PostgreSQL, which Npgsql reads as long, hence this
                // cast.
                var qtdNFEs = (long)command.ExecuteScalar();
                retorno = qtdNFEs > 0;
            }

            // The connection is closed only on this path. Query exceptions leave the method before
            // this line.
            conn.Close();

            return retorno;
        }


        /// <summary>
        /// faz o filtro dos objetos de serviço para emitir a danfe dos mesmos e passa o retorno para uma variavel de consulta para retornar para o métedo uitilizado no viagem.
        /// </summary>
        /// <param name="a_entity"></param>
        /// <param name="a_invertido"></param>
        /// <returns></returns>
        public string GeraDANFE(OrdemServicoEntity a_entity, bool a_invertido = false, bool apenas_retornar_osos = false)
        {
            //FIXED: #107403 -> foi feita uma consulta nos negócios de acordo com o id do negócio
            var t_Negocio = new NegocioController().RetriveOne(x => x.documento == a_entity.negocio_id);
            // The order is looked up by a_entity.negocio_id and its business type by the order's
            // id_operacao, the same way as in PossuiNFeGerada. Neither lookup result is checked
            // for null.
            var configuracaoNegocio = new AreaNegocioController().RetriveOne(x => x.proposta_operacao == t_Negocio.id_operacao);

            // Same NFe check as PossuiNFeGerada; an empty string means nothing was selected.
            if (configuracaoNegocio.crianota == false)
            {
                GUI.AlertMessage("Configuração para emissão de NFe não habilitada no tipo de negócio.");
                return "";
            }

            YodaLayoutView View = new YodaLayoutView();
            try
            {
                // a_invertido and apenas_retornar_osos are passed straight to the selection form.
                // CallForm shows it, and osos is read once CallForm returns.
                SelecaoEmissaoDanfe SelecaoItensDanfe = new SelecaoEmissaoDanfe(a_entity, a_invertido, apenas_retornar_osos);
                SelecaoItensDanfe.CallForm();

                // osos holds the items picked in the selection form; it is returned as the caller
                // receives it.
                return SelecaoItensDanfe.osos;
            }
            catch (EquipamentoNaoVinculadoException)
            {

            }
            catch (Exception ex)
            {
                GUI.AlertMessage(ex.Message);
            }

            // Reached only when the form throws. EquipamentoNaoVinculadoException is ignored
            // without a message, and other exceptions are shown in an alert. Both cases return an
            // empty string, the same value as the NFe configuration check.
            return "";
        }


        public void AssociarNFeRetirada(OrdemServicoEntity a_entity)
        {
            try
            {
                // The form receives the OS entity and does its own work. Any exception it throws
                // is turned into an alert, and nothing is returned.
                AssociarNFeRetiradaForm AssociarNFeRetirada = new AssociarNFeRetiradaForm(a_entity);
                AssociarNFeRetirada.CallForm();
            }
            catch (Exception ex)
            {
                GUI.AlertMessage(ex.Message);
            }
        }


        public APIResultSet FaturarFreteComRPS(OrdemServicoEntity a_entity)
        {
            using (APIController api_controller = new APIController())
            {
                // ParserToOrdemServicoFaturarFreteComRPSAPI builds the request from the entity,
                // and the API result is returned unchanged.
                var api = a_entity.ParserToOrdemServicoFaturarFreteComRPSAPI();

                return api_controller.ExecuteAPI(api);
            }
        }

        public APIResultSet Reagendar(OrdemServicoEntity a_entity)
        {
            using (APIController _Controller = new APIController())
            {
                // Rescheduling is done entirely by the API request built from the entity.
                return _Controller.ExecuteAPI(a_entity.ParserToOrdemServicoReagendarAPI());
            }
        }


        public APIResultSet GerarFatura(OrdemServicoEntity a_entity)
        {
            using (APIController _Controller = new APIController())
            {
                // The invoice request comes from ParserToOrdemServicoFaturaFreteAPI, and its
                // result is returned unchanged.
                return _Controller.ExecuteAPI(a_entity.ParserToOrdemServicoFaturaFreteAPI());
            }
        }

        public override OrdemServicoEntity RetriveByID(OrdemServicoEntity a_entity)
        {
            // base.RetriveByID may return null. That null is passed back unchanged before any
            // address lookup is made.
            a_entity = base.RetriveByID(a_entity);

            if (a_entity == null)
            {
                return a_entity;
            }

            YodaRepository<EnderecoEntity> t_EnderecoRepository = new YodaRepository<EnderecoEntity>();

            // Addresses are stored in their own table keyed by id_ordemservico, so they are loaded
            // here with a separate repository. When no row exists, Endereco keeps whatever the
            // base load set.
            List<EnderecoEntity> t_Enderecos = t_EnderecoRepository.RetriveAll(x => x.id_ordemservico == a_entity.ordemservico);

            // An OS may have several address rows; only the first is attached.
            if (t_Enderecos != null && t_Enderecos.Count > 0)
            {
                a_entity.Endereco = t_Enderecos[0];
            }

            return a_entity;
        }



        /// <summary>
        /// Shows a small modal form with one checkbox and a Confirmar button. The out value is the
        /// checkbox state even when the form is closed without confirming; only the return value
        /// tells whether the user confirmed.
        /// </summary>
        private bool EhVirtual(out bool ehVirtual)
        {
            TableLayoutControlDesigner LayoutDesigner = new TableLayoutControlDesigner(1, true);
            YodaLayoutView View = new YodaLayoutView();

            bool confirma = false;
            CheckEdit checAtivo = LayoutControlComponentDesigner.CheckEdit().Create("");

            SimpleButton btnConfirmar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Confirmar",(sender, e) =>
            {
                // Only this button sets confirma; closing the form any other way leaves it false.
                confirma = true;
                View.MainForm.Close();
            });

            // Builds one row that holds the checkbox, captioned "OS Virtual?", and the button,
            // with an empty caption.
            LayoutDesigner
            .GetRow()
                .NewItem(checAtivo, 1, 5, 1, false)
                    .SetItemText("OS Virtual?",true,false)
                .BackToRow()
                .NewItem(btnConfirmar, 10, 3, 1, false)
                    .SetItemText(string.Empty,false,false)
                .BackToRow()
            .BackToLayoutControl()
                .Build();

            View.MainForm.Controls.Add(LayoutDesigner.Layout);

            View.MainForm.ShowIcon = false;

            View.MainForm.Text = "Nova Entrega";
            View.MainForm.Width = 600;
            View.MainForm.Height = 100;
            View.MainForm.ShowInTaskbar = false;

            // ShowModal blocks until the form closes, so checAtivo.Checked and confirma are read
            // only after the user's choice.
            View.ShowModal();
            ehVirtual = checAtivo.Checked;
            return confirma;
        }

        
        public void ImprimirEtiqueta(Guid a_ordemservico)
        {
            Guid os = a_ordemservico;
            // The volumes are already ordered by number, so the label list below keeps that order.
            List<VolumeEntity> t_volumes = RetornaListaVolumes(os);

            // Printing stops with a message when the OS has no volumes in the open or embarked RA
            // items.
            if (t_volumes == null || t_volumes.Count() == 0)
            {
                Dalnovio.Common.Utils.GUI.AlertMessage("Não existem volumes atrelados a esta O.S");
                return;
            }

            string volumes = string.Empty;

            // The last element marks where the comma separator stops, so the string has no
            // trailing comma.
            var ultimo_volume = t_volumes.Last();

            // Builds the volume numbers as a comma list, e.g. 3, 7 and 9 become "3,7,9".
            foreach (var i in t_volumes)
            {
                volumes += i.numero.ToString();
                if (!i.Equals(ultimo_volume))
                {
                    volumes += ",";
                }
            }

            // The whole comma list is sent as one string to the expedition controller, which
            // prints the labels.
            new Dalnovio.Feature.OrdemExpedicao.FinalizarSeparacaoController().ImprimirEtiqueta(volumes);
        }

        public APIResultSet DesfazerBaixa(OrdemServicoEntity a_entity)
        {
            using (APIController _Controller = new APIController())
            {
                // The undo request is built by ParserToOrdemServicoDesfazBaixaAPI, and its result
                // is returned unchanged.
                return _Controller.ExecuteAPI(a_entity.ParserToOrdemServicoDesfazBaixaAPI());
            }
        }



        /// <summary>
        /// Creates a delivery OS for the order pedido and returns its id. It returns null when the
        /// user cancels the virtual prompt, the type lookup fails, an API call fails, or the OS is
        /// discarded in the edit screen.
        /// </summary>
        public Guid? Entrega_Extra(Guid pedido, List<ItemContratoEntity> itens_contratos = null)
        {
            // In batch mode the prompt is skipped, so ehVirtual stays false and the OS is never
            // virtual.
            bool ehVirtual = false;
            // A non-null item list means batch creation. No virtual prompt is shown, and the OS
            // origin is Automatica instead of Manual.
            bool lote = itens_contratos != null;

            if (!lote)
            {
                // Closing the prompt without pressing Confirmar cancels the creation and returns
                // null.
                if (EhVirtual(out ehVirtual) == false)
                {
                    return null;
                }
            }

            TabelaPrecoDeEntregaItemController t_TabelaPrecoController = new TabelaPrecoDeEntregaItemController();
            var Pedido = new NegocioEntity() { documento = pedido };
            // The loaded order must carry Cliente, Estabelecimento, AreaNegocio and either
            // PessoaFisica or Proposta, because they are dereferenced below without checks.
            Pedido = new NegocioController().RetriveByID(Pedido);

            AreaNegocioController t_AreaNegocioController = new AreaNegocioController();
            AreaNegocioEntity t_AreaNegocio = new AreaNegocioEntity() { proposta_operacao = Pedido.AreaNegocio.proposta_operacao };
            t_AreaNegocio = t_AreaNegocioController.RetriveByID(t_AreaNegocio);



            // Unlike PreencheOS, this setup also fills os_virtual and contrato from the order, and
            // it sets origem from the batch flag.
            OrdemServicoEntity OS = new OrdemServicoEntity();
            OS.ordemservico = Guid.NewGuid();
            OS.os_virtual = ehVirtual;
            OS.negocio_id = Pedido.documento;
            OS.contrato = Pedido.id_contrato;
            OS.cliente_id = Pedido.Cliente.id;
            OS.Cliente = new ClienteSimpleEntity();
            OS.Cliente.cnpj = Pedido.Cliente.Documento;
            OS.Cliente.email = Pedido.Cliente.email;
            OS.Cliente.id = Pedido.Cliente.id;
            OS.Cliente.nome = Pedido.Cliente.nome;
            OS.Cliente.nomefantasia = Pedido.Cliente.nomefantasia;
            OS.Cliente.pessoa = Pedido.Cliente.pessoa;
            OS.Cliente.tiponegocio = Pedido.Cliente.tiponegocio;
            OS.Estabelecimento = Pedido.Estabelecimento.LeanEntity;
            OS.estabelecimento_id = Pedido.id_estabelecimento;
            OS.pessoafisica = Pedido.pessoafisica;
            OS.Paciente = Pedido.PessoaFisica;
            OS.origem = lote == false ? OrigemOrdemServico.Manual : OrigemOrdemServico.Automatica;
            // The category is looked up by the Entrega type. Its os_categoria is read on the next
            // line, so an Entrega category row must exist.
            OS.OrdemServicoCategoria = new YodaRepository<OrdemServicoCategoriaEntity>().RetriveOne(x => x.tipo == OrdemServicoCategoria.Entrega);
            OS.os_categoria = OS.OrdemServicoCategoria.os_categoria;
            // DateTime.Today holds only the date; its time part is midnight.
            OS.data_criacao = DateTime.Today;
            OS.TipoOrdemServico = new YodaRepository<Dalnovio.Feature.OperacaoOrdemServico.TipoOrdemServicoEntity>().RetriveOne(x => x.descricao == "PADRAO");
            PreencheEnderecoOS(Pedido, OS);


            // With per-product freight, each contract item gets its own freight, per unit or summed as the
            // order's unit-freight flag says (false when unset). Otherwise one OS freight is looked up by the
            // address ZIP code (CEP).
            bool  utiliza_tabela_de_preco_por_produto = new ConfiguracoesController().UtilizaTabelaDePrecoPorProduto();

            if (utiliza_tabela_de_preco_por_produto)
            {
                if (itens_contratos != null && itens_contratos.Count > 0)
                {
                    ItemContratoController itemContratoController = new ItemContratoController();
                    itemContratoController.PreencheValorFretePedido(itens_contratos, Pedido.freteunitario ?? false);
                }
            }
            else
            {
                // When the order has no delivery price table, or holds Guid.Empty, OS.frete is
                // left as it was and no freight lookup is made.
                if (Pedido.id_tabela_preco_de_entrega != null
                    && Pedido.id_tabela_preco_de_entrega != Guid.Empty)
                {
                    // The lookup needs the address from PreencheEnderecoOS, so this must run after
                    // it.
                    OS.frete = t_TabelaPrecoController.RetornaValor(OS.Endereco.cep, Pedido.id_tabela_preco_de_entrega.Value);
                }
            }
            

            var tipoOrdemServicoEntity = PreencheTipoOrdemServico();

            if(tipoOrdemServicoEntity == null)
            {
                // The method stops here before Insert, so no OS is stored when no type exists.
                GUI.ErrorMessage("Não foi possível localizar o Tipo de Ordem de Serviço");
                return null;
            }
            else
                OS.tipoordemservico_id = tipoOrdemServicoEntity.tipoordemservico;


            // The OS row is inserted first, because each item request below refers to it through
            // ordemservico_id.
            APIResultSet _result = this.Insert(OS);

            if (_result.HasError())
            {
                GUI.ErrorMessage(_result.Mensagem);
                return null;
            }

            // Only the batch flow adds items here. A single extra delivery opens the edit screen
            // with an OS that has no items yet.
            if (lote)
            {
                foreach (ItemContratoEntity ItemContrato in itens_contratos)
                {
                    OrdemServicoObjetoServicoNovoAPI OrdemServicoObjetoServico = new OrdemServicoObjetoServicoNovoAPI();
                    // Items that came from an expedition reuse that expedition's OS item id,
                    // keeping the expedition linked to the new item.
                    if (ItemContrato.expedicao_locacao != null)
                    {
                        OrdemExpedicaoItemController itemExpedicaoController = new OrdemExpedicaoItemController();
                        // FirstOrDefault is dereferenced directly, so every expedition referenced
                        // by a contract item must have at least one expedition item.
                        OrdemExpedicaoItemEntity itemExpedicao = itemExpedicaoController.RetriveAll(x => x.ra == (Guid)ItemContrato.expedicao_locacao).FirstOrDefault();
                        OrdemServicoObjetoServico.ordemservicoobjetoservico = itemExpedicao.ordemservicoobjetoservico.ToString();
                    }
                    else
                    {
                        OrdemServicoObjetoServico.ordemservicoobjetoservico = Guid.NewGuid().ToString();
                    }
                    OrdemServicoObjetoServico.ordemservico_id = OS.ordemservico.ToString();
                    OrdemServicoObjetoServico.id_item_faturamento = ItemContrato.id_item_faturamento.ToString();
                    OrdemServicoObjetoServico.produto_id = ItemContrato.produto.ToString();
                    // New items start as NaoInformado. AtribuirAtivoAoItemOrdemServico later sets
                    // them to Sim when an asset is confirmed.
                    OrdemServicoObjetoServico.situacao_entregaretirada = SituacaoViagemAtivoBase.NaoInformado;

                    if (utiliza_tabela_de_preco_por_produto)
                    {
                        // valor_frete was filled by PreencheValorFretePedido above. Without
                        // per-product pricing, the items carry no freight of their own.
                        OrdemServicoObjetoServico.valor_frete = ItemContrato.valor_frete;
                    }

                    using (APIController _Controller = new APIController())
                    {
                        _result = _Controller.ExecuteAPI(OrdemServicoObjetoServico);
                    }

                    // The loop stops at the first failing item. Items already sent are not removed
                    // one by one; the OS deletion below handles the cleanup.
                    if (_result.HasError()) break;
                }

                // _result holds the last API result: the failing item after a break, or the
                // successful Insert result when the item list is empty.
                if (_result.HasError())
                {
                    GUI.ErrorMessage(_result.Mensagem);
                    // If an item fails, the OS just inserted is deleted and null is returned.
                    APIResultSet _deletar = this.Delete(OS);
                    return null;
                }
            }
            // ShowModalLarge blocks until the edit screen closes, and only then is
            // OrdemServicoDescartada read.
            OrdemServicoViewEdit viewEdit = new OrdemServicoViewEdit(true);
            viewEdit.ConfigureLayoutViewEdit(YodaViewLayoutMode.Web, OS)
                   .ShowModalLarge();

            // When the user discards the OS in the edit screen, the caller gets null instead of
            // the new id.
            if (viewEdit.OrdemServicoDescartada)
            {
                return null;
            }
            else
            {
                return OS.ordemservico;
            }
        }

        /// <summary>
        /// Asks the API to create an expedition order for the whole OS. The item id is sent empty,
        /// reagendado is false, origem is the integer value of the OS origin, and the user comes
        /// from the session. Returns true when the API reports no error.
        /// </summary>
        private bool GerarExpedicaoByOS(OrdemServicoEntity OS)
        {
            APIResultSet _result;
            using (APIController _Controller = new APIController())
            {
                OrdemExpedicaoNovoByOSAPI OrdemExpedicaoAPI = new OrdemExpedicaoNovoByOSAPI();
                OrdemExpedicaoAPI.documento = OS.ordemservico;
                OrdemExpedicaoAPI.origem = (int)OS.origem;
                OrdemExpedicaoAPI.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
                OrdemExpedicaoAPI.ordemservicoobjetoservico = "";
                OrdemExpedicaoAPI.reagendado = false;

                _result = _Controller.ExecuteAPI(OrdemExpedicaoAPI);
            }
            return !_result.HasError();
        }

        /// <summary>
        /// Creates a transfer OS with one item whose delivered asset and removed asset are the same
        /// asset.
        /// </summary>
        public void TransferenciaMesmoEquipamento(Guid pedido, Guid objetoservico)
        {
            var Pedido = new NegocioEntity() { documento = pedido };
            Pedido = new NegocioController().RetriveByID(Pedido);

            OrdemServicoEntity OS = new OrdemServicoEntity();
            PreencheOS(Pedido, OS, OrdemServicoCategoria.TransferenciaEntrega);

            var tipoOrdemServicoEntity = PreencheTipoOrdemServico();

            if(tipoOrdemServicoEntity == null)
            {
                GUI.ErrorMessage("Não foi possível localizar o Tipo de Ordem de Serviço");
                return ;
            }
            else
                OS.tipoordemservico_id = tipoOrdemServicoEntity.tipoordemservico;


            // AtivoController is disposable, so it is disposed right after the single lookup.
            AtivoEntity Ativo;

            using (AtivoController t_Controller = new AtivoController())
            {
                Ativo = t_Controller.RetriveOne(x => x.objetoservico == objetoservico);
            }

            // An unknown asset stops the flow before Insert, so no OS is stored.
            if (Ativo == null)
            {
                GUI.ErrorMessage("Não foi possível localizar o Ativo do item de contrato");
            }
            else
            {
                APIResultSet _result = this.Insert(OS);
                if (_result.HasError())
                {
                    GUI.ErrorMessage(_result.Mensagem);
                }
                else
                {
                    OrdemServicoObjetoServicoNovoAPI OrdemServicoObjetoServico = new OrdemServicoObjetoServicoNovoAPI();
                    // The same objetoservicobase is written to both the delivery side and the
                    // removal side of the item.
                    OrdemServicoObjetoServico.objetoservicobase_id = Ativo.objetoservicobase.ToString();
                    OrdemServicoObjetoServico.objetoservicobaseARetirar_id = Ativo.objetoservicobase.ToString();
                    OrdemServicoObjetoServico.ordemservicoobjetoservico = Guid.NewGuid().ToString();
                    OrdemServicoObjetoServico.ordemservico_id = OS.ordemservico.ToString();
                    OrdemServicoObjetoServico.produto_id = Ativo.produto.ToString();
                    OrdemServicoObjetoServico.situacao_entregaretirada = SituacaoViagemAtivoBase.NaoInformado;

                    using (APIController _Controller = new APIController())
                    {
                        _result = _Controller.ExecuteAPI(OrdemServicoObjetoServico);
                    }

                    if (_result.HasError())
                    {
                        GUI.ErrorMessage(_result.Mensagem);
                        // The OS inserted above is removed when its only item fails.
                        APIResultSet _deletar = this.Delete(OS);
                    }
                    else
                    {
                        // All of these flows save the OS and its items before opening the edit
                        // screen, and delete the OS if adding the item fails.
                        new OrdemServicoViewEdit(true?true:false)
                       .ConfigureLayoutViewEdit(YodaViewLayoutMode.Web, OS)
                       .ShowModal();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the single-asset version, the OS is inserted before the assets are looked up. A
        /// missing asset therefore deletes the stored OS and returns. The item's product comes from
        /// the contract item instead of the asset, and id_item_faturamento is also set.
        /// </summary>
        public void TransferenciaMesmoEquipamentoLote(Guid pedido, List<ItemContratoEntity> itens_contratos)
        {
            var Pedido = new NegocioEntity() { documento = pedido };
            Pedido = new NegocioController().RetriveByID(Pedido);

            OrdemServicoEntity OS = new OrdemServicoEntity();
            PreencheOS(Pedido, OS, OrdemServicoCategoria.TransferenciaEntrega);

            var tipoOrdemServicoEntity = PreencheTipoOrdemServico();

            if(tipoOrdemServicoEntity == null)
            {
                GUI.ErrorMessage("Não foi possível localizar o Tipo de Ordem de Serviço");
                return ;
            }
            else
                OS.tipoordemservico_id = tipoOrdemServicoEntity.tipoordemservico;


            APIResultSet _result = this.Insert(OS);
            if (_result.HasError())
            {
                GUI.ErrorMessage(_result.Mensagem);
            }
            else
            {
                foreach (ItemContratoEntity ItemContrato in itens_contratos)
                {
                    // Each contract item is mapped to its asset through objetoservico_id. A new
                    // AtivoController is created for each lookup and is not placed in a using
                    // block.
                    var Ativo = new AtivoController().RetriveOne(x => x.objetoservico == ItemContrato.objetoservico_id);
                    if (Ativo == null)
                    {
                        GUI.ErrorMessage("Não foi possível localizar o Ativo do item de contrato");
                        APIResultSet _excluir = this.Delete(OS);
                        return;
                    }
                    Guid objetoservicobase = Ativo.objetoservicobase;

                    OrdemServicoObjetoServicoNovoAPI OrdemServicoObjetoServico = new OrdemServicoObjetoServicoNovoAPI();
                    OrdemServicoObjetoServico.objetoservicobase_id = objetoservicobase.ToString();
                    OrdemServicoObjetoServico.ordemservicoobjetoservico = Guid.NewGuid().ToString();
                    OrdemServicoObjetoServico.objetoservicobaseARetirar_id = objetoservicobase.ToString();
                    OrdemServicoObjetoServico.ordemservico_id = OS.ordemservico.ToString();
                    OrdemServicoObjetoServico.produto_id = ItemContrato.produto.ToString();
                    OrdemServicoObjetoServico.situacao_entregaretirada = SituacaoViagemAtivoBase.NaoInformado;
                    OrdemServicoObjetoServico.id_item_faturamento = ItemContrato.id_item_faturamento.ToString();

                    using (APIController _Controller = new APIController())
                    {
                        _result = _Controller.ExecuteAPI(OrdemServicoObjetoServico);
                    }

                    if (_result.HasError()) break;
                }

                // With an empty item list, no item request is sent, _result still holds the Insert
                // result, and the edit screen opens for an OS with no items.
                if (_result.HasError())
                {
                    GUI.ErrorMessage(_result.Mensagem);
                    APIResultSet _deletar = this.Delete(OS);
                }
                else
                {
                    new OrdemServicoViewEdit(false)
                   .ConfigureLayoutViewEdit(YodaViewLayoutMode.Web, OS)
                   .ShowModal();
                }
            }
        }

        /// <summary>
        /// Creates a swap OS in batch. Each item names only the asset to remove; the asset to
        /// deliver stays empty. AtribuirAtivoAoItemOrdemServico can fill it later, because for
        /// EntregaTroca it accepts items without an asset. Unlike Troca, no open-order check is
        /// made here.
        /// </summary>
        public void TrocaEquipamentoLote(Guid pedido, List<ItemContratoEntity> itens_contratos)
        {
            var Pedido = new NegocioEntity() { documento = pedido };
            Pedido = new NegocioController().RetriveByID(Pedido);

            OrdemServicoEntity OS = new OrdemServicoEntity();
            PreencheOS(Pedido, OS, OrdemServicoCategoria.EntregaTroca);

            var tipoOrdemServicoEntity = PreencheTipoOrdemServico();

            if(tipoOrdemServicoEntity == null)
            {
                GUI.ErrorMessage("Não foi possível localizar o Tipo de Ordem de Serviço");
                return ;
            }
            else
                OS.tipoordemservico_id = tipoOrdemServicoEntity.tipoordemservico;

            APIResultSet _result = this.Insert(OS);
            if (_result.HasError())
            {
                GUI.ErrorMessage(_result.Mensagem);
            }
            else
            {
                foreach (ItemContratoEntity ItemContrato in itens_contratos)
                {
                    var Ativo = new AtivoController().RetriveOne(x => x.objetoservico == ItemContrato.objetoservico_id);
                    if (Ativo == null)
                    {
                        GUI.ErrorMessage("Não foi possível localizar o Ativo do item de contrato");
                        APIResultSet _excluir = this.Delete(OS);
                        return;
                    }
                    OrdemServicoObjetoServicoNovoAPI OrdemServicoObjetoServico = new OrdemServicoObjetoServicoNovoAPI();
                    OrdemServicoObjetoServico.objetoservicobaseARetirar_id = Ativo.objetoservicobase.ToString();
                    OrdemServicoObjetoServico.ordemservicoobjetoservico = Guid.NewGuid().ToString();
                    OrdemServicoObjetoServico.ordemservico_id = OS.ordemservico.ToString();
                    // The item's product is the product of the asset being removed, not the
                    // contract item's product.
                    OrdemServicoObjetoServico.produto_id = Ativo.produto.ToString();
                    OrdemServicoObjetoServico.situacao_entregaretirada = SituacaoViagemAtivoBase.NaoInformado;


                    using (APIController _Controller = new APIController())
                    {
                        _result = _Controller.ExecuteAPI(OrdemServicoObjetoServico);
                    }

                    if (_result.HasError()) break;
                }

                if (_result.HasError())
                {
                    GUI.ErrorMessage(_result.Mensagem);
                    APIResultSet _deletar = this.Delete(OS);
                }
                else
                {
                    new OrdemServicoViewEdit(false)
                   .ConfigureLayoutViewEdit(YodaViewLayoutMode.Web, OS)
                   .ShowModal();
                }
            }
        }

        /// <summary>
        /// Creates a transfer OS with one item that only names the asset to deliver. No asset to
        /// remove is set, unlike TransferenciaMesmoEquipamento.
        /// </summary>
        public void TransferenciaEquipamentoDiferente(Guid pedido, Guid objetoservico)
        {
            var Pedido = new NegocioEntity() { documento = pedido };
            Pedido = new NegocioController().RetriveByID(Pedido);

            OrdemServicoEntity OS = new OrdemServicoEntity();
            PreencheOS(Pedido, OS, OrdemServicoCategoria.TransferenciaEntrega);

            var tipoOrdemServicoEntity = PreencheTipoOrdemServico();

            if(tipoOrdemServicoEntity == null)
            {
                GUI.ErrorMessage("Não foi possível localizar o Tipo de Ordem de Serviço");
                return ;
            }
            else
                OS.tipoordemservico_id = tipoOrdemServicoEntity.tipoordemservico;


            AtivoEntity Ativo;

            using (AtivoController t_Controller = new AtivoController())
            {
                Ativo = t_Controller.RetriveOne(x => x.objetoservico == objetoservico);
            }

            if (Ativo == null)
            {
                GUI.ErrorMessage("Não foi possível localizar o Ativo do item de contrato");
            }
            else
            {
                APIResultSet _result = this.Insert(OS);
                if (_result.HasError())
                {
                    GUI.ErrorMessage(_result.Mensagem);
                }
                else
                {
                    OrdemServicoObjetoServicoNovoAPI OrdemServicoObjetoServico = new OrdemServicoObjetoServicoNovoAPI();
                    OrdemServicoObjetoServico.objetoservicobase_id = Ativo.objetoservicobase.ToString();
                    OrdemServicoObjetoServico.ordemservicoobjetoservico = Guid.NewGuid().ToString();
                    OrdemServicoObjetoServico.ordemservico_id = OS.ordemservico.ToString();
                    OrdemServicoObjetoServico.produto_id = Ativo.produto.ToString();
                    OrdemServicoObjetoServico.situacao_entregaretirada = SituacaoViagemAtivoBase.NaoInformado;

                    using (APIController _Controller = new APIController())
                    {
                        _result = _Controller.ExecuteAPI(OrdemServicoObjetoServico);
                    }

                    if (_result.HasError())
                    {
                        GUI.ErrorMessage(_result.Mensagem);
                        APIResultSet _deletar = this.Delete(OS);
                    }
                    else
                    {
                        new OrdemServicoViewEdit(true)
                       .ConfigureLayoutViewEdit(YodaViewLayoutMode.Web, OS)
                       .ShowModal();
                    }
                }
            }
        }

        /// <summary>
        /// Creates a maintenance OS for one asset of the order. The asset is found by
        /// objetoservico, and an open preliminary OS holding that asset blocks creation.
        /// </summary>
        public void Manutencao(Guid pedido, Guid? objetoservico, Guid? a_produto = null)
        {
            var Pedido = new NegocioEntity() { documento = pedido };
            Pedido = new NegocioController().RetriveByID(Pedido);

            OrdemServicoEntity OS = new OrdemServicoEntity();
            // The Manutencao category copies the order's address through PreencheEnderecoOS,
            // unlike transfers.
            PreencheOS(Pedido, OS, OrdemServicoCategoria.Manutencao);

            var tipoOrdemServicoEntity = PreencheTipoOrdemServico();

            if(tipoOrdemServicoEntity == null)
            {
                GUI.ErrorMessage("Não foi possível localizar o Tipo de Ordem de Serviço");
                return ;
            }
            else
                OS.tipoordemservico_id = tipoOrdemServicoEntity.tipoordemservico;


            AtivoEntity Ativo;

            using (AtivoController t_Controller = new AtivoController())
            {
                Ativo = t_Controller.RetriveOne(x => x.objetoservico == objetoservico);
            }

            if (Ativo == null)
            {
                GUI.ErrorMessage("Não foi possível localizar o Ativo do item de contrato");
            }
            else
            {
                // Any preliminary OS that holds this asset blocks a new one, whether the asset is
                // to be delivered or removed there.
                string ordemServicoAbertoComMesmoEquipamento = ExistsOrdemServicoAbertoComEsteEquipamento(Ativo.objetoservicobase);
                if (ordemServicoAbertoComMesmoEquipamento != string.Empty)
                {
                    GUI.AlertMessage("Existem Ordens de Serviço em aberto com este equipamento: " + ordemServicoAbertoComMesmoEquipamento + ". Favor, encerre-as primeiro.");
                    return; //Implementei dessa forma, para parar a execução, por já haver uma regra de negócio estruturada
                }

                // By this point the asset was found and is not in any preliminary OS, so the OS is
                // inserted.
                APIResultSet _result = this.Insert(OS);
                if (_result.HasError())
                {
                    GUI.ErrorMessage(_result.Mensagem);
                }
                else
                {
                    OrdemServicoObjetoServicoNovoAPI OrdemServicoObjetoServico = new OrdemServicoObjetoServicoNovoAPI();
                    OrdemServicoObjetoServico.ordemservicoobjetoservico = Guid.NewGuid().ToString();
                    OrdemServicoObjetoServico.ordemservico_id = OS.ordemservico.ToString();
                    OrdemServicoObjetoServico.situacao_entregaretirada = SituacaoViagemAtivoBase.NaoInformado;
                    // The item carries only the asset to deliver, with its product; no asset to
                    // remove is set.
                    OrdemServicoObjetoServico.objetoservicobase_id = Ativo.objetoservicobase.ToString();
                    OrdemServicoObjetoServico.produto_id = Ativo.produto.ToString();

                    using (APIController _Controller = new APIController())
                    {
                        _result = _Controller.ExecuteAPI(OrdemServicoObjetoServico);
                    }

                    if (_result.HasError())
                    {
                        GUI.ErrorMessage(_result.Mensagem);
                        APIResultSet _deletar = this.Delete(OS);
                    }
                    else
                    {
                        new OrdemServicoViewEdit(true?true:false)
                       .ConfigureLayoutViewEdit(YodaViewLayoutMode.Web, OS)
                       .ShowModal();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the repository has no type at all. Every caller then shows an error
        /// and stops before Insert.
        /// </summary>
        private static OperacaoOrdemServico.TipoOrdemServicoEntity PreencheTipoOrdemServico()
        {
            var RepositoryTipo = new YodaRepository<OperacaoOrdemServico.TipoOrdemServicoEntity>();
            // Takes the first type type found, whatever its description, and overwrites the
            // tipoordemservico_id of the PADRAO type read in PreencheOS.
            var ret = RepositoryTipo.RetriveAll().FirstOrDefault();
            RepositoryTipo.Dispose();
            return ret;
        }


        //FIXED - Tivemos que tomar essa decisão, pois em um dos clientes, a alteração de equipamento da Ord. de Serviço de Manutenção, a regra virou Caso Específico, assim, não poderíamos usar a estrutura já definida, portanto, essa primeira regra que é a comum, fica aqui 
        public string ExistsOrdemServicoAbertoComEsteEquipamento(Guid a_objetoservico)
        {
            // Returns an empty string when no preliminary OS uses the asset. Callers compare the
            // result with string.Empty to decide.
            string _numeros = string.Empty;


            Npgsql.NpgsqlConnection conn = (Npgsql.NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            try
            {
                conn.Open();

                // situacao is compared with the integer value of Preliminar. There is no DISTINCT,
                // so an OS appears once for each of its items that matches, and its number can
                // repeat in the list.
                string strSQL = " SELECT ordemservico.numero::text "
                            + " FROM servicos.ordensservicos ordemservico "
                            + " JOIN servicos.ordensservicosobjetosservicos osos on (ordemservico.ordemservico = osos.ordemservico_id)  "
                            + " WHERE ordemservico.situacao = " + ((int)SituacaoOrdemServico.Preliminar).ToString()
                            + " and  (osos.objetoservicobase_id = " + a_objetoservico.ToString().ToQuotedStr()
                            + " or osos.objetoservicobaseARetirar_id =  " + a_objetoservico.ToString().ToQuotedStr() + ")";

                // OpenSQL runs the query on the connection opened above, so the finally block
                // below closes that same connection.
                using (Npgsql.NpgsqlDataReader myreader = SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().OpenSQL(conn, strSQL))
                {
                    while (myreader.Read())
                    {
                        // Numbers are joined with commas, e.g. "101,102"; an empty string means no
                        // preliminary OS uses the asset.
                        _numeros += _numeros != string.Empty ? "," + myreader.GetString(0) : myreader.GetString(0);
                    }
                    return _numeros;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The connection is closed even when the query throws.
                conn.Close();
            }
        }

        /// <summary>
        /// Returns the preliminary OS numbers as a comma list, in the same format as the method
        /// above. Here the asset is matched by serial number, and only as the delivered asset
        /// (objetoservicobase_id), never as the asset to remove. The code is bound as a parameter
        /// instead of being inserted into the text.
        /// </summary>
        public string ExistsOrdemPreliminar(string ativocodigo)
        {
            string _numeros = string.Empty;

            Npgsql.NpgsqlConnection conn = (Npgsql.NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            try
            {
                conn.Open();

                string strSQL = @"SELECT ordemservico.numero::text
                 FROM servicos.ordensservicos ordemservico
                 JOIN servicos.ordensservicosobjetosservicos osos on(ordemservico.ordemservico = osos.ordemservico_id)
                 JOIN servicos.objetosservicosbase ob on ob.objetoservicobase = osos.objetoservicobase_id
                 WHERE ordemservico.situacao = " + ((int)SituacaoOrdemServico.Preliminar).ToString() + @"
                 and ob.numero_serie = @ativocodigo";

                Npgsql.NpgsqlCommand command = new Npgsql.NpgsqlCommand(strSQL, conn);
                // A null code is sent as an empty string, so it only matches serial numbers equal
                // to "".
                command.Parameters.AddWithValue("ativocodigo", ativocodigo ?? string.Empty);

                using (Npgsql.NpgsqlDataReader myreader = command.ExecuteReader())
                {
                    while (myreader.Read())
                    {
                        _numeros += _numeros != string.Empty ? "," + myreader.GetString(0) : myreader.GetString(0);
                    }
                    return _numeros;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }
        /// <summary>
        /// Creates a swap OS for one asset. The new item names only the asset to remove, and the
        /// asset to deliver is left for later assignment.
        /// </summary>
        public void Troca(Guid pedido, Guid objetoservico)
        {
            AtivoEntity Ativo;

            using (AtivoController t_Controller = new AtivoController())
            {
                Ativo = t_Controller.RetriveOne(x => x.objetoservico == objetoservico);
            }

            if (Ativo == null)
            {
                // No OS is created when the asset cannot be found.
                GUI.ErrorMessage("Não foi possível localizar o Ativo que será retirado do item de contrato");
            }
            else
            {
                // The open-order check runs before the order is loaded, so nothing is inserted
                // when the asset is in use.
                string ordemServicoAbertoComMesmoEquipamento = ExistsOrdemServicoAbertoComEsteEquipamento(Ativo.objetoservicobase);
                if (ordemServicoAbertoComMesmoEquipamento != string.Empty)
                {
                    GUI.AlertMessage("Existem Ordens de Serviço em aberto com este equipamento: " + ordemServicoAbertoComMesmoEquipamento + ". Favor, encerre-as primeiro.");
                    return; //Implementei dessa forma, para parar a execução, por já haver uma regra de negócio estruturada
                }



                var Pedido = new NegocioEntity() { documento = pedido };
                Pedido = new NegocioController().RetriveByID(Pedido);

                OrdemServicoEntity OS = new OrdemServicoEntity();
                // EntregaTroca copies the order's address, so VisualizarOS later also requires
                // endereco_confirmado for this category.
                PreencheOS(Pedido, OS, OrdemServicoCategoria.EntregaTroca);

                var tipoOrdemServicoEntity = PreencheTipoOrdemServico();

                if(tipoOrdemServicoEntity == null)
                {
                    GUI.ErrorMessage("Não foi possível localizar o Tipo de Ordem de Serviço");
                    return ;
                }
                else
                    OS.tipoordemservico_id = tipoOrdemServicoEntity.tipoordemservico;


                APIResultSet _result = this.Insert(OS);
                if (_result.HasError())
                {
                    GUI.ErrorMessage(_result.Mensagem);
                }
                else
                {
                    OrdemServicoObjetoServicoNovoAPI OrdemServicoObjetoServico = new OrdemServicoObjetoServicoNovoAPI();
                    // Only the removal side is set; objetoservicobase_id stays empty until an
                    // asset is assigned.
                    OrdemServicoObjetoServico.objetoservicobaseARetirar_id = Ativo.objetoservicobase.ToString();
                    OrdemServicoObjetoServico.ordemservicoobjetoservico = Guid.NewGuid().ToString();
                    OrdemServicoObjetoServico.ordemservico_id = OS.ordemservico.ToString();
                    OrdemServicoObjetoServico.produto_id = Ativo.produto.ToString();
                    OrdemServicoObjetoServico.situacao_entregaretirada = SituacaoViagemAtivoBase.NaoInformado;

                    using (APIController _Controller = new APIController())
                    {
                        _result = _Controller.ExecuteAPI(OrdemServicoObjetoServico);
                    }

                    if (_result.HasError())
                    {
                        GUI.ErrorMessage(_result.Mensagem);
                        APIResultSet _deletar = this.Delete(OS);
                    }
                    else
                    {
                        new OrdemServicoViewEdit(true?true:false)
                       .ConfigureLayoutViewEdit(YodaViewLayoutMode.Web, OS)
                       .ShowModal();
                    }
                }
            }
        }

        /// <summary>
        /// Fills a new OS from the order for the manual creation flows. Unlike Entrega_Extra, it
        /// leaves contrato and os_virtual unset and always uses origem Manual.
        /// </summary>
        private static void PreencheOS(NegocioEntity Pedido, OrdemServicoEntity OS, OrdemServicoCategoria OrdemServicoCategoria)
        {
            OS.ordemservico = Guid.NewGuid();
            OS.negocio_id = Pedido.documento;
            OS.cliente_id = Pedido.Cliente.id;
            OS.Cliente = new ClienteSimpleEntity();
            OS.Cliente.cnpj = Pedido.Cliente.Documento;
            OS.Cliente.email = Pedido.Cliente.email;
            OS.Cliente.id = Pedido.Cliente.id;
            OS.Cliente.nome = Pedido.Cliente.nome;
            OS.Cliente.nomefantasia = Pedido.Cliente.nomefantasia;
            OS.Cliente.pessoa = Pedido.Cliente.pessoa;
            OS.Cliente.tiponegocio = Pedido.Cliente.tiponegocio;
            OS.Estabelecimento = Pedido.Estabelecimento.LeanEntity;
            OS.estabelecimento_id = Pedido.id_estabelecimento;
            OS.pessoafisica = Pedido.pessoafisica;
            OS.Paciente = Pedido.PessoaFisica;
            OS.origem = OrigemOrdemServico.Manual;
            // The category is found by type, and os_categoria is read from it next, so a category
            // row for each type passed in must exist.
            OS.OrdemServicoCategoria = new YodaRepository<OrdemServicoCategoriaEntity>().RetriveOne(x => x.tipo == OrdemServicoCategoria);
            OS.os_categoria = OS.OrdemServicoCategoria.os_categoria;
            OS.data_criacao = DateTime.Today;
            // The PADRAO type is read here, but every caller then replaces tipoordemservico_id
            // with the result of PreencheTipoOrdemServico.
            OS.TipoOrdemServico = new YodaRepository<Dalnovio.Feature.OperacaoOrdemServico.TipoOrdemServicoEntity>().RetriveOne(x => x.descricao == "PADRAO");

            // Transfer orders start with an empty address, so the address is entered in the edit
            // screen instead of copied from the order.
            if (OrdemServicoCategoria == OrdemServicoCategoria.TransferenciaEntrega)
            {
                OS.Endereco = new EnderecoEntity();
            }
            else
            {
                PreencheEnderecoOS(Pedido, OS);
            }

        }

        /// <summary>
        /// Mutates its inputs. Pedido.PessoaFisica is replaced by the reloaded person, and the
        /// address object taken from the person or the proposal has its link fields changed.
        /// </summary>
        private static void PreencheEnderecoOS(NegocioEntity Pedido, OrdemServicoEntity OS)
        {
            if (Pedido.PessoaFisica != null)
            {
                // The person is reloaded so that EnderecoPrincipal is filled before it is copied.
                Pedido.PessoaFisica = new PessoaFisicaController().RetriveByID(Pedido.PessoaFisica);
                OS.Endereco = Pedido.PessoaFisica.EnderecoPrincipal;
                // The owner links are cleared so the address is saved for the OS, not for the
                // person or the proposal.
                OS.Endereco.id_pessoa = null;
                OS.Endereco.id_pessoafisica = null;
                // In this branch the address id is set to Guid.Empty, while the proposal branch
                // below gives it a new Guid.
                OS.Endereco.endereco = Guid.Empty;
            }
            else
            {
                // Without a person, the proposal's delivery address is used, retyped as Entrega
                // and given a new id.
                OS.Endereco = Pedido.Proposta.EnderecoEntrega;
                OS.Endereco.id_pessoa = null;
                OS.Endereco.id_pessoafisica = null;
                OS.Endereco.id_proposta = null;
                OS.Endereco.tipoendereco = TipoEndereco.Entrega;
                OS.Endereco.endereco = Guid.NewGuid();
            }

        }

        public void VisualizarOS(OrdemServicoEntity OrdemServico)
        {
            // The checks run in order: cancelled, then an unconfirmed address for swap or
            // transfer, then maintenance without an observation. The first one that fails shows
            // its message, and nothing is printed.
            if (OrdemServico.situacao == SituacaoOrdemServico.Cancelada)
            {
                GUI.AlertMessage("Não é possível imprimir OS Cancelada");
            }
            else if ((OrdemServico.OrdemServicoCategoria.tipo == OrdemServicoCategoria.EntregaTroca || OrdemServico.OrdemServicoCategoria.tipo == OrdemServicoCategoria.TransferenciaEntrega)
            && OrdemServico.endereco_confirmado == false)
            {
                GUI.AlertMessage("Não é possível imprimir OS sem confirmar o endereço");
            }
            else if (OrdemServico.OrdemServicoCategoria.tipo == OrdemServicoCategoria.Manutencao
            && string.IsNullOrEmpty(OrdemServico.observacao))
            {
                GUI.AlertMessage("Não é possível imprimir uma OS de Manutenção sem a Observação");
            }
            else
            {
                // Items are counted with a full repository load for this OS, and only the count is
                // used.
                int qtd_itens = new YodaRepository<OrdemServicoObjetoServicoEntity>().RetriveAll(x => x.ordemservico_id == OrdemServico.ordemservico).Count;

                // Up to 5 items use the single-copy layout; 6 or more use layout_duasvias. For
                // example, an OS with 6 items prints with layout_duasvias.
                string layout = qtd_itens <= 5 ? OrdemServico.OrdemServicoCategoria.layout.ToString() : OrdemServico.OrdemServicoCategoria.layout_duasvias.ToString();

                // The layout value is converted to text, so "0" means the category has no layout
                // configured for that item count.
                if (layout == null || layout == "0" || layout == string.Empty)
                {
                    GUI.ErrorMessage("Esta Categoria de OS está sem layout");
                }
                else
                {
                    // The loading form is shown before the report program starts and is closed
                    // after the wait below.
                    Carregando carregando = new Carregando();
                    carregando.Show();
                    ConfiguracoesController t_ConfiguracoesController = new ConfiguracoesController();
                    // The report executable path is the installation path joined with the
                    // description of the Financas_temporario enum value.
                    string t_CaminhoRelatorios = t_ConfiguracoesController.RetornaPathInstalacao();

                    string argumento = " " + SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Codigo + " " + SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().Password.Descodificar();

                    // The report program reads its arguments by position: report name, user code,
                    // decoded password, database name, OS id, layout. Keep this order if any
                    // argument is added or removed.
                    argumento = "ORDEMSERVICO_PDF" + argumento + " " + SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao.DataBase + " " + OrdemServico.ordemservico.ToString() + " " + layout;
                    var relatorioExecucao = t_CaminhoRelatorios + Enumerations.GetEnumDescription(ApplicationTypeExe.Financas_temporario);
                    System.Diagnostics.Process.Start(relatorioExecucao, argumento);
                    // Process.Start returns without waiting for the report, so the loading form
                    // stays up for 3 seconds to cover the report program's startup.
                    System.Threading.Thread.Sleep(3000);
                    carregando.Close();
                }
            }
        }

        /// <summary>
        /// Returns true only when the OS was found, is not virtual, had its assets assigned, and
        /// closed without an API error. Every failure, including exceptions thrown by
        /// AtribuirAtivoAoItemOrdemServico, becomes an alert and a return of false.
        /// </summary>
        public bool BaixarEntregaAutomaticamente(Guid a_contrato)
        {
            try
            {
                // GetOsByContrato returns null when no OS matches. Reading os_virtual then throws,
                // and the catch below reports it as a failed close.
                var OS = GetOsByContrato(a_contrato);

                // Virtual delivery orders must be closed on their own before an automatic close.
                if (OS.os_virtual)
                {
                    throw new Exception(string.Format("A OS '{0}' de entrega é virtual. É necessário baixá-la primeiro", OS.numero));
                }
                // The asset assignments are written before Close. If one throws partway through,
                // the items already updated keep situation Sim.
                if (!ConfirmarTodosOsItens(OS))
                {
                    throw new Exception(string.Format("Os Itens da OS não foram confirmados corretamente"));
                }

                // Close saves the OS first and only then sends the close request.
                var result = Close(OS);

                if (result.HasError())
                {
                    throw new Exception(string.Format(result.Mensagem));
                }
            }
            catch (Exception ex)
            {
                GUI.AlertMessage(string.Format("Não foi possível baixar a entrega. {0}", ex.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// The filter goes through the category navigation property and the situation, so a
        /// contract with only closed or non-delivery OSs yields null.
        /// </summary>
        private OrdemServicoEntity GetOsByContrato(Guid a_contrato)
        {
            // Only a preliminary OS of category Entrega for the contract is closed; if several
            // exist, the first one returned is used.
            return RetriveAll(x => x.contrato == a_contrato && x.OrdemServicoCategoria.tipo == OrdemServicoCategoria.Entrega && x.situacao == SituacaoOrdemServico.Preliminar).FirstOrDefault();
        }

        private bool ConfirmarTodosOsItens(OrdemServicoEntity a_OrdemServico)
        {
            // Takes the assets that are not Locado and appear on this OS's trips. Each one is
            // assigned to an OS item and marked as delivered.
            var ativos = (from ativo in new YodaRepository<Dalnovio.Feature.Produto.BaseAtivoEntity>().RetriveAll(x => x.situacao != Dalnovio.Feature.Produto.SituacaoAtivo.Locado)
                          join viagem_ativo in new YodaRepository<Dalnovio.Feature.Viagem.ViagemAtivoBaseEntity>().RetriveAll(x => x.objetoservicobase != null && x.ordemservico_id == a_OrdemServico.ordemservico)
                           on ativo.objetoservicobase equals viagem_ativo.objetoservicobase
                          select ativo
                          ).ToArray();

            // With no qualifying asset the method returns false, and BaixarEntregaAutomaticamente
            // stops before closing the OS.
            if (ativos.Count() > 0)
            {
                // An asset with no fitting OS item throws from AtribuirAtivoAoItemOrdemServico,
                // which ends the loop and is caught by BaixarEntregaAutomaticamente.
                foreach (var ativo in ativos)
                {
                    AtribuirAtivoAoItemOrdemServico(a_OrdemServico, ativo);
                }
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Adiciona
        /// </summary>
        /// <param name="Ativo"></param>
        public void AtribuirAtivoAoItemOrdemServico(OrdemServicoEntity OS, BaseAtivoEntity ativo)
        {
            // Picks one item of the OS for the asset according to the category, then updates it
            // through the API with the asset and situation Sim. It throws when no item fits or
            // when the API returns an error.
            OrdemServicoObjetoServicoEntity oSItem;

            // For delivery, swap and transfer orders, an asset may fill an item of the same
            // product that has no asset yet, or the item already holding it.
            if (OS.OrdemServicoCategoria.tipo == OrdemServicoCategoria.Entrega
            || OS.OrdemServicoCategoria.tipo == OrdemServicoCategoria.EntregaTroca ||
            OS.OrdemServicoCategoria.tipo == OrdemServicoCategoria.TransferenciaEntrega)
            {


                // Within this filter, the first match returned wins. An empty item can be picked
                // even when another item already holds this asset; the maintenance branch avoids
                // that by searching for the holding item first.
                oSItem = new OrdemServicoObjetoServicoController().RetriveAll(z => z.ordemservico_id == OS.ordemservico
                              && z.produto_id == ativo.produto
                              && (z.objetoservicobase_id == null || z.objetoservicobase_id == ativo.objetoservicobase)
                        ).FirstOrDefault();

            }
            else if(OS.OrdemServicoCategoria.tipo == OrdemServicoCategoria.Manutencao)
            {
                // For maintenance orders, an item already holding this asset is tried first. Only
                // if there is none may the asset fill an empty item of the same product.
                oSItem = new OrdemServicoObjetoServicoController().RetriveAll(z => z.ordemservico_id == OS.ordemservico
                             && z.produto_id == ativo.produto
                             && z.objetoservicobase_id == ativo.objetoservicobase
                       ).FirstOrDefault();

                if(oSItem == null)
                {
                    oSItem = new OrdemServicoObjetoServicoController().RetriveAll(z => z.ordemservico_id == OS.ordemservico
                             && z.produto_id == ativo.produto
                             && (z.objetoservicobase_id == null || z.objetoservicobase_id == ativo.objetoservicobase)
                       ).FirstOrDefault();
                }
               
            }
            else
            {
                // Other categories accept only an item that already holds this exact asset.
                oSItem = new OrdemServicoObjetoServicoController().RetriveAll(z => z.ordemservico_id == OS.ordemservico
               && z.produto_id == ativo.produto
               && z.objetoservicobase_id == ativo.objetoservicobase).FirstOrDefault();
            }

            // The exception message reaches the user through the catch in
            // BaixarEntregaAutomaticamente.
            if (oSItem == null)
            {
                throw new Exception("Não existe item disponível para este equipamento");
            }

            OrdemServicoObjetoServicoAlterarAPI OrdemObjetoServico = new OrdemServicoObjetoServicoAlterarAPI();
            // The asset to be removed and the item's origin are copied from the stored item, so
            // the update does not clear them.
            OrdemObjetoServico.objetoservicobaseARetirar_id = oSItem.objetoservicobasearetirar_id.ToString();
            // The asset and its product replace the item's current values, while the observation
            // and the item's own id are copied unchanged from the stored item.
            OrdemObjetoServico.objetoservicobase_id = ativo.objetoservicobase.ToString();
            OrdemObjetoServico.produto_id = ativo.produto.ToString();
            OrdemObjetoServico.observacao = oSItem.observacao;
            OrdemObjetoServico.ordemservicoobjetoservico = oSItem.ordemservicoobjetoservico.ToString();
            OrdemObjetoServico.ordemservicoobjetoservico_origem = oSItem.ordemservicoobjetoservico_origem.ToString();
            OrdemObjetoServico.ordemservico_id = oSItem.ordemservico_id.ToString();
            // Marks the item's delivery or removal as done (Sim).
            OrdemObjetoServico.situacao_entregaretirada = SituacaoViagemAtivoBase.Sim;

            using (APIController _Controller = new APIController())
            {
                // An API error is rethrown as an exception with the API's message, so the caller's
                // loop stops at that asset.
                var result = _Controller.ExecuteAPI(OrdemObjetoServico);
                if (result.HasError())
                {
                    throw new Exception(result.Mensagem);
                }
            }
        }


        /// <summary>
        /// Lists the volumes of the RAs whose documento is this OS, for RA items with status 0 or
        /// 8, ordered by volume number. A volume appears once for each matching RA item, so its
        /// number can repeat.
        /// </summary>
        internal List<VolumeEntity> RetornaListaVolumes(Guid ordemservico)
        {
            List<VolumeEntity> ListaVolumes = new List<VolumeEntity>();

            Npgsql.NpgsqlConnection conn = (Npgsql.NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            conn.Open();

            string strSQL =
            @"select v.numero, v.totalizadordopedido
            from estoque.volumes v 
            join estoque.ra_itens ri on ri.volume = v.numero 
            join estoque.ra ra on ra.ra = ri.ra 
            where ri.status in (0/*aberto*/, 8/*embarcado*/) and ra.documento = " + ordemservico.ToQuotedStr() + @" order by v.numero ";
          
            // The reader and connection are closed by hand at the end, on the success path.
            Npgsql.NpgsqlCommand command = new Npgsql.NpgsqlCommand(strSQL, conn);
            Npgsql.NpgsqlDataReader myreader = command.ExecuteReader();
            while (myreader.Read())
            {
                // numero is read as a 64-bit integer. totalizadordopedido goes through
                // GetValue().ToString(), so a null column becomes an empty string, because DBNull
                // converts to "".
                VolumeEntity Volume = new VolumeEntity()
                {
                   numero = myreader.GetInt64(0),
                   totalizadordopedido = myreader.GetValue(1).ToString()
                };
                ListaVolumes.Add(Volume);
            }
            myreader.Close();
            conn.Close();
            return ListaVolumes;
        }


        public APIResultSet AtualizaValorFretePorProduto(OrdemServicoEntity a_entity, Guid a_item_frete)
        {
            using (APIController _Controller = new APIController())
            {
                // a_item_frete is passed to the parser together with the entity to build the
                // per-product freight update.
                return _Controller.ExecuteAPI(a_entity.ParserToOSAtualizaFreteProdutoAPI(a_item_frete));
            }
        }

        #region VIAGENS

        /// <summary>
        /// Returns true when the OS has at least one row in servicos.viagensordensservicos. The
        /// finally block closes the reader and the connection even after the return inside try.
        /// </summary>
        public bool PossuiViagem(Guid ordemservico)
        {
            NpgsqlDataReader resultado = null;
            NpgsqlConnection connection = null;
            try
            {
                connection = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();

                connection.Open();

                var sql = new string[] {
                            "SELECT COUNT(1) > 0",
                            "FROM servicos.viagensordensservicos vos",
                            "WHERE vos.ordemservico_id = @ordemservico"
                    };

                var command = new NpgsqlCommand(string.Join(" ", sql), connection);
                // The parameter is typed as Uuid so it is compared with the uuid column without a
                // text conversion.
                command.Parameters.AddWithValue("ordemservico", NpgsqlTypes.NpgsqlDbType.Uuid, ordemservico);
                resultado = command.ExecuteReader();

                // COUNT always returns one row, so false is returned only when the read fails or
                // an error occurs.
                if (resultado.Read())
                    return resultado.GetBoolean(0);

            }
            catch (Exception ex)
            {
                GUI.ErrorMessage(String.Format("Erro ao consultar se a OS possui viagem: {0}", ex.Message));
            }
            finally
            {
                if (resultado != null)
                    resultado.Close();
                if (connection != null)
                    connection.Close();

            }

            return false;
        }

        /// <summary>
        /// The OS is the base table and the trips are left joined. An OS without trips yields one
        /// row whose comparison is null; COALESCE turns it into FALSE, the sum is 0, and the result
        /// is false. For example, trips of type Estabelecimento and of another type give 1 + 0 = 1
        /// &gt; 0, so the result is true.
        /// </summary>
        public bool PossuiViagemDeTipoEstabelecimento(Guid ordemservico)
        {
            NpgsqlDataReader resultado = null;
            NpgsqlConnection connection = null;
            try
            {
                connection = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();

                connection.Open();

                var sql = new string[] {
                            "SELECT",
                            String.Format("SUM(COALESCE((viagem.tipoviagem = {0}), FALSE)::INTEGER) > 0 AS possui_viagem_tipo_estabelecimento", Convert.ToInt32(TipoViagem.Estabelecimento)),
                            "FROM servicos.ordensservicos os",
                            "LEFT JOIN servicos.viagensordensservicos vos",
                            "ON vos.ordemservico_id = os.ordemservico",
                            "LEFT JOIN servicos.viagens viagem",
                            "ON viagem.viagem = vos.viagem_id",
                            "WHERE os.ordemservico = @ordemservico"
                    };

                var command = new NpgsqlCommand(string.Join(" ", sql), connection);
                command.Parameters.AddWithValue("ordemservico", NpgsqlTypes.NpgsqlDbType.Uuid, ordemservico);
                resultado = command.ExecuteReader();

                // For an OS id that does not exist, SUM over no rows is null. GetBoolean then
                // throws, and the catch shows the error and the method returns false.
                if (resultado.Read())
                    return resultado.GetBoolean(0);

            }
            catch (Exception ex)
            {
                GUI.ErrorMessage(String.Format("Erro ao buscar tipo de viagem: {0}", ex.Message));
            }
            finally
            {
                if (resultado != null)
                    resultado.Close();
                if (connection != null)
                    connection.Close();

            }

            return false;
        }

        /// <summary>
        /// True when any item of the OS has an RA item pointing at it, and only for OS categories
        /// whose tipo is 3 or 4. An OS of any other category returns false.
        /// </summary>
        public bool GerouOrdemExpedicao(Guid ordemservico)
        {
            NpgsqlDataReader resultado = null;
            NpgsqlConnection connection = null;
            try
            {
                connection = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();

                connection.Open();

                var sql = new string[] {
                    "SELECT COUNT(1) > 0 AS GEROUEXPEDICAO ",
                    "  FROM SERVICOS.ORDENSSERVICOS OS ",
                    "  JOIN SERVICOS.ORDENSSERVICOSOBJETOSSERVICOS OB ",
                    "    ON OB.ORDEMSERVICO_ID = OS.ORDEMSERVICO ",
                    "  JOIN SERVICOS.ORDENSSERVICOS_CATEGORIAS OC ",
                    "    ON OC.OS_CATEGORIA = OS.OS_CATEGORIA ",
                    "   AND OC.TIPO IN (3,4) ",
                    "  JOIN ESTOQUE.RA_ITENS RI ",
                    "    ON RI.ORDEMSERVICOOBJETOSERVICO = OB.ORDEMSERVICOOBJETOSERVICO ",
                    " WHERE OS.ORDEMSERVICO = @ordemservico "
                    };

                var command = new NpgsqlCommand(string.Join(" ", sql), connection);
                command.Parameters.AddWithValue("ordemservico", NpgsqlTypes.NpgsqlDbType.Uuid, ordemservico);
                resultado = command.ExecuteReader();
                if (resultado.Read()) return resultado.GetBoolean(0);
            }
            catch (Exception ex)
            {
                GUI.ErrorMessage(String.Format("Erro ao consultar se a OS gerou ordem de expedição: {0}", ex.Message));
            }
            finally
            {
                // Both objects are closed in the finally block, so they are released on the early
                // return as well.
                if (resultado != null) resultado.Close();
                if (connection != null) connection.Close();
            }

            return false;
        }


        #endregion

        #region EQUIPAMENTOS

        /// <summary>
        /// Row shape returned by Equipamentos: one OS item with its serial number, asset code,
        /// product code and freight.
        /// </summary>
        public class Equipamento
        {
            public Guid ordemservicoobjetoservico { get; set; }
            public Guid ordemservico { get; set; }
            public string numero_serie { get; set; }
            public string codigo { get; set; }
            public string codigo_produto { get; set; }
            public decimal frete { get; set; }

            public Equipamento(Guid ordemservicoobjetoservico,
            Guid ordemservico,
            string numero_serie,
            string codigo,
            string codigo_produto,
            decimal frete)
            {
                this.ordemservicoobjetoservico = ordemservicoobjetoservico;
                this.ordemservico = ordemservico;
                this.numero_serie = numero_serie;
                this.codigo = codigo;
                this.codigo_produto = codigo_produto;
                // Freight is rounded to 2 places and stored as a positive number. Math.Round on
                // decimal rounds half to even, so -12.345 becomes 12.34.
                this.frete = Math.Abs(Math.Round(frete, 2));
            }
        }

        /// <summary>
        /// The SQL uses COALESCE to turn nulls into '' and 0, so GetString and GetDecimal never
        /// receive null. Thanks to the LEFT JOINs, items without a product or an asset are still
        /// listed, with empty codes.
        /// </summary>
        public List<OrdemServicoController.Equipamento> Equipamentos(Guid ordemservico)
        {
            List<OrdemServicoController.Equipamento> lista = new List<OrdemServicoController.Equipamento>();

            lista.Clear();

            Npgsql.NpgsqlConnection conn = (Npgsql.NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();

            conn.Open();

            Npgsql.NpgsqlCommand command = new Npgsql.NpgsqlCommand(@"
SELECT
    osos.ordemservicoobjetoservico,
    osos.ordemservico_id,
    COALESCE(ativo.numero_serie, '') AS numero_serie,
    COALESCE(ativo.codigo, '') AS codigo_equipamento,
    COALESCE(produto.codigo, '') AS codigo_produto,
    COALESCE(osos.valor_frete, 0) AS frete
FROM servicos.ordensservicosobjetosservicos osos
LEFT JOIN estoque.produtos produto
    ON produto.produto = osos.produto_id
LEFT JOIN servicos.objetosservicosbase ativo
    ON ativo.objetoservicobase = osos.objetoservicobase_id
WHERE osos.ordemservico_id = @ordemservico
            ", conn);

            command.Parameters.AddWithValue("ordemservico", NpgsqlTypes.NpgsqlDbType.Uuid, ordemservico);

            Npgsql.NpgsqlDataReader myreader = command.ExecuteReader();

            // Each row becomes one Equipamento in the order returned, and the constructor
            // normalises the freight value.
            while (myreader.Read())
                lista.Add(new OrdemServicoController.Equipamento(myreader.GetGuid(0),
                myreader.GetGuid(1),
                myreader.GetString(2),
                myreader.GetString(3),
                myreader.GetString(4),
                myreader.GetDecimal(5)
                ));

            // The reader and connection are closed only when reading finishes without an
            // exception.
            myreader.Close();
            conn.Close();

            return lista;
        }

        /// <summary>
        /// Loads the whole OS only to read its category type.
        /// </summary>
        public OrdemServicoCategoria GetCategoria(Guid os) => RetriveByID(new OrdemServicoEntity() { ordemservico = os }).OrdemServicoCategoria.tipo;

        public List<Guid> GetRAs(Guid os)
        {
            // ExecSQL returns each record as a list of (column name, value) tuples. rec[0].Item2
            // is the ra column, cast to Guid.
            return SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(@"
SELECT ra.ra
FROM estoque.ra
WHERE ra.documento = @ordemservico
            ", new Npgsql.NpgsqlParameter("ordemservico", os))
            .Select(rec => (Guid)rec[0].Item2)
            .ToList();
        }

        /// <summary>
        /// Each column is assigned to the property of the same name, so query column names must
        /// match BaseAtivoEntity properties.
        /// </summary>
        protected BaseAtivoEntity HydrateBaseAtivo(List<Tuple<string, object>> rec) =>
           rec.Aggregate(new BaseAtivoEntity(), (ativo, attr) => { ativo.SetPropertyValue(attr.Item1, attr.Item2); return ativo; });

        /// <summary>
        /// os_contrato takes one contract of the OS's order (LIMIT 1) and is joined on TRUE. When
        /// the OS has no contract, contrato_atual is null, so IS DISTINCT FROM excludes assets
        /// active in any contract. An asset is listed once for each empty item of its product, so
        /// two empty items of the same product list it twice.
        /// </summary>
        public List<BaseAtivoEntity> EquipamentosDisponiveisParaEntregaVirtual(Guid os)
        {
            // Lists assets that may fill OS items still without an asset. They must match the
            // item's product, be in the OS establishment, be Disponivel, have a non-blank serial,
            // and not be active in any other contract.
            return SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(@"
WITH os_contrato AS (
  SELECT contrato.contrato AS contrato_atual
  FROM crm.negociospropostas proposta
  JOIN financas.contratos contrato
    ON contrato.id_proposta = proposta.propostaopcao
  JOIN servicos.ordensservicos os2
    ON os2.negocio_id = proposta.documento
  WHERE os2.ordemservico = @ordemservico
  LIMIT 1
)
SELECT
  ativobase.objetoservicobase,
  ativobase.produto,
  ativobase.numero_serie
FROM servicos.ordensservicos os
JOIN servicos.ordensservicosobjetosservicos ativo_os
  ON (ativo_os.ordemservico_id = os.ordemservico)
  AND (ativo_os.objetoservicobase_id IS NULL)
JOIN servicos.objetosservicosbase ativobase
  ON (ativobase.produto = ativo_os.produto_id)
  AND (ativobase.estabelecimento = os.estabelecimento_id)
  AND (ativobase.situacao = @situacao_equipamento)
  AND (TRIM(COALESCE(ativobase.numero_serie, '')) <> '')
LEFT JOIN os_contrato ON TRUE
WHERE (os.ordemservico = @ordemservico)
  -- equipamento nao pode estar ativo em outro contrato (mesma regra da trava no banco)
  AND NOT EXISTS (
    SELECT 1
    FROM unnest(servicos.contratos_com_equipamento_ativo(ativobase.objetoservicobase)) AS outro_contrato(contrato)
    WHERE outro_contrato.contrato IS DISTINCT FROM os_contrato.contrato_atual
  )
            ",
                new Npgsql.NpgsqlParameter("ordemservico", os),
                new Npgsql.NpgsqlParameter("situacao_equipamento", (int)SituacaoAtivo.Disponivel))
            .Select(HydrateBaseAtivo)
            .ToList();
        }

        /// <summary>
        /// The LEFT JOIN to the OS items keeps assets that have no item on this OS. The (object)
        /// cast makes the value overload of the NpgsqlParameter constructor apply, because a
        /// constant int equal to zero could otherwise convert to the NpgsqlDbType overload.
        /// </summary>
        public List<BaseAtivoEntity> EquipamentosEmbarcadosParaEntrega(Guid os)
        {
            // Assets embarked in the OS's RAs that are not yet on an OS item, or whose item is
            // still NaoInformado.
            return SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(@"
SELECT
    ativobase.objetoservicobase,
    ativobase.produto,
    ativobase.numero_serie
FROM servicos.ordensservicos os
JOIN estoque.ra
    ON ra.documento = os.ordemservico
JOIN estoque.ra_itens ra_item
    ON ra_item.ra = ra.ra
JOIN servicos.objetosservicosbase ativobase
    ON ativobase.objetoservicobase = ra_item.objetoservicobase
LEFT JOIN servicos.ordensservicosobjetosservicos osos
    ON (osos.ordemservico_id = os.ordemservico)
    AND (osos.objetoservicobase_id = ativobase.objetoservicobase)
WHERE (os.ordemservico = @ordemservico)
    AND (ra_item.status = @status_ra_item)
    AND (
        (osos.ordemservicoobjetoservico IS NULL)
        OR
        (osos.situacao_entregaretirada = @situacao_entregaretirada)
    )
            ",
                new Npgsql.NpgsqlParameter("ordemservico", os),
                new Npgsql.NpgsqlParameter("status_ra_item", (int)SituacaoOrdemExpedicaoItem.Embarcado),
                new Npgsql.NpgsqlParameter("situacao_entregaretirada", (object)(int)SituacaoViagemAtivoBase.NaoInformado))
            .Select(HydrateBaseAtivo)
            .ToList();
        }

        /// <summary>
        /// The LEFT JOIN's first condition is NOT os_virtual, so no trip row joins for a virtual
        /// OS, and the items pass through the os_virtual branch. For a non-virtual OS with no trip,
        /// the equality against a null trip asset fails and nothing is returned.
        /// </summary>
        public List<BaseAtivoEntity> EquipamentosParaRetirada(Guid os)
        {
            // A virtual OS has no trip, so all its items with an asset qualify. Otherwise the
            // asset must be on a trip for the OS that was not rescheduled.
            return SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(@"
SELECT
  ativobase.objetoservicobase,
  ativobase.produto,
  ativobase.numero_serie
FROM servicos.ordensservicos os
LEFT JOIN servicos.viagensobjetosservicosbase viagem_ativo
  ON (NOT COALESCE(os.os_virtual, FALSE))
  AND (viagem_ativo.ordemservico_id = os.ordemservico)
  AND (NOT COALESCE(viagem_ativo.reagendado, FALSE))
JOIN servicos.ordensservicosobjetosservicos osos
  ON (osos.ordemservico_id = os.ordemservico)
  AND (
    COALESCE(os.os_virtual, FALSE)
    OR
    (osos.objetoservicobase_id = viagem_ativo.objetoservicobase)
  )
JOIN servicos.objetosservicosbase ativobase
  ON (ativobase.objetoservicobase = osos.objetoservicobase_id)
WHERE (os.ordemservico = @ordemservico)
  AND (osos.situacao_entregaretirada = @situacao_entregaretirada)
            ",
                new Npgsql.NpgsqlParameter("ordemservico", os),
                new Npgsql.NpgsqlParameter("situacao_entregaretirada", (object)(int)SituacaoViagemAtivoBase.NaoInformado))
            .Select(HydrateBaseAtivo)
            .ToList();
        }

        public List<BaseAtivoEntity> RetornaEquipamentosNaViagem(OrdemServicoEntity Ordemservico, string a_condition)
        {
            // a_condition is added as raw SQL after "and" and must use the aliases ativo and vs;
            // null adds nothing. The results are sorted by asset code, even though that column is
            // not returned.
            string strSQL = "select ativo.objetoservicobase, ativo.produto, ativo.numero_serie from servicos.objetosservicosbase ativo " +
                            " join servicos.viagensobjetosservicosbase vs on (" +
                            "         ativo.objetoservicobase = vs.objetoservicobase  " +
                            " ) " +
                            " where      vs.ordemservico_id =  " + Ordemservico.ordemservico.ToString().ToQuotedStr() +
                            "   and  not coalesce(vs.reagendado, false) " +
                            (a_condition != null ? " and " + a_condition : "") +
                            "    order by ativo.codigo  ";

            // Each returned column sets the property of the same name, as HydrateBaseAtivo does,
            // so only objetoservicobase, produto and numero_serie are filled.
            var lstEquipamentos = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(strSQL)
                                               .Select(rec =>
                                               {
                                                   var item = new BaseAtivoEntity();

                                                   //aqui nao usa codigo pois o codigo do ativo virou codigo de fabricacao
                                                   rec.ForEach(t => item.SetPropertyValue(t.Item1, t.Item2));

                                                   return item;
                                               }).ToList();

            return lstEquipamentos;
        }
        #endregion
    }
}
