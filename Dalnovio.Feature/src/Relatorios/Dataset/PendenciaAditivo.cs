/*
 * One-table data set for the pendency report, filled row by row with positional values.
 */
using System.Data;

namespace Dalnovio.Feature.Relatorios
{
    /// <summary>
    /// Data of the addendum pendency report (PendenciaAditivo.rdlc).
    /// </summary>
    public class PendenciaAditivo : DataSet
    {
        /// <summary>
        /// Tables.Add runs after the property initializer has built Pendencia.
        /// </summary>
        public PendenciaAditivo() : base("PendenciaAditivo")
        {
            Tables.Add(Pendencia);
        }

        public PendenciaDataTable Pendencia { get; } = new PendenciaDataTable();

        public class PendenciaDataTable : ReportDataTable
        {
            public PendenciaDataTable() : base("Pendencia", "estabelecimento", "contrato", "produto", "cliente") { }

            /// <summary>
            /// Four values in order: estabelecimento, contrato, produto, cliente; a fifth throws
            /// ArgumentException.
            /// </summary>
            public DataRow AddPendenciaRow(params object[] a_values) => Rows.Add(a_values);
        }
    }
}
