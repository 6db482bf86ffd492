/*
 * Manages the assembly items of an order. Insert first reads crm.negocios to learn whether the
 * deal behind the item's documento already has a contract. It then sends the new-item payload
 * through APIController, but once a contract exists, only users whose Contrato-module permissions
 * allow AdicionarItemMontagem may add the item. The other write methods forward parser payloads to
 * the API, and RetornaProdutosMontagem reads the distinct products of the proposal tied to a
 * contract.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;

using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Npgsql;
using Dalnovio.Common.Database;
using Dalnovio.API;
using Dalnovio.Framework.CoreApplication;
#endregion

namespace Dalnovio.Feature.Negocio
{
    public class PedidoItemMontagemController : YodaController<PedidoItemMontagemEntity>
    {
        /// <summary>
        /// Each Insert call assigns a new AcessoPerfilUsuarioController here, so this property
        /// holds the instance from the most recent call.
        /// </summary>
        public AcessoPerfilUsuarioController AcessoController { get; private set; }
        public APIResultSet Insert(PedidoItemMontagemEntity a_entity)
        {
            var conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            var comm = new NpgsqlCommand();

            NpgsqlDataReader dr = null;
            bool processado = false;
            try
            {
                conn.Open();
                // processado is true when the deal row has id_contrato filled. If no row matches,
                // Read returns false and processado stays false, so the item is added without any
                // permission check.
                string sqlComando = "select id_contrato is not null as processado from crm.negocios where documento =  @documento";
                comm = new NpgsqlCommand(sqlComando, conn);
                comm.Parameters.Add(new NpgsqlParameter("documento", a_entity.documento));
                dr = comm.ExecuteReader();
                if (dr.Read())
                    processado = (bool)dr[0];
                dr.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs whether or not the query threw, so the connection is closed before any API
                // request is made.
                conn.Close();
                dr?.Close();
            }

            using (APIController controller = new APIController())
            {
                AcessoController = new AcessoPerfilUsuarioController();
                // Permissions are loaded on every call, although they are consulted only when
                // processado is true.
                var permissoes = AcessoController.ReturnPermissoes(ModuloAcessoPerfilUsuario.Contrato);
                if (!processado)
                {
                    return controller.ExecuteAPI(a_entity.ParserToItemMontagemNovoAPI());
                }
                else
                {
                    if (AcessoController.TemPermissao(permissoes, OperacaoAcessoPerfilUsuario.AdicionarItemMontagem, true))
                    {
                        return controller.ExecuteAPI(a_entity.ParserToItemMontagemNovoAPI());
                    }
                    else
                    {
                        // Without permission no request is sent. A locally built result with
                        // Codigo "ERRO" and a message is returned instead, so callers must inspect
                        // Codigo rather than expect an exception.
                        APIResultSet resultado = new APIResultSet();
                        resultado.Codigo = "ERRO";
                        resultado.Mensagem = "Usuário sem Permissão para Acessar esta Funcionalidade!";
                        return resultado;
                    }
                }
            }
        }

        /// <summary>
        /// GerarFatura and GerarRPS differ only in the parser that shapes the payload; both return
        /// the API result as is.
        /// </summary>
        public APIResultSet GerarFatura(PedidoItemMontagemEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToItemMontagemFaturaAPI());
            }
        }

        public APIResultSet GerarRPS(PedidoItemMontagemEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToItemMontagemRPSAPI());
            }
        }

        public APIResultSet Update(PedidoItemMontagemEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToItemMontagemAlterarAPI());
        }

        public APIResultSet Delete(PedidoItemMontagemEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToItemMontagemExcluirAPI());
        }

        public List<PropostaItemEntity> RetornaProdutosMontagem(System.Guid contrato)
        {
            var prodMontagemRepo = new YodaViewDTO<PropostaItemEntity>();

            string sqlComando;

            // Keeps linha_tipo 2 lines from the document items of the proposal option tied to the
            // contract. DISTINCT ON with ORDER BY object_codigo yields one row per product code;
            // for example, three lines sharing a code collapse to one, and PostgreSQL picks which
            // of them.
            sqlComando = " SELECT distinct on(i.object_codigo) " +
                         "        i.documentoitem, " +
                         "        i.object_codigo, " +
                         "        i.object_descricao " +
                         "   FROM ns.documentositens i" +
                         "   JOIN crm.negociospropostas p " +
                         "     ON p.propostaopcao = i.id_documento_associado " +
                         "   JOIN crm.negocios n " +
                         "     ON n.documento = p.documento" +
                         "  WHERE i.linha_tipo = 2 " +
                         "    AND n.id_contrato = @contrato" +
                         "  ORDER BY i.object_codigo ";

            // Each result row arrives as a list of column-name and value pairs, and the delegate
            // copies them onto a new PropostaItemEntity through SetPropertyValue, matching by
            // column name.
            return prodMontagemRepo.FillDTOList(SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(sqlComando, new NpgsqlParameter("contrato", contrato)),
                                                delegate(List<Tuple<string, object>> res)
                                                {
                                                    var docitem = new PropostaItemEntity();
                                                    res.ForEach(delegate(Tuple<string, object> field)
                                                    {
                                                        docitem.SetPropertyValue(field.Item1, field.Item2);
                                                    });
                                                    return docitem;
                                                }).ToList();
        }
    }
}
