/*
 * Runs a PostgreSQL function by joining schema, function name and argument text into a select
 * statement, on the connection from DataBaseConnSingleton, with the optional Conn and Transaction
 * passed along. ExecuteAPIFunction reads the mensagem field of the function's result as an
 * APIResultSet. ExecuteFunction ignores the result and reports only success or the exception
 * message.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Npgsql;
using System;

namespace Dalnovio.API
{
    public class APIRepository
    {
        NpgsqlConnection Conn;
        NpgsqlTransaction Transaction;

        public APIRepository(NpgsqlConnection a_conn = null, NpgsqlTransaction a_transaction = null)
        {
            this.Conn = a_conn;
            this.Transaction = a_transaction;
        }

        public APIResultSet ExecuteAPIFunction(string a_function, string a_schema, string a_parametro)
        {
            // The parentheses around the call let .mensagem select one field of the composite
            // value the function returns.
            var sql = "select (" + a_schema + "." + a_function + "(" + a_parametro + ")).mensagem";
            var map = SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().OpenJsonSQL<APIResultSet>(sql, null, Conn, Transaction);
            return map;
        }

        public APIResultSet ExecuteFunction(string a_function, string a_schema, string a_parametro)
        {

            var sql = "select (" + a_schema + "." + a_function + "(" + a_parametro + "))";
            try
            {
                SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().OpenSQL(sql, null, Conn, Transaction);
            }
            catch (Exception e)
            {
                // Any exception becomes an ERRO result carrying its message, so callers check
                // HasError instead of catching.
                return new APIResultSet()
                {
                    Codigo = "ERRO",
                    Mensagem = e.Message
                };
            }


            return new APIResultSet()
            {
                Codigo = "OK"
            };
        }
    }
}
