// Stand-in for the EF6 provider for Npgsql (EntityFramework6.Npgsql is not served): what a
// command tree variable stands for in the SQL being built. Either the columns of one FROM item
// (an alias, and a column-name prefix for nested members, which are flattened to "a.b" columns)
// or, for joins, a record of the rows of the joined inputs.
using System.Collections.Generic;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;

namespace Npgsql
{
    internal class SqlRow
    {
        readonly string alias, path;
        readonly Dictionary<string, SqlRow> members;

        public SqlRow(string alias, string path = null) { this.alias = alias; this.path = path; }

        public SqlRow(Dictionary<string, SqlRow> members) { this.members = members; }

        public bool IsRecord => members != null;

        public SqlRow Member(string name) =>
            members != null ? members[name] : new SqlRow(alias, path == null ? name : path + "." + name);

        // The column this row stands for, when its type is primitive.
        public string Self => (alias == null ? "" : Quote(alias) + ".") + Quote(path ?? "X");

        // Lists every primitive column of a row of the given type, named by its path.
        public void Flatten(EdmType type, string name, List<KeyValuePair<string, string>> columns)
        {
            if (type is PrimitiveType || type is EnumType)
            {
                columns.Add(new KeyValuePair<string, string>(Self, name ?? "X"));
                return;
            }
            foreach (var property in ((StructuralType)type).Members.OfType<EdmProperty>())
                Member(property.Name).Flatten(property.TypeUsage.EdmType, name == null ? property.Name : name + "." + property.Name, columns);
        }

        public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";
    }
}
