// Stand-in for the EF6 provider for Npgsql (EntityFramework6.Npgsql is not served): writes the
// PostgreSQL SQL of EF's command trees (query, insert, update, delete) into an NpgsqlCommand,
// every value as a parameter.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using NpgsqlTypes;

namespace Npgsql
{
    internal class NpgsqlSqlGenerator
    {
        readonly NpgsqlCommand command;
        readonly Dictionary<string, SqlRow> scope = new Dictionary<string, SqlRow>();
        int aliases;

        public NpgsqlSqlGenerator(NpgsqlCommand command) { this.command = command; }

        public void Generate(DbCommandTree tree)
        {
            foreach (var parameter in tree.Parameters)
                command.Parameters.Add(new NpgsqlParameter(parameter.Key, DbType(parameter.Value)));
            switch (tree)
            {
                case DbQueryCommandTree query:
                    command.CommandText = Relation(query.Query, Alias()).ToString();
                    break;
                case DbInsertCommandTree insert:
                    var sets = insert.SetClauses.Cast<DbSetClause>().ToList();
                    command.CommandText = "INSERT INTO " + Target(insert.Target) + (sets.Count == 0 ? " DEFAULT VALUES"
                        : " (" + string.Join(", ", sets.Select(s => Row(s.Property).Self)) + ") VALUES (" + string.Join(", ", sets.Select(SetValue)) + ")")
                        + Returning(insert.Returning);
                    break;
                case DbUpdateCommandTree update:
                    var table = Target(update.Target);
                    var assignments = update.SetClauses.Cast<DbSetClause>().Select(s => Row(s.Property).Self + " = " + SetValue(s)).ToList();
                    if (assignments.Count == 0)   // nothing changes, but the row must still be matched and counted
                    {
                        var first = SqlRow.Quote(((DbScanExpression)update.Target.Expression).Target.ElementType.KeyMembers[0].Name);
                        assignments.Add(first + " = " + first);
                    }
                    command.CommandText = "UPDATE " + table + " SET " + string.Join(", ", assignments)
                        + " WHERE " + Expr(update.Predicate) + Returning(update.Returning);
                    break;
                case DbDeleteCommandTree delete:
                    command.CommandText = "DELETE FROM " + Target(delete.Target) + " WHERE " + Expr(delete.Predicate);
                    break;
                default:
                    throw new NotSupportedException("Command tree " + tree.GetType().Name);
            }
        }

        string Alias() => "T" + ++aliases;

        // Statements that change a table name its columns without an alias.
        string Target(DbExpressionBinding target)
        {
            scope[target.VariableName] = new SqlRow(null);
            return Table(((DbScanExpression)target.Expression).Target);
        }

        // A value written into a column takes the column's type when it is NULL or a string.
        string SetValue(DbSetClause set) =>
            set.Value is DbConstantExpression constant ? Parameter(constant.Value, constant.ResultType, true)
            : set.Value is DbNullExpression ? "NULL" : Expr(set.Value);

        string Returning(DbExpression returning)
        {
            if (returning == null)
                return "";
            var columns = new List<KeyValuePair<string, string>>();
            Columns(returning, null, columns);
            return " RETURNING " + string.Join(", ", columns.Select(c => c.Key + " AS " + SqlRow.Quote(c.Value)));
        }

        static string Table(EntitySetBase set)
        {
            var definingQuery = (set as EntitySet)?.DefiningQuery;
            if (definingQuery != null)
                return "(" + definingQuery + ")";
            var schema = set.Schema ?? set.EntityContainer.Name;
            // Code First names "dbo" when no schema is given: leave it to the search_path then.
            return (schema == "dbo" ? "" : SqlRow.Quote(schema) + ".") + SqlRow.Quote(set.Table ?? set.Name);
        }

        // A relational expression as a SELECT statement; alias names its FROM item where it has one.
        SqlSelect Relation(DbExpression e, string alias)
        {
            var element = ((CollectionType)e.ResultType.EdmType).TypeUsage.EdmType;
            SqlSelect s;
            switch (e)
            {
                case DbScanExpression scan:
                    return new SqlSelect(Table(scan.Target) + " AS " + SqlRow.Quote(alias), new SqlRow(alias), element);
                case DbFilterExpression filter:
                    s = Input(filter.Input, x => x.Bare);
                    s.Where.Add(Expr(filter.Predicate));
                    return s;
                case DbProjectExpression project:
                    s = Input(project.Input, x => x.Columns == null && x.GroupBy == null && x.Limit == null && x.Offset == null && !x.Distinct);
                    Columns(project.Projection, null, s.Columns = new List<KeyValuePair<string, string>>());
                    s.Element = element;
                    return s;
                case DbSortExpression sort:
                    s = Input(sort.Input, x => x.Columns == null && x.GroupBy == null && x.Limit == null && x.Offset == null && !x.Distinct);
                    s.OrderBy = OrderBy(sort.SortOrder);
                    return s;
                case DbSkipExpression skip:
                    s = Input(skip.Input, x => x.Columns == null && x.GroupBy == null && x.Limit == null && x.Offset == null && !x.Distinct);
                    s.OrderBy = OrderBy(skip.SortOrder);
                    s.Offset = Expr(skip.Count);
                    return s;
                case DbLimitExpression limit:
                    if (limit.WithTies)
                        throw new NotSupportedException("LIMIT WITH TIES");
                    s = Relation(limit.Argument, alias);
                    if (s.Limit != null)
                        s = Wrap(s, alias);
                    s.Limit = Expr(limit.Limit);
                    return s;
                case DbDistinctExpression distinct:
                    s = Relation(distinct.Argument, alias);
                    if (s.Limit != null || s.Offset != null || s.OrderBy != null)
                        s = Wrap(s, alias);
                    s.Distinct = true;
                    return s;
                case DbGroupByExpression group:
                    s = Relation(group.Input.Expression, group.Input.VariableName);
                    if (!s.Bare)
                        s = Wrap(s, group.Input.VariableName);
                    scope[group.Input.VariableName] = scope[group.Input.GroupVariableName] = s.Row;
                    var names = ((RowType)element).Properties;
                    var keys = group.Keys.Select(Expr).ToList();
                    s.Columns = keys.Select((k, i) => new KeyValuePair<string, string>(k, names[i].Name))
                        .Concat(group.Aggregates.Select((a, i) => new KeyValuePair<string, string>(Aggregate(a), names[keys.Count + i].Name))).ToList();
                    if (keys.Count > 0)
                        s.GroupBy = string.Join(", ", keys);
                    s.Element = element;
                    return s;
                case DbJoinExpression join:
                    var left = FromItem(join.Left);
                    var right = FromItem(join.Right);
                    var kind = join.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN "
                        : join.ExpressionKind == DbExpressionKind.LeftOuterJoin ? " LEFT OUTER JOIN " : " FULL OUTER JOIN ";
                    return new SqlSelect(left + kind + right + " ON " + Expr(join.JoinCondition), Record(join.Left, join.Right), element);
                case DbCrossJoinExpression cross:
                    return new SqlSelect(string.Join(" CROSS JOIN ", cross.Inputs.Select(FromItem).ToList()), Record(cross.Inputs.ToArray()), element);
                case DbApplyExpression apply:
                    var input = FromItem(apply.Input);
                    var applied = Relation(apply.Apply.Expression, apply.Apply.VariableName);
                    applied = Wrap(applied, apply.Apply.VariableName);
                    scope[apply.Apply.VariableName] = applied.Row;
                    return new SqlSelect(input + (apply.ExpressionKind == DbExpressionKind.CrossApply
                        ? " CROSS JOIN LATERAL " + applied.From : " LEFT OUTER JOIN LATERAL " + applied.From + " ON TRUE"),
                        Record(apply.Input, apply.Apply), element);
                case DbUnionAllExpression _:
                case DbIntersectExpression _:
                case DbExceptExpression _:
                    var set = (DbBinaryExpression)e;
                    var op = e is DbUnionAllExpression ? " UNION ALL " : e is DbIntersectExpression ? " INTERSECT " : " EXCEPT ";
                    return new SqlSelect("((" + Relation(set.Left, Alias()) + ")" + op + "(" + Relation(set.Right, Alias()) + ")) AS " + SqlRow.Quote(alias),
                        RowOf(alias, element), element);
                case DbNewInstanceExpression rows:
                    var selects = rows.Arguments.Select(r =>
                    {
                        var columns = new List<KeyValuePair<string, string>>();
                        Columns(r, null, columns);
                        return "SELECT " + string.Join(", ", columns.Select(c => c.Key + " AS " + SqlRow.Quote(c.Value)));
                    }).ToList();
                    return new SqlSelect("(" + string.Join(" UNION ALL ", selects) + ") AS " + SqlRow.Quote(alias), RowOf(alias, element), element);
                default:
                    throw new NotSupportedException("Relational expression " + e.ExpressionKind);
            }
        }

        static SqlRow RowOf(string alias, EdmType element) =>
            element is PrimitiveType || element is EnumType ? new SqlRow(alias, "X") : new SqlRow(alias);

        static SqlSelect Wrap(SqlSelect s, string alias) =>
            new SqlSelect("(" + s + ") AS " + SqlRow.Quote(alias), RowOf(alias, s.Element), s.Element);

        // The input of a node: merged into the node's statement when canMerge says so, else a subquery.
        SqlSelect Input(DbExpressionBinding binding, Func<SqlSelect, bool> canMerge)
        {
            var s = Relation(binding.Expression, binding.VariableName);
            if (!canMerge(s))
                s = Wrap(s, binding.VariableName);
            scope[binding.VariableName] = s.Row;
            return s;
        }

        // An input of a join: a table, a nested join, or a subquery.
        string FromItem(DbExpressionBinding binding)
        {
            var s = Relation(binding.Expression, binding.VariableName);
            if (!s.Bare || s.Where.Count > 0)
                s = Wrap(s, binding.VariableName);
            scope[binding.VariableName] = s.Row;
            return s.Row.IsRecord ? "(" + s.From + ")" : s.From;
        }

        SqlRow Record(params DbExpressionBinding[] inputs) =>
            new SqlRow(inputs.ToDictionary(i => i.VariableName, i => scope[i.VariableName]));

        string OrderBy(IList<DbSortClause> clauses) =>
            string.Join(", ", clauses.Select(c => Expr(c.Expression) + (c.Ascending ? " ASC" : " DESC")));

        // The columns of a projected value: one for a primitive value, one per member for a row.
        void Columns(DbExpression e, string name, List<KeyValuePair<string, string>> columns)
        {
            if (e is DbNewInstanceExpression instance && instance.ResultType.EdmType is StructuralType type)
            {
                var properties = type.Members.OfType<EdmProperty>().ToList();
                for (int i = 0; i < properties.Count; i++)
                    Columns(instance.Arguments[i], name == null ? properties[i].Name : name + "." + properties[i].Name, columns);
            }
            else if (e.ResultType.EdmType is PrimitiveType || e.ResultType.EdmType is EnumType)
                columns.Add(new KeyValuePair<string, string>(Expr(e), name ?? "X"));
            else
                Row(e).Flatten(e.ResultType.EdmType, name, columns);
        }

        SqlRow Row(DbExpression e)
        {
            if (e is DbVariableReferenceExpression variable)
                return scope[variable.VariableName];
            if (e is DbPropertyExpression property)
                return Row(property.Instance).Member(property.Property.Name);
            throw new NotSupportedException("Row of " + e.ExpressionKind);
        }

        string Aggregate(DbAggregate aggregate)
        {
            var function = (aggregate as DbFunctionAggregate) ?? throw new NotSupportedException("Aggregate " + aggregate.GetType().Name);
            var name = function.Function.Name;
            string sql = (name == "Count" || name == "BigCount" ? "count" : name == "StDev" ? "stddev_samp" : name == "StDevP" ? "stddev_pop"
                : name == "Var" ? "var_samp" : name == "VarP" ? "var_pop" : name.ToLowerInvariant())
                + "(" + (function.Distinct ? "DISTINCT " : "") + string.Join(", ", function.Arguments.Select(Expr)) + ")";
            // PostgreSQL widens count, sum and avg; the EDM result type is kept.
            return name == "Max" || name == "Min" ? sql : "CAST(" + sql + " AS " + CastType(aggregate.ResultType) + ")";
        }

        string Expr(DbExpression e)
        {
            switch (e)
            {
                case DbConstantExpression constant:
                    return Parameter(constant.Value, constant.ResultType, false);
                case DbNullExpression _:   // a string NULL stays untyped, so it also matches json or varchar columns
                    var nullType = CastType(e.ResultType);
                    return nullType == "text" ? "NULL" : "CAST(NULL AS " + nullType + ")";
                case DbParameterReferenceExpression parameter:
                    return "@" + parameter.ParameterName;
                case DbPropertyExpression property when property.Instance is DbNewInstanceExpression instance:
                    return Expr(instance.Arguments[((StructuralType)instance.ResultType.EdmType).Members.IndexOf(property.Property)]);
                case DbVariableReferenceExpression _:
                case DbPropertyExpression _:
                    return Row(e).Self;
                case DbComparisonExpression comparison:
                    var op = e.ExpressionKind == DbExpressionKind.Equals ? " = " : e.ExpressionKind == DbExpressionKind.NotEquals ? " <> "
                        : e.ExpressionKind == DbExpressionKind.LessThan ? " < " : e.ExpressionKind == DbExpressionKind.LessThanOrEquals ? " <= "
                        : e.ExpressionKind == DbExpressionKind.GreaterThan ? " > " : " >= ";
                    return "(" + Expr(comparison.Left) + op + Expr(comparison.Right) + ")";
                case DbAndExpression and:
                    return "(" + Expr(and.Left) + " AND " + Expr(and.Right) + ")";
                case DbOrExpression or:
                    return "(" + Expr(or.Left) + " OR " + Expr(or.Right) + ")";
                case DbNotExpression not:
                    return "(NOT " + Expr(not.Argument) + ")";
                case DbIsNullExpression isNull:
                    return "(" + Expr(isNull.Argument) + " IS NULL)";
                case DbArithmeticExpression arithmetic:
                    if (e.ExpressionKind == DbExpressionKind.UnaryMinus)
                        return "(-" + Expr(arithmetic.Arguments[0]) + ")";
                    var sign = e.ExpressionKind == DbExpressionKind.Plus ? " + " : e.ExpressionKind == DbExpressionKind.Minus ? " - "
                        : e.ExpressionKind == DbExpressionKind.Multiply ? " * " : e.ExpressionKind == DbExpressionKind.Divide ? " / " : " % ";
                    return "(" + string.Join(sign, arithmetic.Arguments.Select(Expr)) + ")";
                case DbLikeExpression like:
                    var escape = like.Escape is DbConstantExpression c ? "'" + ((string)c.Value).Replace("'", "''") + "'"
                        : like.Escape is DbNullExpression ? "''" : Expr(like.Escape);
                    return "(" + Expr(like.Argument) + " LIKE " + Expr(like.Pattern) + " ESCAPE " + escape + ")";
                case DbInExpression @in:
                    return @in.List.Count == 0 ? "FALSE" : "(" + Expr(@in.Item) + " IN (" + string.Join(", ", @in.List.Select(Expr)) + "))";
                case DbCaseExpression @case:
                    return "(CASE" + string.Concat(@case.When.Select((w, i) => " WHEN " + Expr(w) + " THEN " + Expr(@case.Then[i])))
                        + " ELSE " + Expr(@case.Else) + " END)";
                case DbCastExpression cast:
                    return "CAST(" + Expr(cast.Argument) + " AS " + CastType(e.ResultType) + ")";
                case DbIsEmptyExpression isEmpty:
                    return "(NOT EXISTS (" + Relation(isEmpty.Argument, Alias()) + "))";
                case DbElementExpression single:
                    return "(" + Relation(single.Argument, Alias()) + ")";
                case DbFunctionExpression function:
                    var arguments = function.Arguments.Select(Expr).ToList();
                    if (function.Function.NamespaceName == "Edm")
                        return NpgsqlFunctions.Canonical(function.Function.Name, arguments, CastType(e.ResultType));
                    var schema = function.Function.Schema;
                    var functionName = function.Function.StoreFunctionNameAttribute ?? function.Function.Name;
                    return (function.Function.BuiltInAttribute ? functionName
                        : (schema == null ? "" : SqlRow.Quote(schema) + ".") + SqlRow.Quote(functionName)) + "(" + string.Join(", ", arguments) + ")";
                default:
                    throw new NotSupportedException("Expression " + e.ExpressionKind);
            }
        }

        // Every value goes to PostgreSQL as a parameter. A string written into a column is sent
        // untyped, so PostgreSQL takes the column's type (json, varchar, ...).
        string Parameter(object value, TypeUsage type, bool written)
        {
            var name = "c__" + command.Parameters.Count;
            var dbType = DbType(type);
            command.Parameters.Add(new NpgsqlParameter(name, written && dbType == NpgsqlDbType.Text ? NpgsqlDbType.Unknown : dbType) { Value = ToStore(value) });
            return "@" + name;
        }

        public static object ToStore(object value) =>
            value == null ? DBNull.Value : value is Enum ? Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType())) : value;

        static PrimitiveType Primitive(TypeUsage type) =>
            type.EdmType as PrimitiveType ?? (type.EdmType as EnumType)?.UnderlyingType ?? throw new NotSupportedException("Type " + type.EdmType.Name);

        static string CastType(TypeUsage type)
        {
            var primitive = Primitive(type);
            return primitive.NamespaceName == "Npgsql" ? primitive.Name : NpgsqlProviderManifest.StoreTypeName(primitive.PrimitiveTypeKind);
        }

        static NpgsqlDbType DbType(TypeUsage type)
        {
            switch (CastType(type))
            {
                case "bool": return NpgsqlDbType.Boolean;
                case "int2": return NpgsqlDbType.Smallint;
                case "int4": return NpgsqlDbType.Integer;
                case "int8": return NpgsqlDbType.Bigint;
                case "float4": return NpgsqlDbType.Real;
                case "float8": return NpgsqlDbType.Double;
                case "numeric": return NpgsqlDbType.Numeric;
                case "uuid": return NpgsqlDbType.Uuid;
                case "varchar": return NpgsqlDbType.Varchar;
                case "bpchar": return NpgsqlDbType.Char;
                case "json": return NpgsqlDbType.Json;
                case "jsonb": return NpgsqlDbType.Jsonb;
                case "bytea": return NpgsqlDbType.Bytea;
                case "timestamp": return NpgsqlDbType.Timestamp;
                case "timestamptz": return NpgsqlDbType.TimestampTz;
                case "date": return NpgsqlDbType.Date;
                case "time": return NpgsqlDbType.Time;
                case "interval": return NpgsqlDbType.Interval;
                default: return NpgsqlDbType.Text;
            }
        }
    }
}
