using Newtonsoft.Json;
using Dalnovio.Common.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;
using Dalnovio.Common.Utils;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Builds PostgreSQL text for the entity browser. The main table is always aliased t1, and
    /// join, order and paging clauses rely on that alias.
    /// </summary>
    public class YodaSQLConstrutorPostgreSQLAdapter : DataBaseSQLConstructorPostgresSQLAdapter, IYodaSQLConstructor
    {
        /// <summary>
        /// Retorna o SQL para executar o BROWSER de entidades
        /// </summary>
        /// <param name="a_entity">Entidade</param>
        /// <returns></returns>
        public string GetSQLForBrowserPage<Entity>(YodaViewDTO<Entity> a_entity, int a_pageSize) where Entity : YodaEntity, new()
        {
            // The clauses must stay in SELECT, JOIN, WHERE, ORDER BY, LIMIT order. A page size of
            // 1 skips the keyset paging condition, and a page size of 0 emits no LIMIT.
            string result = String.Join(Environment.NewLine,
                                GetParameterSelect(a_entity, false, a_pageSize),
                                GetParameterJoin(a_entity),
                                GetParameterWhere(a_entity, a_pageSize != 1),
                                GetParameterOrder(a_entity),
                                GetParameterLimit(a_pageSize));

            return result;
        }

        /// <summary>
        /// Retorna o SQL para executar o BROWSER de entidades
        /// </summary>
        /// <param name="a_entity">Entidade</param>
        /// <returns></returns>
        public string GetSQLForBrowserPageFulLScanCount<Entity>(YodaViewDTO<Entity> a_entity) where Entity : YodaEntity, new()
        {
            // The count query uses COUNT(1) and drops paging, ORDER BY and LIMIT, so it counts
            // every row that passes the filters.
            string result = String.Join(Environment.NewLine,
                                GetParameterSelect(a_entity, true, 0),
                                GetParameterJoin(a_entity),
                                GetParameterWhere(a_entity, false));

            return result;
        }

        /// <summary>
        /// Exec sql
        /// </summary>
        /// <param name="a_sql">Consulta sql</param>
        /// <param name="a_parameters">Parametros da consulta</param>
        /// <returns></returns>
        public List<List<Tuple<String, object>>> ExecSQL(string a_sql, params object[] a_parameters)
        {
            // Runs on the shared connection, with the parameters passed through as given.
            return SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().OpenDynamicSQL(a_sql, a_parameters);
        }

        /// <summary>
        /// Retorna o comando padrão de busca para o browser
        /// </summary>
        /// <returns>Uma String que representa comando SQL</returns>
        public String ReturnSelectPadrao<Entity>(YodaViewDTO<Entity> a_entity) where Entity : YodaEntity, new()
        {
            // Only the first TableAttribute is read, and an entity class without one makes the [0]
            // index throw. Unlike GetParameterSelect, placeholders in the table name are not
            // substituted here.
            TableAttribute TableAttributePropertyClass = (TableAttribute)a_entity.EntityContext.GetType().GetCustomAttributes(typeof(TableAttribute), true)[0];
            return String.Format("SELECT {0} FROM {1} AS {2}", ReturnField(a_entity) + Environment.NewLine, TableAttributePropertyClass.Schema + "." + TableAttributePropertyClass.Name, "t1");
        }



        /// <summary>
        /// Retorna o comando padrão de fields para o browser
        /// </summary>
        /// <returns>Uma String de field</returns>
        public String ReturnField<Entity>(YodaViewDTO<Entity> a_entity) where Entity : YodaEntity, new()
        {
            String allfieldsconcat = string.Empty;
            String fields = string.Empty;
            String fieldsTemplate = "{0} AS \"{1}\"";

            //Percorre todos os itens que serão resgatados na busca do select
            foreach (YodaViewDTOField field in a_entity.FieldsForRetrive)
            {
                //Compatibilidade para campos json
                if (field.JsonType)
                    fields = String.Format(fieldsTemplate, field.GetFieldWithAlias() + "::VARCHAR", field.GetFieldWithAlias());
                else
                    fields = String.Format(fieldsTemplate, field.GetFieldWithAlias(), field.GetFieldWithAlias());


                allfieldsconcat += allfieldsconcat.IfThenElse(allfieldsconcat == string.Empty, Environment.NewLine + fields , "," + Environment.NewLine + fields);
            }
            return allfieldsconcat;
        }

        /// <summary>
        /// Retorna a clausula SELECT
        /// Obs.:A Clausula corrente pode ser substituida por parametros
        /// </summary>
        /// <param name="a_entity">Entidade que representa as configurações de busca do fonte de dados utilizada pelo Browser</param>
        /// <param name="a_isCount">Possui opção para retornar o resultado do COUNT ao invés dos campos, assim não existe necessidade de criar dois comandos</param>
        /// <returns></returns>
        public string GetParameterSelect<Entity>(YodaViewDTO<Entity> a_entity, bool a_isCount = false, int limit = 0) where Entity : YodaEntity, new()
        {
            String result;

            // A custom query supplies its own SELECT and FROM. It receives the count flag, so it
            // must produce the count form itself.
            if (a_entity.EntityContext.UseCustomQuery())
                return a_entity.EntityContext.GetSelect(a_isCount);

            String AllFields = String.Empty;
            String Fields = String.Empty;
            String FieldsTemplate = "{0} AS \"{1}\"";

            // Dependendo do argumento a_IsCount pode se retornar fields ou aggregations
            if (!a_isCount)
            {
                //Percorre todos os itens que serão resgatados na busca do select
                foreach (YodaViewDTOField field in a_entity.FieldsForRetrive)
                {
                    //Compatibilidade para campos json
                    if (field.JsonType)
                        Fields = String.Format(FieldsTemplate, field.GetFieldWithAlias() + "::VARCHAR", field.GetFieldWithAlias());
                    else
                        Fields = String.Format(FieldsTemplate, field.GetFieldWithAlias(), field.GetFieldWithAlias());


                    AllFields += AllFields.IfThenElse(AllFields == string.Empty, Environment.NewLine + Fields, "," + Environment.NewLine + Fields);
                }
            }
            else
            {
                // With the count form, the single aggregate column QTD replaces the whole field
                // list.
                AllFields += "COUNT(1) AS QTD";
            }

            //Pega o atributo de classe que referência a tabela que será relaizado a busca no browser
            TableAttribute TableAttributePropertyClass = (TableAttribute)a_entity.EntityContext.GetType().GetCustomAttributes(typeof(TableAttribute), true)[0];

            // Only the table name receives parameter substitution; the schema is used exactly as
            // declared.
            String TableName = TableAttributePropertyClass.Name;

            //Substitui parametros na string que referência a tabela
            //Esse recurso é utilizado para customizar a tabela utilizada pelo browser em tempo de execução
            if (a_entity.Parameters != null && a_entity.Parameters.Count > 0)
            {
                // Replacements run in list order, so text inserted by an earlier pair can be
                // matched again by a later key.
                foreach (Tuple<String, String> _Parameter in a_entity.Parameters)
                {
                    TableName = TableName.Replace(_Parameter.Item1, _Parameter.Item2);
                }
            }

            // Deferred values are invoked every time the SQL is built. Each must return a string,
            // or the cast throws; a null result removes every occurrence of the key.
            if (a_entity.DeferredParameters != null && a_entity.DeferredParameters.Count > 0)
                a_entity.DeferredParameters.ForEach(t =>
                {
                    TableName = TableName.Replace(t.Item1, (String)t.Item2.Invoke());
                });

            result = String.Format("SELECT {0} FROM {1} AS {2}", AllFields + Environment.NewLine, TableAttributePropertyClass.Schema + "." + TableName, "t1");

            return result;
        }

        /// <summary>
        /// Retorna a clausula JOINS que representa os relacionamentos das entidades
        /// </summary>
        /// <param name="a_entity">Os relacionamentos estão contidos na entidade em relacionamentos</param>
        /// <returns></returns>
        private string GetParameterJoin<Entity>(YodaViewDTO<Entity> a_entity) where Entity : YodaEntity, new()
        {
            // A custom query also supplies its own joins.
            if (a_entity.EntityContext.UseCustomQuery())
                return a_entity.EntityContext.GetJoins();

            String AllJoins = String.Empty;
            String JoinTemplate = "{0} JOIN {1} AS {2} ON ({3}.{4} = {5}.{6})";
            foreach (YodaViewDTOJoin join in a_entity.Joins)
            {
                // Each join goes on its own line, and the join keyword comes from the enum
                // description of JoinType. Example: source alias t1, field id_module, target
                // ns.module as t2 on id gives "... JOIN ns.module AS t2 ON (t1.id_module =
                // t2.id)".
                AllJoins = AllJoins + Environment.NewLine + String.Format(JoinTemplate, join.JoinType.GetEnumDescription(), join.TableTarget, join.TableTargetAlias, join.TableSourceAlias, join.FieldSource, join.TableTargetAlias, join.FieldTarget);
            }

            return AllJoins;
        }

        /// <summary>
        /// Retorna a clausula "ORDER BY" que representa a ordenação dos registros
        /// </summary>
        /// <param name="a_entity">Os campos atributos da ordenação são contidos na entidade</param>
        /// <returns></returns>
        private string GetParameterOrder<Entity>(YodaViewDTO<Entity> a_entity) where Entity : YodaEntity, new()
        {
            //Construção da clausula ORDER BY
            String Order = String.Empty;
            // Columns appear in the enumeration order of FieldsForOrderBy. The paging clause walks
            // the same collection, so both must agree for keyset paging to resume at the right
            // row.
            a_entity.FieldsForOrderBy.ToList().ForEach(x => Order += Order == string.Empty ?
                (x.Value.Item2 == YodaViewOrderByDirection.Asc ? x.Value.Item1 + " ASC " : x.Value.Item1 + " DESC ") :
                ", " + (x.Value.Item2 == YodaViewOrderByDirection.Asc ? x.Value.Item1 + " ASC " : x.Value.Item1 + " DESC "));
            return String.Format(Environment.NewLine + "ORDER BY {0}", Order);
        }

        /// <summary>
        /// Retorna a clausula WHERE que implementa o resultado paginado do browser
        /// </summary>
        /// <param name="a_entity">Utiliza a informação das colunas para a ordenação da página</param>
        /// <returns></returns>
        private string GetParameterWherePage<Entity>(YodaViewDTO<Entity> a_entity) where Entity : YodaEntity, new()
        {
            String Where = String.Empty;

            //Não utiliza a clausula de paginação quando está na primeira página
            if (!a_entity.FirstPage)
            {
                // Keyset paging works from the values of the last row shown, read from
                // EntityContext. Each order column, minus its "t1." prefix, must name a property
                // of the entity; order columns from other aliases have no such property.
                String Fields = String.Empty;
                String Values = String.Empty;
                YodaViewOrderByDirection Direction = YodaViewOrderByDirection.Asc;
                String Clauses = String.Empty;
                String Prefix = String.Empty;
                Boolean Mixed = false;

                //Percorre as colunas de ordenação para ter os valores da comparação da paginação
                foreach (KeyValuePair<int, Tuple<String, YodaViewOrderByDirection>> _Order in a_entity.FieldsForOrderBy)
                {
                    //Pega o valor do parâmetro no edntity no contexto do uso da classe
                    Object _FieldValue = a_entity.EntityContext.GetType().GetProperty(_Order.Value.Item1.Replace("t1.", String.Empty)).GetValue(a_entity.EntityContext, null);

                    //Caso o campo tenha um valor válido, são montadas as listas de campo e valores da comparação
                    if (_FieldValue != null)
                    {
                        // The row-value comparison only holds when every compared column sorts the
                        // same way. A change of direction between two non-null columns switches to
                        // the OR expansion.
                        if (Fields != String.Empty && _Order.Value.Item2 != Direction) Mixed = true;
                        Direction = _Order.Value.Item2;
                        // Every value is sent as a quoted literal with its single quotes doubled,
                        // e.g. O'Brien becomes 'O''Brien'.
                        String Value = "'" + _FieldValue.ToString().Replace("'", "''") + "'";
                        // Example for nome ASC then ordem DESC, with last row Ana, 3: "(t1.nome >
                        // 'Ana') OR (t1.nome = 'Ana' AND t1.ordem < '3')".
                        Clauses += (Clauses == String.Empty ? "(" : " OR (") + Prefix + _Order.Value.Item1 + (Direction == YodaViewOrderByDirection.Asc ? " > " : " < ") + Value + ")";
                        Prefix += _Order.Value.Item1 + " = " + Value + " AND ";
                        // Columns whose last value is null are left out of both lists entirely.
                        if (Fields == String.Empty)
                        {
                            Fields = Fields + "( " + _Order.Value.Item1;
                            Values = Values + "( '" + _FieldValue.ToString().Replace("'", "''") + "'";
                        }
                        else
                        {
                            Fields = Fields + ", " + _Order.Value.Item1;
                            Values = Values + ", '" + _FieldValue.ToString().Replace("'", "''") + "'";
                        }
                    }
                }

                //Caso exista as listas válidas, é composta a comparação do SQL com o operador "<" ou ">" conforme a direção da ordenação; com direções mistas, a comparação é feita coluna a coluna
                if (Fields != String.Empty)
                {
                    Fields = Fields + ")";
                    Values = Values + ")";

                    // When all directions match, this becomes a single tuple test, e.g. "(
                    // t1.nome, t1.id) > ( 'Ana', '5')".
                    if (Mixed)
                        Where += "(" + Clauses + ")";
                    else
                        Where += Direction == YodaViewOrderByDirection.Asc ? Fields + " > " + Values : Fields + " < " + Values;
                }
            }
            return Where;
        }

        /// <summary>
        /// Retorna a composição do where que representa uma lista com os possiveis filtros e constraints a serem utilizadas no WHERE
        /// </summary>
        /// <param name="a_fields">Campos com os valores a serem comparados</param>
        /// <returns></returns>
        private string GetWhere(List<YodaViewDTOField> a_fields, string a_operator, string a_textSearch, string a_compareMode)
        {
            // Tests for each field are joined by a_operator, and the whole group is wrapped in
            // parentheses. The result is empty when no field has a value.
            String Where = String.Empty;
            int CountField = 0;
            string OperatorWhere = string.Empty;
            string CurrentValue = string.Empty;

            foreach (YodaViewDTOField field in a_fields)
            {
                //Pega o valor dependendo do processamento (filterView XOR geradorFitro)
                if (a_textSearch == String.Empty)
                {
                    // Without search text, each field uses its own filter value.
                    CurrentValue = field.GetFilterValue();
                }
                else
                {
                    // With search text, that same text is tested against every field. A null
                    // search text leaves every field empty, so nothing is emitted.
                    CurrentValue = (a_textSearch == null) ? string.Empty : a_textSearch;
                }

                //Caso não exista o valor no field o processamento do loop é ignorado para o campo em questão
                if (CurrentValue == string.Empty)
                    continue;

                //Concatena o operador caso exista mais que uma validação em operacao lógica
                if (CountField == 0)
                {
                    Where += "(";
                    OperatorWhere = "(";
                }
                else
                {
                    OperatorWhere = " " + a_operator + " (";
                }

                //Logica implementada para query não retornar nada quando for criado uma constraint, que por padrão teve como valor "@IGNORE"
                if (CurrentValue == "@IGNORE")
                {
                    // The @IGNORE value yields a FALSE test, so a constraint carrying it matches
                    // no rows.
                    Where = Where + OperatorWhere + "(FALSE))";
                    CountField++;
                    continue;
                }


                //replace '
                if (field.DataType == YodaDataType.Text)
                    CurrentValue = CurrentValue.Replace("'", "''");
                else
                    CurrentValue = CurrentValue.Replace("'", "");


                //Percorre os possíveis tipos dos valores para montar as clausulas compatíveis com a comparação adequada
                switch (field.DataType)
                {
                    case YodaDataType.Text:
                        // a_compareMode is a format with {0}; for example, " = ('{0}')" gives
                        // "((t1.nome)::VARCHAR = ('Ana'))".
                        Where = Where + OperatorWhere + "(" + field.GetFieldWithAlias() + ")::VARCHAR" + String.Format(a_compareMode, CurrentValue) + ")";
                        break;
                    case YodaDataType.Numeric:
                        // Numeric input ignores a_compareMode and is always a contains match on
                        // the column's text, with null read as 0.00. Input such as 1.234,5 becomes
                        // 1234.5 before matching.
                        Where = Where + OperatorWhere + "(COALESCE(" + field.GetFieldWithAlias() + ",0.00))::VARCHAR ILIKE '%" + CurrentValue.Replace(".", String.Empty).Replace(",", ".") + "%')";
                        break;
                    case YodaDataType.Integer:
                        Where = Where + OperatorWhere + "(" + field.GetFieldWithAlias() + ")::VARCHAR" + String.Format(a_compareMode, CurrentValue) + ")";
                        break;
                    case YodaDataType.Date:
                        // Dates are compared as DDMMYYYY text, so input slashes and dashes are
                        // removed first; dd/mm/yyyy becomes ddmmyyyy.
                        Where = Where + OperatorWhere + "TO_CHAR((" + field.GetFieldWithAlias() + "), 'DDMMYYYY')" + String.Format(a_compareMode, CurrentValue.Replace("/", String.Empty).Replace("-", String.Empty)) + ")";
                        break;
                    case YodaDataType.Time:
                        break;
                    case YodaDataType.DateTime:
                        Where = Where + OperatorWhere + "TO_CHAR((" + field.GetFieldWithAlias() + "), 'DDMMYYYY')" + String.Format(a_compareMode, CurrentValue.Replace("/", String.Empty).Replace("-", String.Empty)) + ")";
                        break;
                    case YodaDataType.HyperLink:
                        break;
                    // Only sim, não, true or false, in any case, are compared to the column. Any
                    // other text makes the test FALSE.
                    case YodaDataType.Boolean:
                        //No caso do boolean foi adicionado a verificação de dois booleanos, por que no postgres acontece o seguinte:
                        //true = 'sim'  -> retorna erro expection
                        //true = null ->  retorna nulo
                        Where = Where + OperatorWhere + "CASE WHEN ('"+ CurrentValue.ToUpper() + "') Ilike 'SIM' or ('" + CurrentValue.ToUpper() + "') ilike 'NÃO' or ('" + CurrentValue.ToUpper() + "') Ilike 'TRUE' or ('" + CurrentValue.ToUpper() + "') ilike 'FALSE'  THEN " + field.GetFieldWithAlias() + "= CASE WHEN '"+ CurrentValue.ToUpper() + "'ilike 'SIM' or '" + CurrentValue.ToUpper() + "' ilike 'TRUE'   THEN true ELSE false END  ELSE false END)";
                        break;
                }
                CountField++;
            }
            //Fecha o agrupador caso ele tenha sido iniciado durante o laço
            if (CountField > 0)
            {
                // Closes the group opened by the first field that had a value.
                Where += ")";
            }
            return Where;
        }

        /// <summary>
        /// Retorna a composição do where que representa session
        /// </summary>
        private string GetWhereSession<Entity>(YodaViewDTO<Entity> a_entity) where Entity : YodaEntity, new()
        {
            // The instance exists only to read class attributes, which the new() constraint makes
            // possible.
            Entity _instace = new Entity();

            /*Session Control*/
            if (_instace.GetType().GetCustomAttributes(typeof(YodaGroupModeAttribute), true).Count() > 0)
            {
                // Only the first YodaGroupModeAttribute is used, and its filter is built from
                // FixedFilters.
                YodaGroupModeAttribute _group = ((YodaGroupModeAttribute)_instace.GetType().GetCustomAttributes(typeof(YodaGroupModeAttribute), true)[0]);
                return _group.GroupModeSQLPolimorfismo.GetWhere(a_entity.FixedFilters);
            }

            return string.Empty;
        }

        /// <summary>
        /// Retorna a composição do where que representa as conditions
        /// </summary>
        /// <param name="a_entity">Entidade que representa as configurações de busca do fonte de dados utilizada pelo Browser</param>
        /// <returns>String que representa a composição do WHERE</returns>
        private string GetWhereCondition<Entity>(YodaViewDTO<Entity> a_entity) where Entity : YodaEntity, new()
        {
            string whereByCondition = string.Empty;

            // Null conditions are skipped, and the rest are joined with AND inside one
            // parenthesized group on a new line.
            foreach (IYodaExpCondition condiction in a_entity.Conditions)
            {
                if (condiction != null)
                    whereByCondition += whereByCondition == String.Empty ? condiction.GetSQL() : " AND " + condiction.GetSQL();
            }

            if (whereByCondition != String.Empty)
            {
                whereByCondition = Environment.NewLine + "(" + whereByCondition + ")";
            }

            return whereByCondition;
        }

        /// <summary>
        /// Retorna a clausula WHERE todas composições possíveis
        /// </summary>
        /// <param name="a_entity">Entidade que representa as configurações de busca do fonte de dados utilizada pelo Browser</param>
        /// <param name="a_includePaging">Flag para indicar se deve ser acrescentada a cluasula de wherePage</param>
        /// <returns></returns>
        private string GetParameterWhere<Entity>(YodaViewDTO<Entity> a_entity, bool a_includePaging = true) where Entity : YodaEntity, new()
        {
            String Where = String.Empty;
            String SessionFilter = String.Empty;
            String ConstraintFilter = String.Empty;
            String FilterView = String.Empty;
            String SearchFilter = String.Empty;
            String WherePage = String.Empty;
            string whereByCondition = String.Empty;

            // The parts are ANDed in a fixed order: constraints, session, conditions, paging, view
            // filters, then search.
            SessionFilter = GetWhereSession(a_entity);
            whereByCondition = GetWhereCondition(a_entity);
            // Constraints require an exact match, while view filters and search use
            // case-insensitive contains matching.
            ConstraintFilter = GetWhere(a_entity.FieldsConstraints, "AND", String.Empty, " = ('{0}')");
            FilterView = GetWhere(a_entity.FieldsForFilter, "AND", String.Empty, " ILIKE ('%{0}%')");

            if (a_includePaging)
            {
                WherePage = this.GetParameterWherePage(a_entity);
            }

            if (a_entity.CurrentTextToSearch != String.Empty)
            {
                // Search fields are ORed among themselves, but the search group as a whole is
                // ANDed with the other filters.
                SearchFilter = GetWhere(a_entity.FieldsForSearch, "OR", a_entity.CurrentTextToSearch, " ILIKE ('%{0}%')");
            }

            if (ConstraintFilter != String.Empty)
            {
                Where = ConstraintFilter;
            }

            if (SessionFilter != String.Empty)
            {
                Where = Where != String.Empty ? Where + " AND " + SessionFilter : SessionFilter;
            }

            if (whereByCondition != String.Empty)
            {
                Where = Where != String.Empty ? Where + " AND " + whereByCondition : whereByCondition;
            }

            if (WherePage != String.Empty)
            {
                Where = Where != String.Empty ? Where + " AND " + WherePage : WherePage;
            }

            if (FilterView != String.Empty)
            {
                Where = Where != String.Empty ? Where + " AND " + FilterView : FilterView;
            }

            if (SearchFilter != String.Empty)
            {
                Where = Where != String.Empty ? Where + " AND " + SearchFilter : SearchFilter;
            }

            // The WHERE keyword appears only when at least one part produced text.
            return Where == String.Empty ? String.Empty : String.Format(Environment.NewLine + "WHERE {0}", Where);
        }

        /// <summary>
        /// Retorna a clausula Limit que limita indica o número de registros a serem retornados
        /// </summary>
        /// <param name="a_pageSize">Limite de registros retornados</param>
        /// <returns></returns>
        private string GetParameterLimit(int a_pageSize)
        {
            // A page size of 0 means no row limit.
            if (a_pageSize == 0)
            {
                return String.Empty;
            }
            else
            {
                return Environment.NewLine + String.Format("LIMIT {0}", a_pageSize.ToString());
            }
        }
    }

}
