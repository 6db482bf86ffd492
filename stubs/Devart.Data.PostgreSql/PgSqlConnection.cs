// Stand-in for Devart's PgSqlConnection (Devart is not served): a connection that can be opened
// again after Close/Dispose and holds one transaction, begun, committed and rolled back on it.
// Hands on to Npgsql.
using System;
using Npgsql;

namespace Devart.Data.PostgreSql
{
    public class PgSqlConnection : IDisposable
    {
        internal NpgsqlConnection Inner;
        internal NpgsqlTransaction Transaction;

        public PgSqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }

        public void Open()
        {
            Close();
            Inner = new NpgsqlConnection(ConnectionString);
            Inner.Open();
        }

        public PgSqlCommand CreateCommand()
        {
            return new PgSqlCommand(this);
        }

        public void BeginTransaction()
        {
            Transaction = Inner.BeginTransaction();
        }

        public void Commit()
        {
            Transaction.Commit();
            Transaction = null;
        }

        // Nothing to undo when no transaction was begun (e.g. Open failed).
        public void Rollback()
        {
            if (Transaction == null) return;
            Transaction.Rollback();
            Transaction = null;
        }

        public void Close()
        {
            Transaction = null;
            Inner?.Dispose();
            Inner = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
