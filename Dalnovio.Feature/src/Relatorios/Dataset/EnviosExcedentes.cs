using System.Data;

namespace Dalnovio.Feature.Relatorios
{
    /// <summary>
    /// Data of the report of contract items shipped above the contracted quantity (EnviosExcedentes.rdlc).
    /// </summary>
    public class EnviosExcedentes : DataSet
    {
        public EnviosExcedentes() : base("EnviosExcedentes")
        {
            Tables.Add(excedentes);
        }

        public excedentesDataTable excedentes { get; } = new excedentesDataTable();

        public class excedentesDataTable : ReportDataTable
        {
            public excedentesDataTable() : base("excedentes", "contrato", "produto", "quantidade", "estabelecimento", "cliente", "qtd_enviada") { }

            public DataRow AddexcedentesRow(params object[] a_values) => Rows.Add(a_values);
        }
    }
}
