/*
 * Builds SQL WHERE fragments that limit a query's rows to the ids of the chosen filters. The set
 * class wraps the ids in an EXISTS subquery against a table picked by set type. It links that
 * table's REGISTRO to t1's field and its CONJUNTO to any chosen id. The company, establishment and
 * business group classes compare t1's field directly with each id. Every class returns an empty
 * string for an empty filter list.
 */
using System;
using System.Collections.Generic;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// CLASSE QUE REPRESENTA A MÁCARA POR CONJUNTO
    /// </summary>
    public class YodaGroupModeConjunto: IYodaCustomAttributeGroupMode
    {
        /// <summary>
        /// Campo usado para montar a máscara
        /// </summary>
        private String Field { get; set; }
        /// <summary>
        /// Tipo do conjunto
        /// </summary>
        private YodaTipoConjunto TipoConjunto { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public YodaGroupModeConjunto(YodaTipoConjunto a_tipoConjunto, String a_field)
        {
            // Chooses both the table from GetTableName and whether the active client condition is
            // added in GetWhere.
            this.TipoConjunto = a_tipoConjunto;
            // Column of t1 whose value must appear as a set's REGISTRO; it fills the {1} slot of
            // the EXISTS template.
            this.Field = a_field;
        }

        /// <summary>
        /// Pega a where para ser acrescida no comando sql
        /// </summary>
        public String GetWhere(List<YodaViewDTOFilter> a_filters)
        {
            // {0} is the set table, {1} the t1 column and {2} the ORed id conditions.
            String _where = "EXISTS (" + Environment.NewLine + "SELECT 1" + Environment.NewLine + "FROM {0} AS CNJNT" + 
                Environment.NewLine + "WHERE (CNJNT.REGISTRO = t1.{1}) AND ({2}))";
            String _where2 = String.Empty;
            String _where3 = "(CNJNT.CONJUNTO = '{0}')";

            foreach (YodaViewDTOFilter _filter in a_filters)
            {
                // Joins one condition per filter with OR. For example, ids A and B give
                // "(CNJNT.CONJUNTO = 'A') OR (CNJNT.CONJUNTO = 'B')".
                _where2 = _where2 + (_where2 == String.Empty ? String.Format(_where3, _filter.Id.ToString()) : " OR " + String.Format(_where3, _filter.Id.ToString()));
            }

            // This return comes before GetTableName is called, so an empty filter list never
            // reaches the throwing default case, even for an unlisted set type.
            if (_where2 == String.Empty)
                return String.Empty;

            // The ORed ids are wrapped in parentheses first, so "clienteativado = 1" applies to
            // every id and not only to the last one.
            if (this.TipoConjunto == YodaTipoConjunto.Cliente)
                _where2 = "(" + _where2 + ") AND clienteativado = 1 ";

            // With Produto, field "id" and id A, the result is EXISTS(SELECT 1 FROM
            // ns.conjuntosprodutos AS CNJNT WHERE (CNJNT.REGISTRO = t1.id) AND ((CNJNT.CONJUNTO =
            // 'A')))
            return String.Format(_where, GetTableName(), this.Field, _where2);
        }

        /// <summary>
        /// Define a tabela que sera referenciada no SQL
        /// </summary>
        public String GetTableName()
        {
            // The set type's suffix is appended to "ns.conjuntos" to name the table.
            String tableName = "ns.conjuntos{0}";

            switch (this.TipoConjunto)
            {
                case YodaTipoConjunto.Produto:
                    return String.Format(tableName, "produtos");

                case YodaTipoConjunto.Unidade:
                    return String.Format(tableName, "unidades");

                case YodaTipoConjunto.Combustivel:
                    return String.Format(tableName, "combustiveis");

                case YodaTipoConjunto.Servico:
                    return String.Format(tableName, "servicos");

                case YodaTipoConjunto.ClassificacaoParticipantes:
                    return String.Format(tableName, "classificacoesparticipantes");

                case YodaTipoConjunto.Ficha:
                    return String.Format(tableName, "fichas");

                case YodaTipoConjunto.Cliente:
                    return String.Format(tableName, "clientes");

                case YodaTipoConjunto.Fornecedor:
                    return String.Format(tableName, "fornecedores");

                case YodaTipoConjunto.Transportadora:
                    return String.Format(tableName, "transportadoras");

                case YodaTipoConjunto.Vendedor:
                    return String.Format(tableName, "vendedores");

                case YodaTipoConjunto.ServicoCatalogo:
                    return String.Format(tableName, "servicosdecatalogos");

                case YodaTipoConjunto.ModeloContrato:
                    return String.Format(tableName, "modeloscontratos");

                case YodaTipoConjunto.Tecnico:
                    return String.Format(tableName, "tecnicos");

                case YodaTipoConjunto.Rubrica:
                    return String.Format(tableName, "rubricas");

                case YodaTipoConjunto.RepresentanteComercial:
                    return String.Format(tableName, "representantescomerciais");

                case YodaTipoConjunto.RepresentanteTecnico:
                    return String.Format(tableName, "representantestecnicos");

                case YodaTipoConjunto.PessoaFisica:
                    return String.Format(tableName, "pessoasfisicas");

            

                // A set type without a case here makes GetWhere throw as soon as it has at least
                // one filter.
                default:
                    throw new NotImplementedException();
            }
        }
    }

    /// <summary>
    /// CLASSE QUE REPRESENTA A MÁCARA DE EMPRESA
    /// </summary>
    public class YodaGroupModeEmpresa: IYodaCustomAttributeGroupMode
    {
        /// <summary>
        /// Campo usado para montar a máscara
        /// </summary>
        private String Field { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public YodaGroupModeEmpresa(String a_field)
        {
            // Column of t1 compared directly with each filter id.
            this.Field = a_field;
        }

        /// <summary>
        /// Pega a where para ser acrescida no comando sql
        /// </summary>
        public String GetWhere(List<YodaViewDTOFilter> a_filters)
        {
            // Starts empty, so the first condition is added without a leading OR.
            String _where = String.Empty;
            // Ids are written as quoted literals. For example, field "empresa" with ids A and B
            // gives "(t1.empresa = 'A') OR (t1.empresa = 'B')".
            String _where2 = "(t1.{0} = '{1}')";

            foreach (YodaViewDTOFilter _filter in a_filters)
            {
                _where = _where + (_where == String.Empty ? String.Format(_where2, this.Field, _filter.Id.ToString()) : " OR " + String.Format(_where2, this.Field, _filter.Id.ToString()));
            }

            // The OR list is wrapped in parentheses so that a caller's AND cannot bind to only one
            // of its terms. The leading line break keeps the fragment on its own line of the
            // command.
            return _where == String.Empty ? String.Empty : Environment.NewLine + "(" + _where + ")";
        }
    }

    /// <summary>
    /// CLASSE QUE REPRESENTA A MÁCARA DE ESTABELECIMENTO
    /// </summary>
    public class YodaGroupModeEstabelecimento : IYodaCustomAttributeGroupMode
    {
        /// <summary>
        /// Campo usado para montar a máscara
        /// </summary>
        private String Field { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public YodaGroupModeEstabelecimento(String a_field)
        {
            this.Field = a_field;
        }

        /// <summary>
        /// Pega a where para ser acrescida no comando sql
        /// </summary>
        public String GetWhere(List<YodaViewDTOFilter> a_filters)
        {
            // Builds the same OR list of equalities as the company mode, against this instance's
            // field.
            String _where = String.Empty;
            String _where2 = "(t1.{0} = '{1}')";

            foreach (YodaViewDTOFilter _filter in a_filters)
            {
                _where = _where + (_where == String.Empty ? String.Format(_where2, this.Field, _filter.Id.ToString()) : " OR " + String.Format(_where2, this.Field, _filter.Id.ToString()));
            }

            return _where == String.Empty ? String.Empty : Environment.NewLine + "(" + _where + ")";
        }
    }

    /// <summary>
    /// CLASSE QUE REPRESENTA A MÁCARA DE GRUPO_EMPRESARIAL
    /// </summary>
    public class YodaGroupModeGrupoEmpresarial : IYodaCustomAttributeGroupMode
    {
        /// <summary>
        /// Campo usado para montar a máscara
        /// </summary>
        private String Field { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public YodaGroupModeGrupoEmpresarial(String a_field)
        {
            this.Field = a_field;
        }

        /// <summary>
        /// Pega a where para ser acrescida no comando sql
        /// </summary>
        public String GetWhere(List<YodaViewDTOFilter> a_filters)
        {
            // Builds the same OR list of equalities as the company mode; an empty filter list
            // again yields an empty string.
            String _where = String.Empty;
            String _where2 = "(t1.{0} = '{1}')";

            foreach (YodaViewDTOFilter _filter in a_filters)
            {
                _where = _where + (_where == String.Empty ? String.Format(_where2, this.Field, _filter.Id.ToString()) : " OR " + String.Format(_where2, this.Field, _filter.Id.ToString()));
            }

            return _where == String.Empty ? String.Empty : Environment.NewLine + "(" + _where + ")";
        }
    }
}
