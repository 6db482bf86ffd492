// Stand-in for Devart's PgSqlCommand (Devart is not served): text commands with :name
// parameters, run on the connection (and its open transaction) through Npgsql.
using System;
using Npgsql;

namespace Devart.Data.PostgreSql
{
    public class PgSqlCommand : IDisposable
    {
        private readonly PgSqlConnection connection;
        private NpgsqlCommand inner;

        internal PgSqlCommand(PgSqlConnection connection)
        {
            this.connection = connection;
        }

        public string CommandText { get; set; }

        public PgSqlParameterCollection Parameters { get; } = new PgSqlParameterCollection();

        private NpgsqlCommand Prepare()
        {
            inner?.Dispose();
            inner = new NpgsqlCommand(CommandText, connection.Inner, connection.Transaction);
            Parameters.CopyTo(inner.Parameters);
            return inner;
        }

        public PgSqlDataReader ExecuteReader()
        {
            return new PgSqlDataReader(Prepare().ExecuteReader());
        }

        public int ExecuteNonQuery()
        {
            return Prepare().ExecuteNonQuery();
        }

        public void Dispose()
        {
            inner?.Dispose();
        }
    }
}
