/*
 * Holds the two tables the return document report reads, each filled with positional values
 * through its Add...Row.
 */
using System.Data;

namespace Dalnovio.Feature.Relatorios
{
    /// <summary>
    /// Data of the return document report (DocumentoEntrada.rdlc): the document and its returned items.
    /// </summary>
    public class DocumentoEntrada : DataSet
    {
        /// <summary>
        /// Property initializers run before this constructor body, so both tables already exist
        /// when they are added.
        /// </summary>
        public DocumentoEntrada() : base("DocumentoEntrada")
        {
            Tables.Add(_DocumentoEntrada);
            Tables.Add(Entradas);
        }

        /// <summary>
        /// The leading underscore is there because a member cannot share its class's name; the
        /// table itself is still called DocumentoEntrada.
        /// </summary>
        public DocumentoEntradaDataTable _DocumentoEntrada { get; } = new DocumentoEntradaDataTable();

        public EntradasDataTable Entradas { get; } = new EntradasDataTable();

        public class DocumentoEntradaDataTable : ReportDataTable
        {
            public DocumentoEntradaDataTable() : base("DocumentoEntrada", "cliente", "numero", "projeto", "contrato", "data",
                "conferente_empresa", "conferente_cliente", "ajudante_empresa", "ajudante_cliente", "inicio_hora", "termino_hora",
                "transportadora", "motorista", "placa", "cidade", "uf", "observacao", "estabelecimento", "peso",
                "rotulo_conferente", "rotulo_ajudante", "rotulo_assinatura", "empresa") { }

            /// <summary>
            /// Values fill the 23 columns in declared order; fewer values leave the remaining
            /// columns DBNull, and more throw ArgumentException.
            /// </summary>
            public DataRow AddDocumentoEntradaRow(params object[] a_values) => Rows.Add(a_values);
        }

        public class EntradasDataTable : ReportDataTable
        {
            public EntradasDataTable() : base("Entradas", "especificacao", "codigo", "qtd_bom", "qtd_cob", "qtd_perda", "qtd_total", "qtd_inut") { }

            /// <summary>
            /// Example: AddEntradasRow(spec, code, 5, 1, 0, 6, 0) sets qtd_bom to 5 and qtd_total
            /// to 6, following the order of the seven columns.
            /// </summary>
            public DataRow AddEntradasRow(params object[] a_values) => Rows.Add(a_values);
        }
    }
}
