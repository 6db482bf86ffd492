// Stand-in for Devart's PgSqlParameterCollection (Devart is not served). Text values go to the
// server untyped, so it casts them to the column's or operand's type (uuid, numeric, timestamp);
// a PgSqlBlob goes as bytea; other values as Npgsql maps them.
using System.Collections.Generic;
using Npgsql;
using NpgsqlTypes;

namespace Devart.Data.PostgreSql
{
    public class PgSqlParameterCollection
    {
        private readonly List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

        public void Add(string parameterName, object value)
        {
            items.Add(new KeyValuePair<string, object>(parameterName, value));
        }

        internal void CopyTo(NpgsqlParameterCollection target)
        {
            foreach (var item in items)
            {
                var value = item.Value is PgSqlBlob blob ? blob.Value : item.Value;
                var parameter = new NpgsqlParameter(item.Key, value ?? System.DBNull.Value);
                if (value is string) parameter.NpgsqlDbType = NpgsqlDbType.Unknown;
                target.Add(parameter);
            }
        }
    }
}
