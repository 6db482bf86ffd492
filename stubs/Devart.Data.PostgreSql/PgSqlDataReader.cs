// Stand-in for Devart's PgSqlDataReader (Devart is not served): forward reading by column name.
using Npgsql;

namespace Devart.Data.PostgreSql
{
    public class PgSqlDataReader
    {
        private readonly NpgsqlDataReader inner;

        internal PgSqlDataReader(NpgsqlDataReader inner)
        {
            this.inner = inner;
        }

        public bool HasRows => inner.HasRows;

        public object this[string name] => inner[name];

        public bool Read()
        {
            return inner.Read();
        }

        public void Close()
        {
            inner.Close();
        }
    }
}
