// Stand-in for the EF6 provider for Npgsql (EntityFramework6.Npgsql is not served): one SELECT
// statement being built from a command tree. Tree nodes add their clause to it while the SQL
// order of evaluation allows, otherwise the statement becomes a subquery in a new one.
using System.Collections.Generic;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using System.Text;

namespace Npgsql
{
    internal class SqlSelect
    {
        public string From;
        public SqlRow Row;
        public EdmType Element;
        public List<KeyValuePair<string, string>> Columns;
        public readonly List<string> Where = new List<string>();
        public string GroupBy, OrderBy, Limit, Offset;
        public bool Distinct;

        public SqlSelect(string from, SqlRow row, EdmType element) { From = from; Row = row; Element = element; }

        // Only FROM and WHERE so far.
        public bool Bare => Columns == null && GroupBy == null && OrderBy == null && Limit == null && Offset == null && !Distinct;

        public override string ToString()
        {
            var columns = Columns;
            if (columns == null)
                Row.Flatten(Element, null, columns = new List<KeyValuePair<string, string>>());
            var sql = new StringBuilder("SELECT ");
            if (Distinct)
                sql.Append("DISTINCT ");
            sql.Append(string.Join(", ", columns.Select(c => c.Key + " AS " + SqlRow.Quote(c.Value))));
            if (From != null)
                sql.Append(" FROM ").Append(From);
            if (Where.Count > 0)
                sql.Append(" WHERE ").Append(string.Join(" AND ", Where));
            if (GroupBy != null)
                sql.Append(" GROUP BY ").Append(GroupBy);
            if (OrderBy != null)
                sql.Append(" ORDER BY ").Append(OrderBy);
            if (Limit != null)
                sql.Append(" LIMIT ").Append(Limit);
            if (Offset != null)
                sql.Append(" OFFSET ").Append(Offset);
            return sql.ToString();
        }
    }
}
