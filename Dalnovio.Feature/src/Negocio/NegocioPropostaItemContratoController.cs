/*
 * Links assembly items to proposal contract items by writing rows straight into the database.
 * inserirItensNaMontagem concatenates one INSERT per list entry into a single script, then runs
 * the whole script in one transaction on the shared connection, so either every row is stored or
 * none is.
 */
#region Using Directives
using System;
using System.Collections.Generic;

using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Npgsql;
using Dalnovio.Common.Database;
using Dalnovio.API;
#endregion

namespace Dalnovio.Feature.Negocio
{
    internal class NegocioPropostaItemContratoController : YodaController<NegocioPropostaItemContratoEntity>
    {
        public void inserirItensNaMontagem(List<NegocioPropostaItemContratoEntity> a_list)
        {
            var conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            var comm = new NpgsqlCommand();
            conn.Open();
            String sqlComando = string.Empty;
            String SqlComplessivo = string.Empty;
            foreach (var item in a_list)
            {
                // Each entry yields one statement ending in a semicolon, with both ids converted
                // to text and quoted by ToQuotedStr; for example, two entries give a script of two
                // INSERTs.
                sqlComando = "INSERT INTO LOCACOES.PEDIDOS_ITENS_MONTAGEM_PROPOSTASITENSCONTRATOS" +
                                        "(ID_ITEM_MONTAGEM, " +
                                        "ID_PROPOSTAITEMCONTRATO) " +
                         "VALUES (" + item.item_montagem.ToString().ToQuotedStr() + "       ," +
                                     item.propostaitemcontrato.ToString().ToQuotedStr() + "); ";
                SqlComplessivo += sqlComando;
            }
            // An empty list leaves the script empty, so the command and connection are disposed
            // and an exception is thrown before any transaction starts.
            if (SqlComplessivo == string.Empty)
            {
                comm.Dispose();
                conn.Dispose();
                throw new Exception("Não foi possível inserir os itens na montagem.");
            }
            var transaction = conn.BeginTransaction();
            try
            {
                comm = new NpgsqlCommand(SqlComplessivo, conn, transaction);
                comm.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception trans)
            {
                // A failure is shown to the user and rolled back rather than rethrown, so the
                // method still returns normally to its caller.
                GUI.AlertMessage(trans.Message);
                transaction.Rollback();
            }
            finally
            {
                comm.Dispose();
                transaction.Dispose();
                conn.Dispose();
            }
        }


    }
}
