/*
 * Holds the two tables a shipping-document report reads: a header row per document in
 * DocumentoSaida and its item rows in Envios. The constructor adds both tables, so callers fill
 * them through the Add...Row helpers. Values are passed in the order of the column names given to
 * each table's base constructor.
 */
using System.Data;

namespace Dalnovio.Feature.Relatorios
{
    /// <summary>
    /// Data of the shipping document reports (DocumentoSaida.rdlc, DocumentoSaidaPreliminar.rdlc):
    /// the document and its shipped items.
    /// </summary>
    public class DocumentoSaida : DataSet
    {
        public DocumentoSaida() : base("DocumentoSaida")
        {
            Tables.Add(_DocumentoSaida);
            Tables.Add(Envios);
        }

        public DocumentoSaidaDataTable _DocumentoSaida { get; } = new DocumentoSaidaDataTable();

        public EnviosDataTable Envios { get; } = new EnviosDataTable();

        public class DocumentoSaidaDataTable : ReportDataTable
        {
            /// <summary>
            /// This column order is the argument order AddDocumentoSaidaRow expects, so the third
            /// value goes to cliente.
            /// </summary>
            public DocumentoSaidaDataTable() : base("DocumentoSaida", "estabelecimento", "numero", "cliente", "data", "contrato", "projeto",
                "conferente_empresa", "conferente_cliente", "motorista", "transportadora", "placa", "ajudante_empresa", "ajudante_cliente",
                "inicio_hora", "termino_hora", "cidade", "uf", "peso", "rotulo_conferente", "rotulo_ajudante", "rotulo_assinatura") { }

            /// <summary>
            /// Values are stored as given, since every column is typed object.
            /// </summary>
            public DataRow AddDocumentoSaidaRow(params object[] a_values) => Rows.Add(a_values);
        }

        public class EnviosDataTable : ReportDataTable
        {
            public EnviosDataTable() : base("Envios", "especificacao", "qtd_solicitada", "peso", "codigo", "unidade", "quantidade") { }

            public DataRow AddEnviosRow(params object[] a_values) => Rows.Add(a_values);
        }
    }
}
