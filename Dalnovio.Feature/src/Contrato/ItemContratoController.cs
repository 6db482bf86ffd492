/*
 * Queries and updates contract items for rental delivery, partial delivery release and item
 * withdrawal. It works through raw SQL on the singleton Npgsql connection, opening it at the start
 * of each method and closing it in a finally block. Item ids are inlined into SQL through
 * RecuperaGuidsComoString. Filter expressions are composed with Conditions. The partial-delivery
 * methods share one availability filter: not cancelled, equipment-link setting, release flag and
 * service-order state. atualizaLiberacaoItensContratosEntregaParcial runs its updates and two API
 * calls (expedition creation, business data refresh) in one transaction on a shared connection,
 * committing only if every step succeeds.
 */
namespace Dalnovio.Feature.Contrato
{
    using Configuracoes;
    using Dalnovio.API;
    using Dalnovio.Common.Database;
    using Dalnovio.Common.Utils;
    using Dalnovio.Framework.Yoda;
    using Dalnovio.Feature.OrdemServico;
    using Newtonsoft.Json.Linq;
    using Dalnovio.Feature.Negocio;
    using Newtonsoft.Json;
    using Npgsql;
    using NpgsqlTypes;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using System.Windows.Forms;
    using System.Data;
    using Dalnovio.Feature.OrdemExpedicao;

    public class ItemContratoController : YodaController<ItemContratoEntity>
    {
        /// <summary>
        /// Sets valor_frete on each given item from the freight of the document items linked to it
        /// through the proposal's contract items. When a_usafreteporitem is true it uses the summed
        /// freight; otherwise it uses the sum of freight divided by quantity, rounded to two
        /// decimals.
        /// </summary>
        public void PreencheValorFretePedido(List<ItemContratoEntity> itens_contratos, bool a_usafreteporitem = false)
        {
            // Returning early here keeps an empty list from producing "in ( )", which is invalid
            // SQL.
            if ((itens_contratos == null) || (itens_contratos.Count <= 0))
            {
                return;
            }
            string str = RecuperaGuidsComoString(itens_contratos);
            NpgsqlConnection conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            try
            {
                conn.Open();
                IYodaSQLConstructor constructor = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor();
                string sqlStatement = "select ";
                if (a_usafreteporitem)
                {
                    sqlStatement += "ic.itemcontrato, sum(di.object_valor_frete)::numeric(20, 2) ";
                }
                else
                {
                    // Example: two linked lines with freight 100 for quantity 4 and freight 30 for
                    // quantity 3 give 25 + 10 = 35 per unit. With freight per item the value would
                    // be 130.
                    sqlStatement += "ic.itemcontrato, sum(di.object_valor_frete / di.object_quantidade)::numeric(20, 2) ";
                }
                // Only lines with positive freight are summed, so items without such lines get no
                // row and keep their current valor_frete.
                sqlStatement = sqlStatement + "from financas.itenscontratos ic join CRM.NEGOCIOSPROPOSTASITENSCONTRATOS npic on (  ic.ID_ITEM_FATURAMENTO = npic.PROPOSTAITEMCONTRATO ) join ns.documentositens di on (di.DOCUMENTOITEM = npic.ID_DOCUMENTO_ITEM) WHERE     COALESCE(di.object_valor_frete, 0) > 0     and itemcontrato in ( " + str + ") group by 1";
                NpgsqlCommand command = new NpgsqlCommand(sqlStatement, conn);
                NpgsqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    // Each row is matched back to the in-memory item by id; rows for ids not in
                    // the list are ignored.
                    ItemContratoEntity entity = itens_contratos.Where(x => x.itemcontrato == (Guid)dr[0]).FirstOrDefault();
                    if (entity != null)
                    {
                        entity.valor_frete = (decimal)dr[1];
                    }
                }
            }
            catch (Exception exception1)
            {
                throw exception1;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Returns the business document of the highest-numbered proposal linked to any of the
        /// items. It excludes document lines of type 12 and requires a delivery address on the
        /// proposal, and returns Guid.Empty for an empty list or no match.
        /// </summary>
        public Guid PedidoOrigemItem(List<ItemContratoEntity> itens)
        {
            if ((itens == null) || (itens.Count <= 0))
            {
                return Guid.Empty;
            }
            string str = RecuperaGuidsComoString(itens);
            NpgsqlConnection conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            try
            {
                conn.Open();
                string sqlStatement = "\r\n                select n.documento\r\n                from financas.itenscontratos ic\r\n                join crm.negociospropostasitenscontratos npic on ic.id_item_faturamento = npic.propostaitemcontrato\r\n                join ns.documentositens di on npic.id_documento_item = di.documentoitem and linha_tipo <> 12\r\n                join crm.negociospropostas np on di.id_documento_associado = np.propostaopcao\r\n                join crm.negocios n on np.documento = n.documento\r\n                join ns.enderecos e on e.id_proposta = np.propostaopcao\r\n                where ic.itemcontrato in(" + str + ") and tipoendereco = 1 /*entrega*/ order by np.numero desc limit 1";
                NpgsqlCommand command = new NpgsqlCommand(sqlStatement, conn);
                NpgsqlDataReader dr = command.ExecuteReader();
                // Only the first row matters; the query already limits to one and returning inside
                // try still runs the finally that closes the connection.
                while (dr.Read())
                {
                    return (Guid)dr[0];
                }
            }
            catch (Exception exception1)
            {
                throw exception1;
            }
            finally
            {
                conn.Close();
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Joins each item's id, passed through ToQuotedStr, with commas for use inside an SQL IN
        /// list. Duplicate ids are kept, and an empty list yields an empty string.
        /// </summary>
        private static string RecuperaGuidsComoString(List<ItemContratoEntity> itens_contratos)
        {
            string str = string.Empty;
            foreach (ItemContratoEntity entity in itens_contratos)
            {
                if (str != string.Empty)
                {
                    str = str + ",";
                }
                str = str + entity.itemcontrato.ToString().ToQuotedStr();
            }
            return str;
        }

        /// <summary>
        /// Wraps every condition in parentheses and joins them with the operator. For example,
        /// Conditions("OR", {"a IS NULL", "b"}) gives "(a IS NULL) OR (b)", so nested calls keep
        /// their precedence.
        /// </summary>
        private string Conditions(string booleanOperator, string[] conditions)
        {
            return string.Join(" " + booleanOperator + " ", conditions.Select<string, string>((Func<string, string>)(c => "(" + c + ")")));
        }

        /// <summary>
        /// Returns the distinct contracts that have at least one item meeting the availability
        /// filter. The rental view depends on a_naorecorrente, and the logistics view adds a join
        /// to expedition orders with item status 4. In that view the item must already be released
        /// for partial delivery, while the normal view requires it not to be.
        /// </summary>
        public List<Guid> ContratosComItensDisponiveisParaEntrega(bool a_naorecorrente, bool a_visao_logistica)
        {
            List<Guid> list1 = new List<Guid>();
            list1.Clear();
            bool configurationBool = new ConfiguracoesController().getConfigurationBool(LocacoesConfig.VincularEquipamentoContratoNaSeparacao);
            var conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            conn.Open();
            try
            {
            // The service-order branch accepts items with no service-order object, a service order
            // in situation 5, or an object in delivery situation 3 with no other object of the
            // same item in a different situation. Empty strings from the disabled joins only add
            // spaces.
            var command = new NpgsqlCommand(String.Join(" ", new string[] {
                "SELECT DISTINCT ic.contrato",
                "FROM " + (a_naorecorrente ? "financas.vw_itemcontrato_locacao_naorecorrente" : "financas.vw_itemcontrato_locacao") + " ic",
                a_visao_logistica ? "JOIN estoque.ra ON (ra.ra = ic.expedicao_locacao)" : "",
                a_visao_logistica ? "JOIN estoque.ra_itens ON (ra_itens.ra = ra.ra) AND (ra_itens.status = 4)" : "",
                "LEFT JOIN servicos.ordensservicosobjetosservicos osos",
                "   ON (ic.id_item_faturamento = osos.propostaitemcontrato_id)",
                "LEFT JOIN servicos.ordensservicos os",
                "   ON (os.ordemservico = osos.ordemservico_id)",
                "WHERE",
                Conditions("AND", new string[] {
                    "NOT ic.cancelado",
                    Conditions("OR", new string[] {
                        "ic.ativocodigo IS NULL",
                        "@vincula_equipamento" // if (not) @param then ativocodigo is null
                    }),
                    (a_visao_logistica ? "" : "NOT") + " COALESCE(ic.liberada_entrega_parcial, FALSE)",
                    Conditions("OR", new string[] {
                        "osos.propostaitemcontrato_id IS NULL",
                        "os.situacao = @situacao_os",
                        Conditions("AND", new string[] {
                            "osos.situacao_entregaretirada = @situacao_entregaretirada",
                            "NOT EXISTS ( " + String.Join(" ", new string[] {
                                "SELECT 1",
                                "FROM servicos.ordensservicosobjetosservicos osos_2",
                                "WHERE " + Conditions("AND", new string[] {
                                    "osos_2.propostaitemcontrato_id = osos.propostaitemcontrato_id",
                                    "osos_2.ordemservicoobjetoservico <> osos.ordemservicoobjetoservico",
                                    "osos_2.situacao_entregaretirada <> @situacao_entregaretirada",
                                }),
                            }) + ")",
                        })
                    })
                })
            }), (NpgsqlConnection)conn);
            // The vincula_equipamento parameter makes "ativocodigo IS NULL OR
            // @vincula_equipamento" always true when the setting is on, so items with an asset
            // code then qualify too.
            command.Parameters.AddWithValue("situacao_os", NpgsqlDbType.Integer, 5);
            command.Parameters.AddWithValue("situacao_entregaretirada", NpgsqlDbType.Integer, 3);
            command.Parameters.AddWithValue("vincula_equipamento", NpgsqlDbType.Boolean, configurationBool);
            var dr = command.ExecuteReader();
            while (dr.Read())
                list1.Add(dr.GetGuid(0));
            dr.Close();
            return list1;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Appends to a_list, without clearing it, every item of one contract that meets the same
        /// availability filter as ContratosComItensDisponiveisParaEntrega. Each item also gets the
        /// serial and equipment from the packed expedition panel entry for its contract and
        /// expedition.
        /// </summary>
        public void recuperaItensContratosEntregaParcial(List<ItemContratoEntity> a_list, bool a_naorecorrente, Guid a_contrato, bool a_visao_logistica)
        {
            bool configurationBool = new ConfiguracoesController().getConfigurationBool(LocacoesConfig.VincularEquipamentoContratoNaSeparacao);

            var conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            var command = new NpgsqlCommand();
            NpgsqlDataReader dr = null;

            conn.Open();
            try
            {

            string vewItemcontrato = a_naorecorrente ? "financas.vw_itemcontrato_locacao_naorecorrente" : "financas.vw_itemcontrato_locacao";
            // DISTINCT spans all selected columns, so an item matching several packed panel
            // entries with different serial or equipment yields one row per combination. The
            // contract id is inlined as a literal, while the equipment setting is a parameter.
            string sqlStatement = "select distinct " +
                "ic.itemcontrato, ic.codigo, ic.valor, ic.id_item_faturamento, ic.produto, ic.contrato, ic.data_previsao_locacao, ic.expedicao_locacao" +
                ", painelexpedicao.serie, painelexpedicao.equipamento " +
                " from " + vewItemcontrato + " ic" +
                // join com ra_item pois a visão logística é apenas pedidos que já foram separados.
                (a_visao_logistica ? " join estoque.ra on (ra.ra = ic.expedicao_locacao ) " : " ") +
                (a_visao_logistica ? " join estoque.ra_itens on (ra_itens.ra = ra.ra and ra_itens.status = 4 ) " : " ") +
                " left join servicos.ordensservicosobjetosservicos osos on (ic.id_item_faturamento = osos.propostaitemcontrato_id) " +
                " left join servicos.ordensservicos os on (os.ordemservico = osos.ordemservico_id) " +
                "LEFT JOIN servicos.vw_painelexpedicao_triagem painelexpedicao" +
                 "    ON (painelexpedicao.contrato = ic.contrato)" +
                 "    AND (painelexpedicao.sinal = 0)" +
                 "    AND (painelexpedicao.ra = ic.expedicao_locacao)" +
                 "    AND (painelexpedicao.situacao = " + Dalnovio.Common.Utils.Enumerations.GetEnumDescription(SituacaoOrdemExpedicaoItem.Embalado).ToQuotedStr() + ") " +
                " WHERE ic.contrato = " + a_contrato.ToQuotedStr() + " and not ic.cancelado and ( ic.ativocodigo is null or @vincula_equipamento)" +
                " and ( " + (a_visao_logistica ? " " : " not ") + " coalesce(ic.liberada_entrega_parcial,false)) and (osos.propostaitemcontrato_id is null or os.situacao = 5 or (osos.situacao_entregaretirada = 3 and not exists ( " +
                " select 1 " +
                " from servicos.ordensservicosobjetosservicos osos_2 " +
                " where osos_2.propostaitemcontrato_id = osos.propostaitemcontrato_id and "+
                " osos_2.ordemservicoobjetoservico<> osos.ordemservicoobjetoservico and "+
                " osos_2.situacao_entregaretirada not in (3) " +
                " ) " +
                " ) " +
                " ); ";

            command = new NpgsqlCommand(sqlStatement, conn);
            command.Parameters.AddWithValue("vincula_equipamento", NpgsqlDbType.Boolean, configurationBool);

            dr = command.ExecuteReader();

            while (dr.Read())
            {
                ItemContratoEntity item = new ItemContratoEntity();
                item.itemcontrato = (Guid)dr[0];
                // codigo, valor, produto and contrato are cast without a DBNull check, so a null
                // in those columns raises an exception; the other columns are checked and left at
                // their defaults when null.
                item.codigo = (string)dr[1];
                item.valor = (decimal)dr[2];
                if (!(dr[3] == DBNull.Value))
                    item.id_item_faturamento = (Guid)dr[3];
                item.produto = (Guid)dr[4];
                item.contrato = (Guid)dr[5];
                if (!(dr[6] == DBNull.Value))
                {
                    item.data_previsao_locacao = (DateTime)dr[6];
                }
                if (!(dr[7] == DBNull.Value))
                {
                    item.expedicao_locacao = (Guid)dr[7];
                }
                if (!(dr[8] == DBNull.Value))
                    item.numero_serie = dr.GetString(8);
                if (!(dr[9] == DBNull.Value))
                    item.ativocodigo = dr.GetString(9);


                a_list.Add(item);
            }

            dr.Close();
            }
            finally
            {
                conn.Close();
            }
        }



        /// <summary>
        /// Marks every item as released for partial delivery, assigns each one a new expedition id
        /// and writes its forecast date back. It then creates an expedition and refreshes the
        /// contract's business delivery data, all in one transaction. Errors are shown to the user
        /// and rolled back instead of being rethrown.
        /// </summary>
        public void atualizaLiberacaoItensContratosEntregaParcial(List<ItemContratoEntity> a_list)
        {
            var conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            var command = new NpgsqlCommand();
            NpgsqlDataReader dr = null;

            conn.Open();
            try
            {

            string sql = "";
            string sqlComplete = "";

            Guid g = Guid.NewGuid();
            DateTime? dt_liberacao=null;
            ItemContratoEntity cont = null;
            // Items are visited in ascending forecast date, with null dates first, so cont ends up
            // as the item with the latest date, and that item is passed to
            // GerarExpedicaoByItemContrato.
            foreach (ItemContratoEntity item in a_list.OrderBy(x=>x.data_previsao_locacao))
            {
                 g = Guid.NewGuid();
                 // The date is formatted with the invariant culture as yyyy-MM-dd HH:mm:ss so the
                 // literal does not depend on the machine's locale; a null date is written as SQL
                 // null.
                 sql = "update financas.itenscontratos " +
                     "  set liberada_entrega_parcial = true, " +
                     "  data_previsao_locacao =  " + (item.data_previsao_locacao == null ? "null" : string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}", item.data_previsao_locacao).ToQuotedStr()) + ", " +
                     "  expedicao_locacao =  " + g.ToQuotedStr() + 
                     " where itemcontrato = " + item.itemcontrato.ToString().ToQuotedStr() + ";";
                sqlComplete = sqlComplete + sql;
                dt_liberacao = item.data_previsao_locacao;
                cont = item;
            }

            // An empty list builds no SQL, so it is rejected here, before a transaction is
            // started; the outer finally still closes the connection.
            if (sqlComplete == string.Empty)
            {
                throw new Exception("Não foi possível montar o comando para atualizar a liberação de entrega parcial.");
            }

            var transaction = conn.BeginTransaction();
            try
            {
                command = new NpgsqlCommand(sqlComplete, conn, transaction);
                command.ExecuteNonQuery();
                // Both API calls get the same connection and transaction, so their writes are
                // committed or rolled back together with the updates above.
                APIResultSet result = this.GerarExpedicaoByItemContrato(cont, conn, transaction);
                if (!result.HasError())
                {
                    if(a_list.Count > 0)
                        result = this.atualizaDadosEntregaPedidoContrato(a_list[0].contrato, conn, transaction);

                }
                
                // A failed expedition result skips the business refresh and reaches this check
                // with its error still set, so either failure shows its message and rolls back
                // everything.
                if (result.HasError())
                {
                    result.ShowMessageIfHasError();
                    transaction.Rollback();
                }
                else
                    transaction.Commit();
            }
            catch (Exception ex)
            {
                GUI.AlertMessage(ex.Message);
                // Exceptions are shown as an alert and rolled back rather than propagated, so
                // callers do not learn of the failure from the return value.
                transaction.Rollback();
            }
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Requests a new expedition order for the item's contract with origin 10, the current
        /// session user, no service-order object and not rescheduled. Only Item.contrato is read
        /// from the item.
        /// </summary>
        private APIResultSet GerarExpedicaoByItemContrato(ItemContratoEntity Item, NpgsqlConnection a_Conn, NpgsqlTransaction a_Transaction)
        {
            APIResultSet result;
            using (APIController controller = new APIController(a_Conn, a_Transaction))
            {
                OrdemExpedicaoNovoByItemContratoAPI iapi = new OrdemExpedicaoNovoByItemContratoAPI();
                iapi.documento = Item.contrato;
                iapi.origem = 10;
                iapi.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
                iapi.ordemservicoobjetoservico = "";
                iapi.reagendado = false;
                result = controller.ExecuteAPI(iapi);


                return result;
            }
        }


        /// <summary>
        /// Checks run in order: a blank reason, then an empty list, then items from different
        /// contracts. Each returns an error result with Codigo "ERRO" instead of throwing, and only
        /// when all pass is the withdrawal sent for the first item's contract.
        /// </summary>
        public APIResultSet RetirarItensContrato(List<ItemContratoEntity> itens, string motivo = "")
        {
            return (motivo.Trim() == string.Empty)
                ? new APIResultSet { Codigo = "ERRO", Mensagem = "Deve-se informar o motivo para retirar os itens do contrato" }
                : (itens.Count < 1)
                ? new APIResultSet { Codigo = "ERRO", Mensagem = "Deve-se informar ao menos um item para retirar" }
                : !(itens.All((item) => item.contrato == itens.First().contrato))
                ? new APIResultSet { Codigo = "ERRO", Mensagem = "Os itens não possuem o mesmo contrato" }
                : new APIController().ExecuteAPI(new RetirarItensContratoAPI{
                    contrato = itens.First().contrato,
                    motivo = motivo
                }.SetItens(itens));
        }

        /// <summary>
        /// Lists the contract's items that are not cancelled or processed and whose expedition
        /// order is open, separating or separated. An item without an expedition gets status 0
        /// through COALESCE and qualifies only if one of those enum values is 0. Items are also
        /// excluded when any expedition item already references a service object. The first column
        /// of each returned record is cast to Guid.
        /// </summary>
        public IEnumerable<Guid> ItensQuePodemSerRetiradosDoContrato(Guid contrato)
        {
            return SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor()
                .ExecSQL(@"
SELECT DISTINCT ic.itemcontrato
FROM financas.itenscontratos ic
LEFT JOIN estoque.ra
  ON ra.ra = ic.expedicao_locacao
LEFT JOIN estoque.ra_itens ra_item
  ON ra_item.ra = ra.ra
WHERE (ic.contrato = @contrato)
  AND (NOT COALESCE(ic.cancelado, FALSE))
  AND (COALESCE(ra.status, 0) IN (@aberta, @separando, @separado))
  AND NOT EXISTS (SELECT 1 FROM estoque.ra_itens ri WHERE ri.ra = ra.ra AND ri.objetoservicobase IS NOT NULL)
  AND NOT(ic.processado)
                ", new NpgsqlParameter("contrato", contrato),
                    new NpgsqlParameter("aberta", (object)(int)SituacaoOrdemExpedicao.Aberta),
                    new NpgsqlParameter("separando", (object)(int)SituacaoOrdemExpedicao.Separando),
                    new NpgsqlParameter("separado", (object)(int)SituacaoOrdemExpedicao.Separado))
                .Select(rec  => (Guid)rec[0].Item2);
        }

        /// <summary>
        /// Runs the business-data refresh for the contract on the caller's connection and
        /// transaction, so its changes follow the caller's commit or rollback.
        /// </summary>
        private APIResultSet atualizaDadosEntregaPedidoContrato(Guid a_contrato, NpgsqlConnection a_Conn, NpgsqlTransaction a_Transaction)
        {
            APIResultSet result;
            using (APIController controller = new APIController(a_Conn, a_Transaction))
            {
                NegocioAtualizaDadosNegocioContratoAPI iapi = new NegocioAtualizaDadosNegocioContratoAPI();
                iapi.contrato = a_contrato;
                result = controller.ExecuteAPI(iapi);

                return result;
            }
        }

        public ItemContratoController()
        {
        }
    }
}
