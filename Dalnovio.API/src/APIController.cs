/*
 * Holds an optional connection and transaction and forwards each call to a new APIRepository built
 * from them. The model overload takes the function name, schema and serialized argument from the
 * APIModel itself. The string overload takes caller-supplied argument text and reports only
 * success or failure.
 */
using Dalnovio.Common.Utils;
using Npgsql;
using System;

namespace Dalnovio.API
{
    public class APIController : IDisposable
    {
        public NpgsqlConnection Conn { get; set; }
        public NpgsqlTransaction Transaction { get; set; }
        /// <summary>
        /// Dispose does nothing, so Conn and Transaction stay open and remain the caller's to
        /// close.
        /// </summary>
        public void Dispose()
        {
        }

        public APIController(NpgsqlConnection a_conn = null, NpgsqlTransaction a_transaction = null)
        {
            this.Conn = a_conn;
            this.Transaction = a_transaction;
        }

        public APIResultSet ExecuteAPI(APIModel a_model)
        {
            APIRepository repository = new APIRepository(Conn, Transaction);
            return repository.ExecuteAPIFunction(a_model.GetName(), a_model.GetSchema(), a_model.GetParameters());
        }

        /// <summary>
        /// The parametros text is inserted into the SQL verbatim, and a successful call returns OK
        /// with no message.
        /// </summary>
        public APIResultSet ExecuteAPI(string a_schema, string a_function, string parametros)
        {
            APIRepository repository = new APIRepository(Conn, Transaction);
            return repository.ExecuteFunction(a_function, a_schema, parametros);
        }

    }
}
